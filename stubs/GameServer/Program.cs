// Stand-in for the game's account and save server: answers the form posts (fields `index` and `data`)
// that src/CustomNetwork.cs sends, on 127.0.0.1 only. Accounts, saves and special purchases are kept in
// memory (or in the JSON file named by the optional second argument); the shop list comes from shop.json
// and the newest client version and server state from config.json, both beside the program.
// Auth URL: http://127.0.0.1:PORT/   Game URL: http://127.0.0.1:PORT/game/
// user_data is kept opaque: it travels AES-encrypted and is never decrypted here.
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

class Account
{
	public int Version { get; set; }
	public string UserData { get; set; }        // null until the first index 11 (or 17)
	public List<string> Pids { get; set; } = new();
}

class State
{
	public int NextUuid { get; set; } = 1;
	public Dictionary<string, int> Ids { get; set; } = new();         // device id or google id -> uuid
	public Dictionary<int, Account> Accounts { get; set; } = new();
}

static class Program
{
	// result codes, as CustomNetwork reads them
	const int OK = 0, UNKNOWN_INDEX = 1, BAD_DATA = 2, NO_ACCOUNT = 3, GOOGLE_TAKEN = 5, NO_USER_DATA = 6,
		NO_PURCHASE = 8, TAKE_SERVER_DATA = 9;

	static readonly JsonSerializerOptions Plain = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static State state = new();
	static string statePath, gameUrl;
	static JsonNode config, shop;

