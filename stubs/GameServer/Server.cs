// Stand-in for the app's game server: the address lookup and the typed POST API over HTTP on 127.0.0.1, with accounts, roles and prices
// kept in a state file between starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml;

namespace GameServer
{
	public class Account
	{
		public string SerialNumber, Platform, Username, AuthorizeId, Background = "";
		public bool Guest;
		public int Gold, Tokens, SignDays, SharesToday;
		public HashSet<string> Owned = new HashSet<string>();      // "kind_id"
		public DateTime LastSignDay, Day;                           // Day: the day MissionsDone and SharesToday count for
		public HashSet<string> MissionsDone = new HashSet<string>();
	}

	public class Role
	{
		public string Id, Owner, Name, Sex;                         // Owner: the account's AuthorizeId
		public Dictionary<string, string> Parts = new Dictionary<string, string>();   // ROLE key ("material_hair_id", ...) -> item id or ""
	}

	public class Ware
	{
		public int Gold, Token;
		public bool SetOnly;                                        // ItemConfig ispackage="1": sold only inside a set
		public List<string> Parts = new List<string>();             // item sets: their item ids
		public string Background = "";                              // item sets: their background id
		public bool Free { get { return Gold == 0 && Token == 0 && !SetOnly; } }
	}

	public class Server
	{
		public const string StateFile = "GameServer.json";     // the state file's name in the player's data folder
		public const int StartGold = 500, StartTokens = 20, RoleLimit = 6, ShareLimit = 5, ShareReward = 10;
		public static readonly int[] SignRewards = { 10, 20, 30, 40, 50, 60, 100 };
		// daily missions: type, gold, tokens, description; "1" is done by signing in, "5" is the bonus for 2, 3 and 4
		public static readonly string[][] Missions = {
			new[] { "1", "5", "1", "Sign in today" }, new[] { "2", "20", "2", "Share a role" },
			new[] { "3", "20", "2", "Share an expression" }, new[] { "4", "20", "2", "Share a photo" },
			new[] { "5", "50", "5", "Finish every mission" } };
		// the server's own offers, sent as the login's favoured list: "kind_id" -> gold, below the table's price
		public static readonly Dictionary<string, int> Offers = new Dictionary<string, int> {
			["3_11034"] = 20, ["14_60004"] = 100, ["15_35002"] = 150, ["16_40008"] = 80, ["19_47002"] = 30 };
		static readonly string[] PartKeys = { "material_face_id", "material_hair_id", "material_eyebrow_id", "material_eye_id",
			"material_nose_id", "material_mouth_id", "material_skincolor", "material_feature_id", "material_glasses_id",
			"material_upper_clothes_id", "material_lower_clothes_id", "material_shoes_id" };

		// state; lock the server object around reads and writes while it runs
		public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();   // by SerialNumber + "|" + Platform
		public Dictionary<string, Role> Roles = new Dictionary<string, Role>();            // by id
		public Dictionary<string, string> Devices = new Dictionary<string, string>();      // serial number -> Accounts key of its last platform login
		public Dictionary<string, Ware> Catalog = new Dictionary<string, Ware>();          // by "kind_id"
		public Func<DateTime> Today = () => DateTime.Today;

		Dictionary<string, string> itemKinds = new Dictionary<string, string>();
		HttpListener listener = new HttpListener();
		int port, accountSeq = 10000, roleSeq = 100000;
		bool forceUpdate, newVersion;
		string stateFile;
		static readonly JsonSerializerOptions Fields = new JsonSerializerOptions { IncludeFields = true };

		public static Server Start(int port, string resourcesDir, string stateFile, bool forceUpdate = false, bool newVersion = false)
		{
			Server s = new Server { port = port, forceUpdate = forceUpdate, newVersion = newVersion, stateFile = stateFile };
			s.LoadTables(resourcesDir);
			if (File.Exists(stateFile))
				(s.Accounts, s.Roles, s.Devices) = JsonSerializer.Deserialize<(Dictionary<string, Account>, Dictionary<string, Role>, Dictionary<string, string>)>(File.ReadAllText(stateFile), Fields);
			s.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			s.listener.Start();
			Task.Run(s.Listen);
			return s;
		}

		public void Stop()
		{
			listener.Close();
		}

