// Stand-in for the game's server, which can't be had here. It listens on 127.0.0.1 (port from the
// GAME_SERVER_PORT setting or the first argument), takes the MessagePack body that ConnectObject posts
// to /<connect id>, logs it decoded, and answers with result state 1 and the data that the game reads
// next, worked out from the request and the state it keeps for each user. Purchases stay unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using MessagePack;
using MessagePack.Resolvers;

namespace GameServer
{
	public class User
	{
		public string id;
		public string termId;
		public int gold = 1000, charge = 5, level = 1, exp, verUser;
		public int apNow = 10, apMax = 10, apAct = 1, apRecoveryTime = 300;
		public long apTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		public int adCount;
		public string adToken;
		public Dictionary<object, object> generalParam = new Dictionary<object, object>();

		// AP recovers one point each apRecoveryTime seconds up to apMax.
		public void RecoverAp()
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			long n = (now - apTime) / apRecoveryTime;
			if (apMax <= apNow) { apTime = now; return; }
			apNow = (int)Math.Min(apMax, apNow + n);
			apTime += n * apRecoveryTime;
		}
	}

	public class Server
	{
		const int STAGE_CLEAR = 5, ITEM_USE_GOLD = 6, STAMINA_USE = 7, PERSUADE = 40, WEAPON_STRENGTH = 42,
			GET_PURCHASE = 49, EXEC_PURCHASE = 50, AD_MOVIE_CHECK = 63, AD_MOVIE_START = 64, AD_MOVIE_END = 65;
		const int STATE_OK = 1, STATE_NG = 2, STATE_AP_SHORT = 12, AD_MOVIE_MAX = 3;
		static readonly MessagePackSerializerOptions options = ContractlessStandardResolver.Options;

		readonly HttpListener listener = new HttpListener();
		public readonly Dictionary<string, User> users = new Dictionary<string, User>();
		int userCounter;

		public Server(int port) { listener.Prefixes.Add("http://127.0.0.1:" + port + "/"); }

		public void Start()
		{
			listener.Start();
			new Thread(() => {
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try { context = listener.GetContext(); } catch (Exception) { return; }
					Serve(context);
				}
			}) { IsBackground = true }.Start();
		}

		public void Stop() { listener.Close(); }

		void Serve(HttpListenerContext context)
		{
			byte[] answer;
			try
			{
				var body = new System.IO.MemoryStream();
				context.Request.InputStream.CopyTo(body);
				int connectId = int.Parse(context.Request.Url.AbsolutePath.Trim('/'));
				Console.WriteLine("request " + connectId + ": " + MessagePackSerializer.ConvertToJson(body.ToArray()));
				var request = (Dictionary<object, object>)MessagePackSerializer.Deserialize<object>(body.ToArray(), options);
				answer = MessagePackSerializer.Serialize<object>(Handle(connectId, request), options);
			}
			catch (Exception e)
			{
				Console.WriteLine("bad request: " + e.Message);
				context.Response.StatusCode = 400;
				answer = new byte[0];
			}
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}

		static int Int(Dictionary<object, object> d, string key) { return d.ContainsKey(key) ? Convert.ToInt32(d[key]) : 0; }
		static string Str(Dictionary<object, object> d, string key) { return d.ContainsKey(key) ? d[key] as string : null; }
		static Dictionary<object, object> Map(Dictionary<object, object> d, string key)
		{
			return d.ContainsKey(key) ? d[key] as Dictionary<object, object> : null;
		}

		User FindUser(Dictionary<object, object> userBlock)
		{
			string termId = Str(userBlock, "term_id");
			string id = Str(userBlock, "user_id");
			if (string.IsNullOrEmpty(id)) id = users.Values.FirstOrDefault(u => u.termId == termId)?.id;
			if (string.IsNullOrEmpty(id)) id = (++userCounter).ToString("D8");
			if (!users.TryGetValue(id, out User user)) users[id] = user = new User { id = id, termId = termId };
			return user;
		}

		public Dictionary<string, object> Handle(int connectId, Dictionary<object, object> req)
		{
			User user = FindUser(Map(req, "user"));
			user.RecoverAp();
			var res = new Dictionary<string, object>();
			int state = STATE_OK;
			// The client keeps its purse and items and sends them with every save.
			Dictionary<object, object> game = Map(req, "game");
			if (game != null)
			{
				user.gold = Int(game, "gold");
				user.verUser++;
			}
			if (Map(req, "general_param") != null) foreach (var p in Map(req, "general_param")) user.generalParam[p.Key] = p.Value;
			if (Int(req, "general_param_get") == 1) res["general_param"] = user.generalParam;

			switch (connectId)
			{
			case STAGE_CLEAR:
				if (Str(req, "quest_result") == "1")
				{
					int turn = Int(req, "clear_turn");
					int before = user.level;
					user.exp += Math.Max(10, 100 - turn * 5);
					user.level = Math.Min(99, 1 + user.exp / 100);
					if (before < user.level)
					{
						user.apMax = 10 + user.level - 1;
						user.apNow = user.apMax;
						res["level_up"] = new Dictionary<string, object> { { "before", before }, { "after", user.level } };
					}
					res["section_reward"] = new object[] { new Dictionary<string, object> { { "type", 3 }, { "id", 0 }, { "number", Math.Max(10, 300 - turn * 10) } } };
				}
				break;
			case ITEM_USE_GOLD:
				// One gold bar per use: item 1 refills AP, item 2 revives a unit.
				if (user.charge < 1) { state = STATE_NG; break; }
				user.charge--;
				if (Int(req, "item") == 1) user.apNow = user.apMax;
				break;
			case STAMINA_USE:
				if (Int(req, "action") != 11) break;
				if (user.apNow < Int(req, "value")) { state = STATE_AP_SHORT; break; }
				user.apNow -= Int(req, "value");
				break;
			case PERSUADE:
				if (user.gold < Int(req, "price_id")) { state = STATE_NG; break; }
				user.gold -= Int(req, "price_id");
				break;
			case WEAPON_STRENGTH:
				if (Int(req, "used_gold_flg") != 1) break;
				if (user.charge < 1) { state = STATE_NG; break; }
				user.charge--;
				break;
			case GET_PURCHASE:
			case EXEC_PURCHASE:
				// No store can be reached: nothing is ever paid for.
				res["paid"] = 0;
				break;
			case AD_MOVIE_CHECK:
				res["admovie"] = user.adCount < AD_MOVIE_MAX
					? new object[] { new Dictionary<string, object> { { "id", user.adCount + 1 }, { "reward_id", 1 } } }
					: new object[0];
				// Watching to the end refills the AP that is missing now.
				res["admovie_reward"] = new object[] { new Dictionary<string, object> { { "reward_id", 1 }, { "item_type", 7 }, { "item_id", 0 },
					{ "number_min", 1 }, { "number_max", Math.Max(1, user.apMax - user.apNow) } } };
				break;
			case AD_MOVIE_START:
				if (AD_MOVIE_MAX <= user.adCount) { state = STATE_NG; break; }
				user.adToken = user.id + "-" + (++user.adCount);
				res["admovie_token_id"] = user.adToken;
				break;
			case AD_MOVIE_END:
				if (user.adToken == null || user.adToken != Str(req, "token_id")) { state = STATE_NG; break; }
				user.adToken = null;
				if (Int(req, "result_status") != 1 || Map(req, "get_item") == null) break;
				foreach (var item in Map(Map(req, "get_item"), "list").Values.Cast<Dictionary<object, object>>())
				{
					if (Int(item, "item_type") == 7) user.apNow = Math.Min(user.apMax, user.apNow + Int(item, "item_id"));
				}
				break;
			}
			res["state"] = state;
			res["user_id"] = user.id;
			res["ver_user"] = user.verUser;
			res["game"] = new Dictionary<string, object> {
				{ "gold", user.gold }, { "charge", user.charge }, { "level", user.level }, { "exp", user.exp },
				{ "ap_now", user.apNow }, { "ap_max", user.apMax }, { "ap_act", user.apAct }, { "ap_recovery_time", user.apRecoveryTime } };
			return res;
		}

		public static void Main(string[] args)
		{
			string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8780";
			new Server(int.Parse(port)).Start();
			Console.WriteLine("game server stand-in on 127.0.0.1:" + port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
