/*
 * Loads a native library through kernel32 and fills an object's fields by reflection. Fields
 * marked DllHolder receive the DllManager itself, and fields marked DllProc receive delegates
 * built from exported function pointers. LoadSdk takes the library name from the ArchDependentDll
 * attribute on T, picked by process bitness, or uses a manager the caller passes in. A handle
 * opened from a path is freed on Dispose, while a handle passed in is left to its owner.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

//
//Структура ручного импорта методов dll
//
namespace CSharpMisc.Misc
{
    public class DllHolder : Attribute { }
    /// <summary>
    /// Read by LoadSdk. NameX86 is used when pointers are 4 bytes and NameX64 otherwise.
    /// </summary>
    public class ArchDependentDll : Attribute
    {
        public string NameX86 { get; set; }
        public string NameX64 { get; set; }
    }
    /// <summary>
    /// Name is looked up first, and UnmanagedName is tried only when Name is not exported.
    /// </summary>
    public class DllProc : Attribute
    {
        public string Name { get; set; }
        public string UnmanagedName { get; set; }
    }

    public class DllManager : IDisposable
    {
        #region WinApi
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LoadLibrary(string dllPath);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll", SetLastError = true, EntryPoint = "GetProcAddress")]
        private static extern IntPtr getProcAddress(IntPtr hModule, string lpProcName);
        #endregion

        private IntPtr m_dllHandle;
        /// <summary>
        /// True only for a handle this instance loaded itself, so Dispose never frees a borrowed
        /// handle.
        /// </summary>
        private bool m_isNeedFree = true; 

        #region Constructors
        public DllManager(string dllFilePath)
        {
            // LoadLibrary returns zero on failure, so IsValid is then false and every lookup
            // yields zero.
            m_dllHandle = LoadLibrary(dllFilePath);
        }
        public DllManager(IntPtr dllHandle)
        {
            m_dllHandle = dllHandle;
            m_isNeedFree = false;
        }
        #endregion
        
        public void Dispose()
        {
            // After the first call the handle is zero, so a second Dispose does nothing.
            if (IsValid() && m_isNeedFree)
            {
                FreeLibrary(m_dllHandle);
                m_dllHandle = IntPtr.Zero;
                m_isNeedFree = false;
            }
        }

        public bool IsValid()
        {
            return m_dllHandle != IntPtr.Zero;
        }

        /// <summary>
        /// Returns zero when the library did not load or the name is not exported.
        /// </summary>
        public IntPtr GetProcAddress(string procName)
        {
            if (IsValid())
            {
                return getProcAddress(m_dllHandle, procName);
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Используется структура ручного импорта
        /// </summary>
        public static T LoadSdk<T>(T sdk, DllManager externalManager = null)
        {
            // With an external manager, any ArchDependentDll attribute on T is ignored.
            if (externalManager != null)
            {
                return loadFromDllHandler<T>(sdk, externalManager);
            }
            
            //get attributes
            foreach (Attribute attribute in typeof(T).GetCustomAttributes(false))
            {
                ArchDependentDll custom = attribute as ArchDependentDll;
                if (custom != null)
                {
                    // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one. Only the first
                    // ArchDependentDll attribute found is used, and without one the result is
                    // default(T) with no fields set.
                    if (IntPtr.Size == sizeof(UInt32))
                    {
                        return loadFromDll<T>(sdk, custom.NameX86);
                    }
                    else
                    {
                        return loadFromDll<T>(sdk, custom.NameX64);
                    }
                }
            }
           
            //default
            return default(T);
        }
        /// <summary>
        /// The manager created here owns the handle, and afterwards it is reachable only through a
        /// DllHolder field of T.
        /// </summary>
        private static T loadFromDll<T>(T sdk, string dllPath)
        {
            return loadFromDllHandler<T>(sdk, new DllManager(dllPath));
        }
        /// <summary>
        /// Handler to read sdk methods from dll 
        /// </summary>
        private static T loadFromDllHandler<T>(T sdk, DllManager dllManager)
        {
            //перебор полей
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                //перебор атрибутов
                foreach (Attribute attribute in field.GetCustomAttributes(true))
                {
                    //класс доступа
                    if (attribute is DllHolder)
                    {
                        // GetFields() without flags covers only public fields.
                        field.SetValue(sdk, dllManager);
                    }
                    //метод
                    DllProc current = attribute as DllProc;
                    if (current != null)
                    {
                        // For example, if Name is not exported but UnmanagedName is, the second
                        // lookup supplies the pointer.
                        IntPtr pProc = dllManager.GetProcAddress(current.Name);
                        if (pProc == IntPtr.Zero)
                        {
                            string name = current.UnmanagedName;
                            if (!string.IsNullOrEmpty(name))
                            {
                                pProc = dllManager.GetProcAddress(name);
                            }
                        }

                        // The field's type must be a delegate type. If neither name resolves,
                        // pProc stays zero and Marshal.GetDelegateForFunctionPointer throws.
                        field.SetValue(sdk, Marshal.GetDelegateForFunctionPointer(pProc, field.FieldType));
                    }
                }
            }

            return sdk;
        }
    }
}
