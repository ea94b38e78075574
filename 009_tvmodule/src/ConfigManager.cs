using System.IO;
using Newtonsoft.Json;

namespace tv_module
{
    /// <summary>
    /// Keeps a settings object in a JSON file.
    /// </summary>
    public static class ConfigManager
    {
        /// <summary>
        /// A new object when the file does not exist.
        /// </summary>
        public static T LoadFromConfig<T>(string file) where T : new()
        {
            if (!File.Exists(file))
                return new T();
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
        }

        public static void SaveToConfig<T>(string file, T value)
        {
            File.WriteAllText(file, JsonConvert.SerializeObject(value, Formatting.Indented));
        }
    }
}
