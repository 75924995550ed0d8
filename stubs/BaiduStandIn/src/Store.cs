// Stand-in for the Baidu ad platform: the accounts, plans, units, keywords, monitor folders and
// competitor ads it serves, loaded from seed.json. Changes made through the stand-in last while it runs.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace BaiduStandIn
{
    public class Account
    {
        public long Id;
        public string UserName;
        public string Password;
        public string Token;
        public double Balance;
        public double Cost;
        public string[] Domains;
        public int[] RegionTarget;
        /// <summary>"question", "sms" or null: what the sign-in asks after the password.</summary>
        public string Challenge;
        public string QuestionId;
        public string Question;
        public string Answer;
        public string Phone;
        public string AdTitle;
        /// <summary>How many keyword ranks the rank API still answers for this account.</summary>
        public int RankQuota;
    }

    public class Plan
    {
        public long Id;
        public long AccountId;
        public string Name;
        public int Status;
        public float MPriceFactor;
        /// <summary>The plan's own region ids, or null when it uses the account's.</summary>
        public string[] Regions;
    }

    public class Unit
    {
        public long Id;
        public long PlanId;
        public string Name;
        public int Status;
        public float MaxPrice;
    }

    public class Keyword
    {
        public long Id;
        public long UnitId;
        public long PlanId;
        public string Name;
        public float Price;
        public int Status;
        public bool Pause;
        public int MatchType;
        public int PcQScore;
        public int MQScore;
        public long Impressions;
        public long Clicks;
        public float Cost;
        /// <summary>The web (ajax) service refuses price changes of this keyword; the API takes them.</summary>
        public bool AjaxRefused;
    }

    public class Folder
    {
        public long Id;
        public long AccountId;
        public string Name;
        public long[] KeywordIds;
    }

    public class Competitor
    {
        public string Keyword;
        public string Domain;
        public string Title;
        public float Bid;
    }

    public class Store
    {
        public List<Account> Accounts = new List<Account>();
        public List<Plan> Plans = new List<Plan>();
        public List<Unit> Units = new List<Unit>();
        public List<Keyword> Keywords = new List<Keyword>();
        public List<Folder> Folders = new List<Folder>();
        public List<Competitor> Competitors = new List<Competitor>();

        public static Store Load(string path)
        {
            return JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
        }

        public Account AccountByName(string userName)
        {
            return Accounts.FirstOrDefault(a => a.UserName == userName);
        }

        public Account AccountById(long id)
        {
            return Accounts.FirstOrDefault(a => a.Id == id);
        }
    }
}
