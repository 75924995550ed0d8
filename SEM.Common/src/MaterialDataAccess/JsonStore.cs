/*
 * Stores objects as indented JSON files under the data folder and builds their paths: system files
 * at the root, account files in a folder named by the account ID, and task files named
 * task_{id}_{kind}.json. Read, Write, Update and SetProperty all take the same static lock. Update
 * holds that lock across its read, change and write, so concurrent updates to any file cannot
 * overwrite each other's changes. A missing file reads as a new empty object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SEM.MaterialDataAccess
{
    /// <summary>
    /// 读写 JSON 文件；一把锁保证读-改-写不被其他线程打断
    /// </summary>
    internal static class JsonStore
    {
        private static readonly object Locker = new object();

        /// <summary>
        /// 只保存可写的属性，界面用的只读属性（显示文字等）不写进文件
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            ContractResolver = new WritableResolver()
        };

        private class WritableResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                // This is checked per property at write time, so read-only getters, such as the
                // summary's text properties, are left out of the file.
                property.ShouldSerialize = o => property.Writable;
                return property;
            }
        }

        internal static string SystemFile(string name)
        {
            return Path.Combine(DataAccessFactory.DataFolder, name);
        }

        internal static string AccountFolder(long accountId)
        {
            return Path.Combine(DataAccessFactory.DataFolder, accountId.ToString());
        }

        internal static string AccountFile(long accountId, string name)
        {
            return Path.Combine(AccountFolder(accountId), name);
        }

        internal static string TaskFile(long accountId, int taskId, string kind)
        {
            // Example: account 123, task 4 and kind "log" give 123\task_4_log.json inside the data
            // folder.
            return AccountFile(accountId, string.Format("task_{0}_{1}.json", taskId, kind));
        }

        /// <summary>
        /// 文件不存在时返回空对象
        /// </summary>
        internal static T Read<T>(string path) where T : new()
        {
            lock (Locker)
            {
                return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
            }
        }

        internal static void Write(string path, object data)
        {
            lock (Locker)
            {
                // Creates the account folder on the first write to it.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(data, Settings));
            }
        }

        internal static void Update<T>(string path, Action<T> change) where T : new()
        {
            lock (Locker)
            {
                // Monitor locks are reentrant, so the nested Read and Write take the same lock
                // without blocking.
                T data = Read<T>(path);
                change(data);
                Write(path, data);
            }
        }

        /// <summary>
        /// 把列表中 ID 在 values 里的对象的 propertyName 属性设为对应的值
        /// </summary>
        internal static void SetProperty<T>(string path, Func<T, long> id, string propertyName, IDictionary<long, object> values)
        {
            // The property is found by name on T, and each value must be assignable to that
            // property's type.
            PropertyInfo property = typeof(T).GetProperty(propertyName);
            Update<List<T>>(path, items => items.ForEach(item =>
            {
                object value;
                // Items whose ID is not in values are left untouched, and IDs with no matching
                // item are ignored. Example: values {5: true} sets the property only on the item
                // with ID 5.
                if (values.TryGetValue(id(item), out value))
                {
                    property.SetValue(item, value);
                }
            }));
        }
    }
}