		void LoadTables(string dir)
		{
			foreach (XmlElement e in Table(dir, "ItemConfig", "/Items/*"))
			{
				itemKinds[e.GetAttribute("itemId")] = e.GetAttribute("itemType");
				Add(e.GetAttribute("itemType"), e.GetAttribute("itemId"), e).SetOnly = e.GetAttribute("ispackage") == "1";
			}
			foreach (XmlElement e in Table(dir, "AnimationPackage", "/PackAges/*"))
				Add("16", e.GetAttribute("PackAgeID"), e);
			foreach (XmlElement e in Table(dir, "ActionAnimationConfig", "//*[@AnimationId]"))
				Add("14", e.GetAttribute("AnimationId"), e);
			string[] sections = { "bubble", "decoration", "background" };
			for (int i = 0; i < 3; i++)
				foreach (XmlElement e in Table(dir, "CameraItems", "/Items/" + sections[i] + "/package"))
					Add((18 + i).ToString(), e.GetAttribute("PackAgeID"), e);
			foreach (XmlElement e in Table(dir, "ItemPackage", "//*[@PackAgeID]"))
			{
				Ware w = Add("15", e.GetAttribute("PackAgeID"), e);
				w.Parts = e.SelectNodes(".//@itemId").Cast<XmlNode>().Select(n => n.Value).ToList();
				w.Background = e.GetAttribute("Background");
			}
		}

		static IEnumerable<XmlElement> Table(string dir, string name, string xpath)
		{
			string path = Path.Combine(dir, name + ".xml");
			if (!File.Exists(path)) return new XmlElement[0];
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			return doc.SelectNodes(xpath).OfType<XmlElement>().ToList();
		}

		Ware Add(string kind, string id, XmlElement e)
		{
			int gold, token;
			int.TryParse(e.GetAttribute("gold"), out gold);
			int.TryParse(e.GetAttribute("token"), out token);
			return Catalog[kind + "_" + id] = new Ware { Gold = gold, Token = token };
		}

