// Stand-in for the game's server: answers /login, /quizz, /bonuscoins and /gamesinc on loopback,
// from the users and the stage table in users.json and stages.json beside it. Progress that a sync
// sends is kept for the next login; given a state file, the tokens it issued and the users' progress are
// written there and read back at the next start. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public sealed class GameServer : IDisposable
{
	static readonly string[] profile = { "avatar", "totalBonus", "totalCoins", "sound", "music" };
	readonly HttpListener listener = new HttpListener();
	readonly JsonArray users;
	readonly JsonObject stages;
	readonly Dictionary<string, JsonObject> sessions = new Dictionary<string, JsonObject>();
	readonly string stateFile;

	public string Url { get; }

	/// <summary>Without a state file, each start begins from the shipped users.json.</summary>
	public GameServer(string url, string stateFile = null)
	{
		Url = url.TrimEnd('/') + "/";
		this.stateFile = stateFile;
		string data = Path.Combine(AppContext.BaseDirectory, "GameServerData");
		users = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "users.json"))).AsArray();
		stages = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "stages.json"))).AsObject();
		if (stateFile != null && File.Exists(stateFile))
		{
			JsonNode state = JsonNode.Parse(File.ReadAllText(stateFile));
			users = state["users"].AsArray();
			foreach (var session in state["sessions"].AsObject())
				sessions[session.Key] = User((string)session.Value);
		}
		listener.Prefixes.Add(Url);
		listener.Start();
		Task.Run(Serve);
	}

	/// <summary>Starts on a free port of 127.0.0.1.</summary>
	public static GameServer OnFreePort(string stateFile = null)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return new GameServer("http://127.0.0.1:" + port + "/", stateFile);
	}

	public static void Main(string[] args)
	{
		string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080/";
		using (new GameServer(url))
		{
			Console.WriteLine("Game server stand-in on " + url + " (Enter stops it)");
			Console.ReadLine();
		}
	}

	public void Dispose() { listener.Close(); }

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception e) { Reply(context, 500, "{\"error\":\"" + e.Message.Replace("\"", "'") + "\"}"); }
		}
	}

	void Answer(HttpListenerContext context)
	{
		string body = new StreamReader(context.Request.InputStream).ReadToEnd();
		var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
			.ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
		string path = context.Request.Url.AbsolutePath.TrimEnd('/');

		if (path == "/login")
		{
			Reply(context, 200, Login(form.GetValueOrDefault("email"), form.GetValueOrDefault("password")));
			return;
		}
		string token = context.Request.Headers["Authorization"] ?? "";
		if (!sessions.TryGetValue(token, out JsonObject user))
		{
			Reply(context, 401, "{\"error\":\"unauthorized\"}");
			return;
		}
		switch (path)
		{
			case "/quizz":
				Reply(context, 200, "{\"result\":\"OK\"}");
				break;
			case "/bonuscoins":
				var table = new JsonObject();
				foreach (var stage in stages)
					table["bonusCoinsStage" + stage.Key] = stage.Value.DeepClone();
				Reply(context, 200, new JsonArray(table).ToJsonString());
				break;
			case "/gamesinc":
				foreach (string key in profile.Where(form.ContainsKey))
					user[key] = form[key];
				for (int n = 1; n <= 8; n++)
					if (form.TryGetValue("statusStage" + n, out string status))
						user["statusStage" + n] = Status(status);
				Keep();
				Reply(context, 200, "{\"result\":\"OK\"}");
				break;
			default:
				Reply(context, 404, "{\"error\":\"not found\"}");
				break;
		}
	}

	string Login(string email, string password)
	{
		JsonObject user = User(email);
		if (user == null || (string)user["password"] != password)
			return "{\"result\":\"KO\"}";
		string token = Guid.NewGuid().ToString("N");
		sessions[token] = user;
		Keep();
		var answer = new JsonObject { ["result"] = "OK", ["token"] = token, ["iduser"] = user["iduser"]?.DeepClone(), ["username"] = user["username"]?.DeepClone(), ["email"] = email };
		foreach (string key in profile.Concat(Enumerable.Range(1, 8).Select(n => "statusStage" + n)))
			answer[key] = user[key]?.DeepClone();
		return answer.ToJsonString();
	}

	JsonObject User(string email) => users.Select(u => u.AsObject()).FirstOrDefault(u => (string)u["email"] == email);

	/// <summary>Writes the users, with what syncs sent, and the issued tokens to the state file.</summary>
	void Keep()
	{
		if (stateFile == null) return;
		var tokens = new JsonObject();
		foreach (var session in sessions)
			tokens[session.Key] = session.Value["email"].DeepClone();
		File.WriteAllText(stateFile, new JsonObject { ["users"] = users.DeepClone(), ["sessions"] = tokens }.ToJsonString());
	}

	/// <summary>Reads "{elementA:1, elementB:0, ...}" as the sync writes it.</summary>
	static JsonObject Status(string text)
	{
		var status = new JsonObject();
		foreach (string pair in text.Trim('{', '}', ' ').Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split(':', 2);
			status[kv[0].Trim()] = kv.Length > 1 ? kv[1].Trim() : "";
		}
		return status;
	}

	static void Reply(HttpListenerContext context, int status, string json)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(json);
		context.Response.StatusCode = status;
		context.Response.ContentType = "application/json";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}
}
