/*
 * Finds the product's root folder by climbing from the executing assembly's location to the first
 * directory that holds product.config, and caches the result in _root. Once a root is found,
 * InitRoot registers the Modules folder for the current bitness in two places: with
 * AssemblyResolver for managed loads and on the process PATH for native ones. Every path property
 * builds on Root, so reading any of them starts the search.
 */
using System;
using System.IO;
using DRAREREX.Misc;
using System.Reflection;

namespace DRAREREX.AppSetting
{
    public static class IntellectRoot
    {
        #region Const
        private const string CONFIG_FILE_NAME = "product.config";

        private const string MODULES_DIRECTORY = "Modules";

        private const string MODULES64_DIRECTORY = "Modules64";
        #endregion

        #region Public Property
        /// <summary>
        /// Корневая папка продукции 
        /// </summary>
        public static string Root
        {
            get
            {
                // An empty _root means no root has been found yet. While no config exists, every
                // read of Root searches again.
                if (string.IsNullOrEmpty(_root))
                    InitRoot();

                return _root;
            }          
        }


        public static string ConfigFile
        {
            get
            {
                return Path.Combine(Root, CONFIG_FILE_NAME);
            }
        }

        /// <summary>
        /// Полный путь к папке с модулями.
        /// <remarks>Папка 'Modules64' для x64, папка 'Modules' для x86</remarks>
        /// </summary>
        public static string Modules
        {
            get
            {
                // IntPtr.Size is 8 in a 64-bit process, which gives Root\Modules64. In a 32-bit
                // process it is 4, which gives Root\Modules.
                return Path.Combine(Root, IntPtr.Size == 8 ? MODULES64_DIRECTORY : MODULES_DIRECTORY); ;
            }
        }

        /// <summary>
        /// Полный путь к папке 32-битных модулей.
        /// </summary>
        public static string Modules32
        {
            get
            {
                return Path.Combine(Root, MODULES_DIRECTORY);
            }
        }
        
        #endregion

        #region Private Field
        private static string _root = string.Empty;
        #endregion

        #region Public Methods
        public static void InitRoot()
        {
            if (!string.IsNullOrEmpty(_root))
                return;

            _root = findConfigDir(Assembly.GetExecutingAssembly().Location);

            //Если есть корневая папка, добавим новые пути и загрузки сборок
            if (!string.IsNullOrEmpty(_root))
            {
                AssemblyResolver.AddAssemblyPath(Modules);

                addUnmanagedPath(Modules);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Recurses through the parent directories. At a drive root Path.GetDirectoryName returns
        /// null, which ends the search with an empty string.
        /// </summary>
        private static string findConfigDir(string startPath)
        {
            if (string.IsNullOrEmpty(startPath))
                return string.Empty;

            if (File.Exists(Path.Combine(startPath, CONFIG_FILE_NAME)))
                return startPath;

            return findConfigDir(Path.GetDirectoryName(startPath));
        }

        private static void addUnmanagedPath(string path)
        {
            // The change touches only this process's environment. The appended folder is searched
            // after all existing PATH entries.
            string envPath = Environment.GetEnvironmentVariable("PATH") ?? String.Empty;

            envPath += ";" + path;

            Environment.SetEnvironmentVariable("PATH", envPath);
        }
        #endregion
    }
}
