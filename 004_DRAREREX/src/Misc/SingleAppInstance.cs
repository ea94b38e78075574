using System;
using System.IO;
using System.Reflection;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Tells whether another process of the same program already runs. The first caller holds a
    /// lock on a file named after the program in the temporary folder until it exits.
    /// </summary>
    public static class SingleAppInstance
    {
        private static FileStream _lock;

        public static bool AlreadyExists
        {
            get
            {
                if (_lock != null)
                    return false;
                string name = Path.GetFileNameWithoutExtension((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
                FileStream stream = null;
                try
                {
                    stream = new FileStream(Path.Combine(Path.GetTempPath(), name + ".instance"),
                        FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    stream.Lock(0, 1);
                    _lock = stream;
                    return false;
                }
                catch (IOException)
                {
                    if (stream != null)
                        stream.Dispose();
                    return true;
                }
            }
        }
    }
}
