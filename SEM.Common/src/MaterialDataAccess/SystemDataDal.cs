/*
 * Keeps the account list in accounts.json and typed settings in SystemConfig.json, both in
 * JsonStore's system folder. Account writes go through JsonStore.Update callbacks that find
 * entries by ID. Deleting accounts also clears their tasks from TaskDal.TasksFile and removes each
 * account's folder. Each setting is stored with the name of its declared type, so GetSystemConfig
 * can rebuild it without being told the type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using SEM.Autobid.Common;
using SEM.Autobid.Common.TaskModel;
using SEM.Common;

namespace SEM.MaterialDataAccess
{
    /// <summary>
    /// 账户（accounts.json）和系统设置（SystemConfig.json）
    /// </summary>
    public class SystemDataDal
    {
        private static string AccountsFile
        {
            get { return JsonStore.SystemFile("accounts.json"); }
        }

        private static string ConfigFile
        {
            get { return JsonStore.SystemFile("SystemConfig.json"); }
        }

        public bool SaveBaiduTuiguangUser(SEMAccount account)
        {
            UpdateBaiduTuiguangUser(account);
            // Always returns true once the update call returns.
            return true;
        }

        public List<SEMAccountData> GetAllBaiduTuiguangUser()
        {
            return JsonStore.Read<List<SEMAccountData>>(AccountsFile);
        }

        /// <summary>
        /// 保存账户；只有登录信息的 SEMAccount 保留已存的账户信息
        /// </summary>
        public SEMAccount UpdateBaiduTuiguangUser(SEMAccount account)
        {
            SEMAccountData data = null;
            JsonStore.Update<List<SEMAccountData>>(AccountsFile, accounts =>
            {
                int index = accounts.FindIndex(a => a.ID == account.ID);
                // A full SEMAccountData replaces the stored entry wholesale. A plain SEMAccount
                // reuses the stored entry, or a new one, so only the four login fields below
                // change.
                data = account as SEMAccountData ?? (index < 0 ? new SEMAccountData() : accounts[index]);
                data.ID = account.ID;
                data.Name = account.Name;
                data.Password = account.Password;
                data.Token = account.Token;
                if (index < 0) accounts.Add(data);
                else accounts[index] = data;
            });
            return data;
        }

        public void UpdateAccountDomain(SEMAccountData account)
        {
            // Copies the three domain fields onto the stored entry with the same ID. With no such
            // entry nothing changes.
            JsonStore.Update<List<SEMAccountData>>(AccountsFile, accounts => accounts.Where(a => a.ID == account.ID).ToList().ForEach(a =>
            {
                a.AccountDomains = account.AccountDomains;
                a.UserSettingDomain = account.UserSettingDomain;
                a.IsSpecifiedDomains = account.IsSpecifiedDomains;
            }));
        }

        /// <summary>
        /// 删除账户及其物料、任务和任务数据
        /// </summary>
        public void DeleteBaiduTuiguangUser(IEnumerable<SEMAccountData> accounts)
        {
            // IDs are collected once, so the input is enumerated only here and the same set drives
            // all three deletions.
            var ids = accounts.Select(a => a.ID).ToList();
            JsonStore.Update<List<SEMAccountData>>(AccountsFile, list => list.RemoveAll(a => ids.Contains(a.ID)));
            JsonStore.Update<List<AutoBidTask>>(TaskDal.TasksFile, tasks => tasks.RemoveAll(t => ids.Contains(t.AccountId)));
            foreach (long id in ids.Where(i => Directory.Exists(JsonStore.AccountFolder(i))))
            {
                // The recursive delete also removes everything in the account's folder, including
                // the per-task files TaskDal keeps there.
                Directory.Delete(JsonStore.AccountFolder(id), true);
            }
        }

        /// <summary>
        /// 设置按声明的类型 T 保存，读取时还原成这个类型
        /// </summary>
        public void SaveSystemConfig<T>(ConfigType configType, T config)
        {
            // A second save for the same ConfigType overwrites the entry. The type recorded is T
            // as declared at the call, not the runtime type of config.
            JsonStore.Update<Dictionary<string, JObject>>(ConfigFile, configs =>
                configs[configType.ToString()] = new JObject { { "Type", typeof(T).AssemblyQualifiedName }, { "Value", JToken.FromObject(config) } });
        }

        /// <summary>
        /// 没有保存过时返回 null
        /// </summary>
        public object GetSystemConfig(ConfigType configType)
        {
            JObject entry;
            // Type.GetType resolves the stored assembly-qualified name, and the Value token is
            // converted back to that type.
            return JsonStore.Read<Dictionary<string, JObject>>(ConfigFile).TryGetValue(configType.ToString(), out entry)
                ? entry["Value"].ToObject(Type.GetType((string)entry["Type"]))
                : null;
        }
    }
}