	static async Task<int> Main(string[] args)
	{
		if (args.Length < 1 || !int.TryParse(args[0], out int port) || port < 1 || port > 65535)
		{
			Console.Error.WriteLine("usage: GameServer PORT [STATE.json]");
			return 2;
		}
		string dir = AppContext.BaseDirectory;
		config = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "config.json")));
		shop = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "shop.json")))["shop_list"];
		if (args.Length > 1)
		{
			statePath = Path.GetFullPath(args[1]);
			if (File.Exists(statePath))
				state = JsonSerializer.Deserialize<State>(File.ReadAllText(statePath));
		}

		string baseUrl = $"http://127.0.0.1:{port}/";
		gameUrl = baseUrl + "game/";
		var listener = new HttpListener();
		listener.Prefixes.Add(baseUrl);
		listener.Start();
		Console.WriteLine("listening on " + baseUrl);

		while (true)
		{
			var ctx = await listener.GetContextAsync();
			try { Serve(ctx); }
			catch (Exception e) { Console.Error.WriteLine("request failed: " + e.Message); try { ctx.Response.Abort(); } catch { } }
		}
	}

	static void Serve(HttpListenerContext ctx)
	{
		var req = ctx.Request;
		string path = req.Url.AbsolutePath.TrimEnd('/');
		bool game = path == "/game";
		int status = 200;
		JsonObject reply = null;
		if (path != "" && !game) status = 404;
		else if (req.HttpMethod != "POST") status = 405;
		else
		{
			string body;
			using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
			var form = ParseForm(req.ContentType, body);
			form.TryGetValue("index", out string index);
			form.TryGetValue("data", out string data);
			JsonNode d = null;
			try { if (!string.IsNullOrEmpty(data) && data.TrimStart().StartsWith('{')) d = JsonNode.Parse(data); }
			catch (JsonException) { }
			reply = game ? Game(index, d) : Auth(index, d);
			Console.WriteLine($"{(game ? "game" : "auth")} index={index} -> result {reply["result"]}");
			if (statePath != null && index is "2" or "3" or "11" or "16" or "17")
				File.WriteAllText(statePath, JsonSerializer.Serialize(state));
		}
		var res = ctx.Response;
		res.StatusCode = status;
		byte[] bytes = reply == null ? Array.Empty<byte>() : Encoding.UTF8.GetBytes(reply.ToJsonString(Plain));
		res.ContentType = "application/json; charset=utf-8";
		res.ContentLength64 = bytes.Length;
		res.OutputStream.Write(bytes);
		res.Close();
	}

	// The account server: version, device/google login, linking a google id.
	static JsonObject Auth(string index, JsonNode d)
	{
		switch (index)
		{
		case "1":
			return new JsonObject { ["result"] = OK, ["server_state"] = (int)config["server_state"],
				["client"] = (string)config["client"] };
		case "2": {
			string id = Str(d, "id");
			if (id == "") return Result(BAD_DATA);
			bool isNew = !state.Ids.TryGetValue(id, out int uuid);
			if (isNew)
			{
				uuid = state.NextUuid++;
				state.Ids[id] = uuid;
				state.Accounts[uuid] = new Account();
			}
			return new JsonObject { ["result"] = OK, ["server_address"] = gameUrl, ["uuid"] = uuid, ["id"] = id,
				["is_new"] = isNew };
		}
		case "3": {
			string gid = Str(d, "google_id");
			int uuid = Int(d, "uuid");
			if (gid == "") return Result(BAD_DATA);
			if (!state.Accounts.ContainsKey(uuid)) return Result(NO_ACCOUNT);
			if (state.Ids.TryGetValue(gid, out int other) && other != uuid) return Result(GOOGLE_TAKEN);
			state.Ids[gid] = uuid;
			return new JsonObject { ["result"] = OK, ["uuid"] = uuid };
		}
		case "4": {
			if (!state.Ids.TryGetValue(Str(d, "id"), out int uuid)) return Result(NO_ACCOUNT);
			return new JsonObject { ["result"] = OK, ["server_address"] = gameUrl, ["uuid"] = uuid };
		}
		case "5": {
			if (!state.Ids.TryGetValue(Str(d, "id"), out int uuid)) return Result(NO_ACCOUNT);
			bool linked = state.Ids.TryGetValue(Str(d, "gid"), out int g) && g == uuid;
			return new JsonObject { ["result"] = OK, ["uuid"] = uuid, ["is_linked"] = linked };
		}
		}
		return Result(UNKNOWN_INDEX);
	}

	// The game server: saves, shop list, special purchases.
	static JsonObject Game(string index, JsonNode d)
	{
		int uuid = Int(d, "uuid");
		state.Accounts.TryGetValue(uuid, out Account acc);
		switch (index)
		{
		case "2":
			return Result(acc == null ? NO_ACCOUNT : OK);
		case "3": {
			string id = Str(d, "id");
			if (id == "" || uuid <= 0) return Result(BAD_DATA);
			if (state.Ids.TryGetValue(id, out int known) && known != uuid) return Result(BAD_DATA);
			state.Ids[id] = uuid;
			if (acc == null) state.Accounts[uuid] = acc = new Account();
			state.NextUuid = Math.Max(state.NextUuid, uuid + 1);
			return Result(OK);
		}
		case "10":
			if (acc == null) return Result(NO_ACCOUNT);
			if (acc.UserData == null) return Result(NO_USER_DATA);
			return new JsonObject { ["result"] = OK, ["version"] = acc.Version, ["user_data"] = acc.UserData };
		case "11":
			if (acc == null) return Result(NO_ACCOUNT);
			if (d?["user_data"] == null) return Result(BAD_DATA);
			acc.UserData = Str(d, "user_data");
			acc.Version = Int(d, "version");
			return Result(OK);
		case "12":
			return new JsonObject { ["result"] = OK, ["shop_list"] = shop.DeepClone() };
		case "15":
			if (acc == null) return Result(NO_ACCOUNT);
			if (acc.Pids.Count == 0) return Result(NO_PURCHASE);
			return new JsonObject { ["result"] = OK, ["pid"] = new JsonArray(acc.Pids.Select(p => (JsonNode)p).ToArray()) };
		case "16": {
			if (acc == null) return Result(NO_ACCOUNT);
			string pid = Str(d, "pid");
			if (pid == "") return Result(BAD_DATA);
			if (!acc.Pids.Contains(pid)) acc.Pids.Add(pid);
			return Result(OK);
		}
		case "17":
			return ChangePlayerData(d);
		}
		return Result(UNKNOWN_INDEX);
	}

	// The answer to the link-account question, asked when the google id already has an account.
	// setting = true: the player keeps the google account's save: result 9 hands it over (result 0 when
	// that account has no save yet). setting = false: the local save (uuid, user_data, version) is kept
	// and becomes the google account's save.
	static JsonObject ChangePlayerData(JsonNode d)
	{
		string gid = Str(d, "google_id");
		if (gid == "") return Result(BAD_DATA);
		bool take = d?["setting"]?.GetValueKind() == JsonValueKind.True;
		if (!state.Ids.TryGetValue(gid, out int uuid))
		{
			// no google account yet: link the google id to the player's own account
			if (!take) uuid = Int(d, "uuid");
			else if (!state.Ids.TryGetValue(Str(d, "device_id"), out uuid)) return Result(NO_ACCOUNT);
			if (!state.Accounts.ContainsKey(uuid)) return Result(NO_ACCOUNT);
			state.Ids[gid] = uuid;
		}
		Account acc = state.Accounts[uuid];
		if (take)
		{
			if (acc.UserData == null) return new JsonObject { ["result"] = OK, ["uuid"] = uuid };
			return new JsonObject { ["result"] = TAKE_SERVER_DATA, ["uuid"] = uuid, ["user_data"] = acc.UserData,
				["version"] = acc.Version };
		}
		if (Str(d, "user_data") != "")
		{
			acc.UserData = Str(d, "user_data");
			acc.Version = Int(d, "version");
		}
		return new JsonObject { ["result"] = OK, ["uuid"] = uuid };
	}

	static JsonObject Result(int code) => new JsonObject { ["result"] = code };

	static string Str(JsonNode d, string name) =>
		d?[name] is JsonValue v && v.TryGetValue(out string s) ? s : "";

	static int Int(JsonNode d, string name) =>
		d?[name] is JsonValue v && (v.TryGetValue(out int i) || int.TryParse(v.ToString(), out i)) ? i : 0;

	// application/x-www-form-urlencoded or multipart/form-data (text fields only)
	static Dictionary<string, string> ParseForm(string contentType, string body)
	{
		var form = new Dictionary<string, string>();
		contentType ??= "";
		int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
		if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && b >= 0)
		{
			string boundary = "--" + contentType[(b + 9)..].Split(';')[0].Trim('"', ' ');
			foreach (string part in body.Split(boundary))
			{
				int split = part.IndexOf("\r\n\r\n");
				if (split < 0) continue;
				string head = part[..split];
				int n = head.IndexOf("name=", StringComparison.OrdinalIgnoreCase);
				if (n < 0) continue;
				string name = head[(n + 5)..].Split(';', '\r')[0].Trim('"');
				string value = part[(split + 4)..];
				form[name] = value.EndsWith("\r\n") ? value[..^2] : value;
			}
			return form;
		}
		foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string k = eq < 0 ? pair : pair[..eq], v = eq < 0 ? "" : pair[(eq + 1)..];
			form[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
		}
		return form;
	}
}
