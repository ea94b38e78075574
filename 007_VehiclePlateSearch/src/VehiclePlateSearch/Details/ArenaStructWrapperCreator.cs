using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.CSharp;
using UrmSettings.ArenaStruct;
using VehiclePlateSearch.Properties;

namespace VehiclePlateSearch.Details
{
    /// <summary>
    /// Генератор обертки отображения структуры детектора Арена
    /// </summary>
    /// <remarks>Динамическая генерация класса обертки отображения для структуры детектора Арена</remarks>
    class ArenaStructWrapperCreator: IViewableWrapperCreator<ArenaFrameSign>
    {

        /// <summary>
        /// Имя класса обертки отображения
        /// </summary>
        private const string VIEWABLE_TYPE_NAME = "UrmSettings.ArenaStruct.ArenaFrameSignView";

        /// <summary>
        /// Создать обертку отображения
        /// </summary>
        /// <param name="innerObject">Структура детектора</param>
        /// <returns>Обертка отображения структуры детектора</returns>
        public object GetViewableObject(ArenaFrameSign innerObject)
        {
            // Returns null if the wrapper type cannot be built or its constructor throws; the
            // error is only traced.
            try
            {
            // The generated type must have a constructor that takes a single ArenaFrameSign.
            if (type != null)
                return Activator.CreateInstance(type, new object[] { innerObject });
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Тип класса обертки отображения
        /// </summary>
        private static Type type
        {
            get
            {
                // Compiled once and cached. A failed build leaves _type null, so every later call
                // compiles again.
                if (_type == null)
                {
                    Assembly assembly = genAssembly();
                    if (assembly != null) 
                        _type = assembly.GetType(VIEWABLE_TYPE_NAME);
                }

                return _type;
            }
        }

        /// <summary>
        /// Тип класса обертки отображения
        /// </summary>
        private static Type _type = null;

        /// <summary>
        /// Сгенерировать сборку, содержащую тип обертки отображения
        /// </summary>
        /// <returns>Сборка, содержащая тип обертки отображения</returns>
        private static Assembly genAssembly()
        {
            CompilerParameters c_params = new CompilerParameters();
            c_params.GenerateInMemory = true;
            // The running executable is referenced by file name only, so the compiler looks for it
            // relative to the current directory; that is why the directory is changed below.
            c_params.ReferencedAssemblies.Add(Path.GetFileName(Application.ExecutablePath));
            // Установка корректной текущей директории
            try
            {
                // This changes the current directory of the whole process, not just of the
                // compiler.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }

            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(c_params, genSources());
            // The Errors collection also holds warnings, so any warning rejects the assembly as
            // well.
            if (results.Errors.Count != 0)
                return null;

            return results.CompiledAssembly;
        }

        /// <summary>
        /// Шаблоны преобразований полей структуры в данные отображения 
        /// </summary>
        private static Dictionary<Type, string> templates
        {
            get
            {
                // A new dictionary is built on every read. Only fields of exactly these types get
                // a property; fields of any other type are skipped.
                return new Dictionary<Type, string>()
                { 
                    { typeof(Byte),     Resources.ByteTemplate     }, 
                    { typeof(Char[]),   Resources.StringTemplate   }, 
                    { typeof(UInt16),   Resources.UInt16Template   }, 
                };
            }
        }

        /// <summary>
        /// Сгенерировать исходный код для сборки с типом обертки отображения
        /// </summary>
        /// <returns>Массив исходного кода</returns>
        private static string[] genSources()
        {
            // The header opens the class text. Each template is a format string that receives the
            // field name as {0}, so literal braces in a template must be doubled.
            string word = Resources.SignViewHeader;
            Dictionary<Type, string> templates = ArenaStructWrapperCreator.templates;
            // Формирование класса: обертки отображения
            //    цикл по полям структуры
            foreach (FieldInfo fi in typeof(ArenaFrameSign).GetFields())
            {
                //    если тип поля задан как шаблон
                if (templates.ContainsKey(fi.FieldType))
                    //        добавить свойство с преобразованием данных для отображения
                    word += string.Format(templates[fi.FieldType], fi.Name) + Environment.NewLine;
            }
            // Closes the two blocks the header leaves open.
            word += "}}";

            return new[] { word };
        }
    }
}
