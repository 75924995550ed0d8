using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SEM.MaterialDataAccess;

namespace SEM.Autobid.Common.Common
{
    /// <summary>
    /// 键值设置，保存在 DataFolder 下的 CustomConfig.json
    /// </summary>
    public class CustomConfig
    {
        public static readonly CustomConfig Instance = new CustomConfig();

        private readonly Dictionary<string, JToken> values;

        private CustomConfig()
        {
            values = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JToken>();
        }

        private static string FilePath
        {
            get { return Path.Combine(DataAccessFactory.DataFolder, "CustomConfig.json"); }
        }

        public T Get<T>(string key, T defaultValue)
        {
            JToken value;
            return values.TryGetValue(key, out value) ? value.ToObject<T>() : defaultValue;
        }

        public void Set<T>(string key, T value)
        {
            values[key] = JToken.FromObject(value);
        }

        public void Save()
        {
            Directory.CreateDirectory(DataAccessFactory.DataFolder);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }
}