		async Task Listen()
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(c));
			}
		}

		void Serve(HttpListenerContext c)
		{
			string reply = null;
			try
			{
				string path = c.Request.Url.AbsolutePath;
				if (path == "/lookup")
					reply = JsonSerializer.Serialize(new Dictionary<string, object> { ["statuCode"] = "0", ["data"] = new Dictionary<string, object> {
						["serverUrl"] = "http://127.0.0.1:" + port + "/api", ["update_install"] = forceUpdate ? 1 : 0, ["isneed_update"] = newVersion ? 1 : 0 } });
				else if (path == "/api" && c.Request.HttpMethod == "POST")
				{
					Dictionary<string, string> form = new Dictionary<string, string>();
					foreach (string pair in new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries))
					{
						int eq = pair.IndexOf('=');
						form[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
					}
					lock (this)
					{
						reply = JsonSerializer.Serialize(Handle(form));
						File.WriteAllText(stateFile, JsonSerializer.Serialize((Accounts, Roles, Devices), Fields));
					}
				}
				else
					c.Response.StatusCode = 404;
				byte[] body = Encoding.UTF8.GetBytes(reply ?? "");
				c.Response.ContentType = "application/json; charset=utf-8";
				c.Response.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception e)
			{
				c.Response.StatusCode = 500;
				Console.Error.WriteLine("GameServer: " + e);
			}
			c.Response.Close();
		}

		static Dictionary<string, object> Reply(string status, object data = null)
		{
			Dictionary<string, object> r = new Dictionary<string, object> { ["statusCode"] = status };
			if (data != null) r["data"] = data;
			return r;
		}

		Dictionary<string, object> Handle(Dictionary<string, string> f)
		{
			string type = Arg(f, "type");
			if (type == "0") return Login(f);
			Account a = Accounts.Values.FirstOrDefault(x => x.AuthorizeId == Arg(f, "authorize_id"));
			if (a == null) return Reply("1");
			NewDay(a);
			Role r;
			Roles.TryGetValue(Arg(f, "characters_id"), out r);
			int count = Roles.Values.Count(x => x.Owner == a.AuthorizeId);
			switch (type)
			{
				case "4":
					return Reply("0", Roles.Values.Where(x => x.Owner == a.AuthorizeId).OrderBy(x => x.Id.Length).ThenBy(x => x.Id, StringComparer.Ordinal).Select(RoleData).ToList());
				case "5":
					if (r == null || r.Owner != a.AuthorizeId) return Reply("501");
					Roles.Remove(r.Id);
					return Reply("0");
				case "6":
				case "7":
					if (type == "6" && (r == null || r.Owner != a.AuthorizeId)) return Reply("601");
					if (type == "7" && count >= RoleLimit) return Reply("703");
					if (type == "7") r = NewRole(a, new Role());
					if (f.ContainsKey("characters_name")) r.Name = f["characters_name"];
					if (f.ContainsKey("sex"))
					{
						r.Sex = f["sex"];
						foreach (string k in PartKeys)
							if (k != "material_skincolor" || f.ContainsKey(k) || !r.Parts.ContainsKey(k))
								r.Parts[k] = Arg(f, k);
						if (r.Parts["material_skincolor"] == "")
							r.Parts["material_skincolor"] = Catalog.Where(w => w.Key.StartsWith("13_") && w.Value.Free).Select(w => w.Key.Substring(3)).FirstOrDefault() ?? "0";
					}
					return Reply("0", type == "7" ? new Dictionary<string, object> { ["characters_id"] = r.Id } : null);
				case "9":
				case "12":
					if (r == null) return Reply("902");
					if (r.Owner == a.AuthorizeId) return Reply("901");
					if (count >= RoleLimit) return Reply("703");
					List<string> lack = Lacking(a, r);
					int total = lack.Sum(Gold);
					if (type == "9" && lack.Count > 0)
						return Reply("903", new Dictionary<string, object> { ["material_ids"] = string.Join(",", lack), ["gold_piece"] = a.Gold, ["total_price"] = total });
					if (total > a.Gold) return Reply("1101");
					a.Gold -= total;
					foreach (string k in lack) Own(a, k);
					Dictionary<string, object> role = RoleData(NewRole(a, new Role { Name = r.Name, Sex = r.Sex, Parts = new Dictionary<string, string>(r.Parts) }));
					if (type == "12") role["gold_piece"] = a.Gold;
					return Reply("0", role);
				case "10":
					bool reward = a.SharesToday < ShareLimit;
					if (reward)
					{
						a.SharesToday++;
						a.Gold += ShareReward;
					}
					return Reply("0", new Dictionary<string, object> { ["gold_piece"] = a.Gold, ["had_shared"] = a.SharesToday,
						["remain_share"] = ShareLimit - a.SharesToday, ["share_rewards"] = ShareReward, ["isreward"] = reward });
				case "11":
				case "14":
				case "15":
				case "19":
					string key = (type == "14" ? "15" : type == "15" ? "16" : Arg(f, "material_type")) + "_" + Arg(f, "material_id");
					Ware ware;
					if (!Catalog.TryGetValue(key, out ware) || ware.SetOnly) return Reply("1102");
					if (Has(a, key)) return Reply("1103");
					bool token = type == "19";
					int price = token ? ware.Token : Gold(key);
					if (price <= 0) return Reply("1102");
					if ((token ? a.Tokens : a.Gold) < price) return Reply("1101");
					if (token) a.Tokens -= price;
					else a.Gold -= price;
					Own(a, key);
					return Reply("0", new Dictionary<string, object> { ["gold_piece"] = a.Gold, ["gold_token"] = a.Tokens });
				case "17":
					if (!Has(a, "17_" + Arg(f, "background_id"))) return Reply("1701");
					a.Background = Arg(f, "background_id");
					return Reply("0");
				case "18":
					string task = Arg(f, "task_token_type");
					string[] m = Missions.FirstOrDefault(x => x[0] == task);
					if (m == null || task == "1" || a.Guest) return Reply("1801");      // guests have no daily missions
					if (a.MissionsDone.Contains(task)) return Reply("1802");
					if (task == "5" && !new[] { "2", "3", "4" }.All(a.MissionsDone.Contains)) return Reply("1803");
					Complete(a, m);
					return Reply("0", new Dictionary<string, object> { ["task_token_type"] = task, ["gold_token"] = a.Tokens, ["gold_piece"] = a.Gold });
				case "21":
					return Reply("0", new Dictionary<string, object> {
						["task_reward"] = Missions.Select(x => new Dictionary<string, object> { ["task_type"] = x[0], ["reward_gold"] = x[1], ["reward_token"] = x[2], ["reward_desc"] = x[3] }).ToList(),
						["task_completed"] = string.Join(",", Missions.Select(x => x[0]).Where(a.MissionsDone.Contains)),
						["sign_reward"] = string.Join(",", SignRewards) });
				case "13":
					return Reply("21003");     // every receipt is refused: it cannot be verified
				case "22":
					return Reply("2201");      // the trade is never paid
				case "23":
					return Reply("2201", new Dictionary<string, object> { ["gold_piece"] = a.Gold, ["tradesucess"] = Arg(f, "alipayid") });
			}
			return Reply("1");
		}

		Dictionary<string, object> Login(Dictionary<string, string> f)
		{
			string serial = Arg(f, "serial_number"), platform = Arg(f, "platform_type"), key = serial + "|" + platform;
			if (Arg(f, "username") != "") Devices[serial] = key;
			else if (Devices.ContainsKey(serial)) key = Devices[serial];      // a device login answers with the device's last platform account
			Account a;
			if (!Accounts.TryGetValue(key, out a))
			{
				string id;
				do id = (++accountSeq).ToString(); while (Accounts.Values.Any(x => x.AuthorizeId == id));
				a = Accounts[key] = new Account { SerialNumber = serial, Platform = platform, AuthorizeId = id,
					Guest = Arg(f, "username") == "", Gold = StartGold, Tokens = StartTokens,
					Background = Catalog.Where(w => w.Key.StartsWith("17_") && w.Value.Free).Select(w => w.Key.Substring(3)).FirstOrDefault() ?? "" };
				foreach (string k in Catalog.Where(w => w.Value.Free).Select(w => w.Key)) Own(a, k);
			}
			if (Arg(f, "username") != "") a.Username = Arg(f, "username");
			DateTime today = NewDay(a);
			string signed = "1";
			if (!a.Guest && a.LastSignDay != today)
			{
				a.SignDays = a.LastSignDay == today.AddDays(-1) ? a.SignDays + 1 : 1;
				a.LastSignDay = today;
				a.Gold += SignRewards[(a.SignDays - 1) % 7];
				Complete(a, Missions[0]);
				signed = "0";
			}
			Dictionary<string, object> d = new Dictionary<string, object> {
				["authorize_id"] = a.AuthorizeId, ["platform_type"] = a.Guest ? "GUEST" : a.Platform,
				["gold_piece"] = a.Gold, ["gold_token"] = a.Tokens,
				["favored"] = string.Join(",", Offers.Keys.Where(Catalog.ContainsKey).Select(k => k.Substring(k.IndexOf('_') + 1) + "_" + k.Substring(0, k.IndexOf('_')) + "_" + Gold(k))),
				["propertys"] = string.Join(",", a.Owned.Where(k => !Catalog.ContainsKey(k) || !Catalog[k].Free)),
				["freeMaterils"] = string.Join(",", Catalog.Where(w => w.Value.Free).Select(w => w.Key)) };
			if (a.Background != "") d["background_id"] = a.Background;
			if (!a.Guest)
			{
				int day = (a.SignDays - 1) % 7;
				d["continuous_sign"] = (day + 1).ToString();
				d["sign_status"] = signed;
				d["sign_rewards"] = SignRewards[day].ToString();
			}
			return Reply("0", d);
		}

		static string Arg(Dictionary<string, string> f, string key)
		{
			string v;
			return f.TryGetValue(key, out v) ? v : "";
		}

		DateTime NewDay(Account a)
		{
			if (a.Day != Today().Date)
			{
				a.Day = Today().Date;
				a.MissionsDone.Clear();
				a.SharesToday = 0;
			}
			return a.Day;
		}

		static void Complete(Account a, string[] mission)
		{
			a.MissionsDone.Add(mission[0]);
			a.Gold += int.Parse(mission[1]);
			a.Tokens += int.Parse(mission[2]);
		}

		// the gold price: the offer's where the server has one, else the table's; the client shows a camera pack (18-20) at the table's price
		int Gold(string key)
		{
			int offer;
			return Offers.TryGetValue(key, out offer) && !new[] { "18", "19", "20" }.Contains(key.Split('_')[0]) ? offer : Catalog[key].Gold;
		}

		bool Has(Account a, string key)
		{
			Ware w;
			return a.Owned.Contains(key) || Catalog.TryGetValue(key, out w) && w.Free;
		}

		void Own(Account a, string key)
		{
			a.Owned.Add(key);
			if (key.StartsWith("15_") && Catalog.ContainsKey("17_" + Catalog[key].Background))
				a.Owned.Add("17_" + Catalog[key].Background);
		}

		// The role's parts the account lacks, as "kind_id"; a set-only part is sold through its set.
		List<string> Lacking(Account a, Role r)
		{
			List<string> lack = new List<string>();
			foreach (string id in r.Parts.Values)
			{
				string kind;
				if (id == "" || !itemKinds.TryGetValue(id, out kind)) continue;
				string key = kind + "_" + id;
				if (Catalog[key].SetOnly)
				{
					List<string> sets = Catalog.Where(w => w.Key.StartsWith("15_") && w.Value.Parts.Contains(id)).Select(w => w.Key).ToList();
					if (sets.Count == 0 || sets.Any(s => Has(a, s))) continue;
					key = sets.OrderBy(s => Catalog[s].Gold > 0 ? Catalog[s].Gold : int.MaxValue).First();
				}
				if (!Has(a, key) && !lack.Contains(key)) lack.Add(key);
			}
			return lack;
		}

		Role NewRole(Account a, Role r)
		{
			do r.Id = (++roleSeq).ToString(); while (Roles.ContainsKey(r.Id));
			r.Owner = a.AuthorizeId;
			return Roles[r.Id] = r;
		}

		static Dictionary<string, object> RoleData(Role r)
		{
			Dictionary<string, object> d = new Dictionary<string, object> { ["characters_id"] = r.Id, ["characters_name"] = r.Name ?? "", ["sex"] = r.Sex ?? "0" };
			foreach (string k in PartKeys)
				d[k] = r.Parts.TryGetValue(k, out string v) ? v : "";
			return d;
		}
	}
}
