// Stand-in for the game's web API server: an HttpListener on 127.0.0.1 serving the endpoints the client calls, from a data folder.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameApiServer;

/// <summary>One request body the client posted (a result record, an action report ...).</summary>
public sealed class PostedItem
{
	public DateTime Time;
	public string Path;
	public string Query;
	public string Body;
	/// <summary>The body parsed: JSON as sent, or a form turned into an object (fields holding JSON are parsed too).</summary>
	public JsonNode Json;
}

/// <summary>
/// The game's web API as a plain local server. Every path may also be reached under "/api" (the client's host setting
/// may end in "/api"), and repeated slashes count as one. Billing answers unpaid until a test calls
/// <see cref="MarkOrderPaid"/> in-process: no HTTP request can pay an order.
/// </summary>
public sealed class GameServer : IDisposable
{
	sealed class Course
	{
		public JsonObject Data;
		public string Id, Code;
		public bool Free;
		public byte[] Zip;
		public string ZipMd5;
		public bool Withdrawn;
		public readonly Dictionary<string, byte[]> Videos = new();
	}

	sealed class User
	{
		public JsonObject Data;
		public string Token;
		public int Vip;
		public HashSet<string> Games;
		public double Minutes, ValidMinutes, Calories, Weekly;
		public readonly HashSet<string> Days = new();
	}

	sealed class Order
	{
		public string Id, State, ProductId;
		public User User;
		public bool Paid;
	}

	static readonly JsonSerializerOptions JsonOut = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly string[] VideoKinds = { "main", "side", "tutorial" };

	readonly object _lock = new();
	readonly List<Course> _courses = new();
	readonly List<User> _users = new();
	readonly List<Order> _orders = new();
	readonly List<PostedItem> _posted = new();
	readonly List<string> _requests = new();
	readonly JsonArray _tags, _posts, _products;
	readonly JsonObject _notice, _version;
	readonly DateTime _startDay = DateTime.Today;
	HttpListener _listener;
	int _next;

	public string DataDir { get; }
	public int Port { get; private set; }
	public string BaseUrl => "http://127.0.0.1:" + Port;
	/// <summary>The JSON lines file of this run's posts (one object per post: time, path, query, body).</summary>
	public string PostedFile => Path.Combine(DataDir, "posted-" + Port + ".jsonl");
	public IReadOnlyList<PostedItem> Posted { get { lock (_lock) return _posted.ToArray(); } }
	/// <summary>Every request seen, as "METHOD /path?query" as the client sent it.</summary>
	public IReadOnlyList<string> Requests { get { lock (_lock) return _requests.ToArray(); } }

	/// <param name="dataDir">The data folder; by default the "data" folder beside the server's assembly.</param>
	public GameServer(string dataDir = null)
	{
		DataDir = Path.GetFullPath(dataDir ?? Path.Combine(AppContext.BaseDirectory, "data"));
		JsonNode Read(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, name)));
		var catalog = Read("catalog.json").AsObject();
		_tags = catalog["tags"].AsArray();
		foreach (JsonObject c in catalog["courses"].AsArray())
		{
			var course = new Course { Data = c, Id = (string)c["id"], Code = (string)c["code"], Free = (bool)c["free"] };
			var package = (string)c["package"];
			if (!string.IsNullOrEmpty(package))
			{
				// A course with a pose description carries the precise mode's database, made here.
				var pose = (string)c["pose"];
				var extra = pose == null ? null : new Dictionary<string, byte[]> { ["OpenPoseDataBytes.bytes"] = PoseData.Build(Read(Path.Combine("pose", pose)).AsObject()) };
				course.Zip = Media.Zip(Path.Combine(DataDir, "packages", package), package, extra);
				course.ZipMd5 = Media.Md5(course.Zip);
			}
			if (c["videos"] is JsonObject videos)
				foreach (var kv in videos)
					course.Videos[kv.Key] = Media.Mp4(Num(kv.Value), course.Code + "/" + kv.Key);
			_courses.Add(course);
		}
		foreach (JsonObject u in Read("users.json").AsArray())
			_users.Add(new User { Data = u, Token = (string)u["token"], Vip = (int)Num(u["vip"]), Games = u["games"].AsArray().Select(g => (string)g).ToHashSet() });
		_posts = Read("posts.json").AsArray();
		_products = Read("products.json").AsArray();
		_notice = Read("notice.json").AsObject();
		_version = Read("version.json").AsObject();
	}

	/// <summary>Starts listening on 127.0.0.1; port 0 picks a free port.</summary>
	public void Start(int port)
	{
		for (int attempt = 0; ; attempt++)
		{
			Port = port != 0 ? port : FreePort();
			var listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl + "/");
			try { listener.Start(); _listener = listener; break; }
			catch (HttpListenerException) when (port == 0 && attempt < 5) { listener.Close(); }
		}
		File.WriteAllText(PostedFile, string.Empty);
		var l = _listener;
		Task.Run(async () =>
		{
			while (l.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await l.GetContextAsync(); }
				catch (Exception) { break; }
				_ = Task.Run(() => Handle(ctx));
			}
		});
	}

	public void Stop()
	{
		var l = _listener;
		_listener = null;
		if (l == null) return;
		try { l.Stop(); } catch (ObjectDisposedException) { }
		l.Close();
	}

	public void Dispose() => Stop();

	/// <summary>Marks paid the order with this order id or state (as the payment platform would). An order for a
	/// product grants the product: its course, or VIP for a membership. <paramref name="grantCourse"/> also grants that
	/// course code to the order's user. Returns false when no such order exists.</summary>
	public bool MarkOrderPaid(string orderIdOrState, string grantCourse = null)
	{
		lock (_lock)
		{
			var order = _orders.LastOrDefault(o => o.Id == orderIdOrState || o.State == orderIdOrState);
			if (order == null) return false;
			order.Paid = true;
			var product = _products.FirstOrDefault(p => (string)p["id"] == order.ProductId);
			if (product != null)
			{
				if (product["game"] != null) order.User.Games.Add((string)product["game"]);
				else if (Num(product["months"]) > 0) order.User.Vip = Math.Max(order.User.Vip, 1);
			}
			if (grantCourse != null) order.User.Games.Add(grantCourse);
			return true;
		}
	}

	/// <summary>Sets the server notice shown at start-up; null clears it.</summary>
	public void SetNotice(string message)
	{
		lock (_lock) { _notice["active"] = message != null; _notice["message"] = message ?? string.Empty; }
	}

	bool _recordsDown;
	/// <summary>Results can't be posted while down (the service answers 503).</summary>
	public void SetRecordsDown(bool down) { lock (_lock) _recordsDown = down; }

	/// <summary>Sets the answer of the client version check.</summary>
	public void SetUpdate(bool update, bool force)
	{
		lock (_lock) { _version["update"] = update; _version["force_update"] = force; }
	}

	/// <summary>Moves the user's challenge to start this many days from the server's start day, with this many cycles finished.</summary>
	public void SetChallenge(string token, int startOffsetDays, int finishedTimes)
	{
		lock (_lock) { var ch = _users.First(u => u.Token == token).Data["challenge"]; ch["start_offset_days"] = (double)startOffsetDays; ch["finished_times"] = (double)finishedTimes; }
	}

	/// <summary>The course's package file is no longer served, though the course still names it.</summary>
	public void WithdrawPackage(string code)
	{
		lock (_lock) _courses.First(x => x.Code == code).Withdrawn = true;
	}

	/// <summary>Publishes a new version of a course's package: a new zip (its files and a release note), so a new md5.</summary>
	public void PublishVersion(string code, string version)
	{
		lock (_lock)
		{
			var c = _courses.First(x => x.Code == code);
			string copy = Path.Combine(Path.GetTempPath(), "game-package-" + Guid.NewGuid().ToString("N"));
			foreach (var file in Directory.GetFiles(Path.Combine(DataDir, "packages", (string)c.Data["package"])))
				File.Copy(file, Path.Combine(Directory.CreateDirectory(copy).FullName, Path.GetFileName(file)));
			File.WriteAllText(Path.Combine(copy, "release.txt"), version);
			c.Zip = Media.Zip(copy, (string)c.Data["package"]);
			c.ZipMd5 = Media.Md5(c.Zip);
			c.Data["version"] = version;
			Directory.Delete(copy, true);
		}
	}

	static int FreePort()
	{
		var t = new TcpListener(IPAddress.Loopback, 0);
		t.Start();
		int p = ((IPEndPoint)t.LocalEndpoint).Port;
		t.Stop();
		return p;
	}

	void Handle(HttpListenerContext ctx)
	{
		var res = ctx.Response;
		try
		{
			var req = ctx.Request;
			string raw = req.RawUrl ?? "/";
			int qi = raw.IndexOf('?');
			string query = qi >= 0 ? raw.Substring(qi + 1) : string.Empty;
			string path = Normalize(qi >= 0 ? raw.Substring(0, qi) : raw);
			var q = ParseQuery(query);
			string body = null;
			JsonNode json = null;
			if (req.HasEntityBody)
			{
				using var sr = new StreamReader(req.InputStream, Encoding.UTF8);
				body = sr.ReadToEnd();
				json = ParseBody(body, req.ContentType);
			}
			lock (_lock)
			{
				_requests.Add(req.HttpMethod + " " + raw);
				if (req.HttpMethod == "POST")
				{
					var item = new PostedItem { Time = DateTime.Now, Path = path, Query = query, Body = body, Json = json };
					_posted.Add(item);
					var line = new JsonObject { ["time"] = item.Time.ToString("o"), ["path"] = path, ["query"] = query, ["body"] = json != null ? json.DeepClone() : body };
					File.AppendAllText(PostedFile, line.ToJsonString(JsonOut) + "\n");
				}
			}
			var (code, type, bytes, location) = Route(req.HttpMethod, path, q, json);
			res.StatusCode = code;
			if (location != null) res.RedirectLocation = location;
			res.ContentType = type;
			res.ContentLength64 = bytes.Length;
			res.OutputStream.Write(bytes, 0, bytes.Length);
		}
		catch (Exception e)
		{
			try
			{
				var bytes = Encoding.UTF8.GetBytes(e.ToString());
				res.StatusCode = 500;
				res.ContentType = "text/plain; charset=utf-8";
				res.ContentLength64 = bytes.Length;
				res.OutputStream.Write(bytes, 0, bytes.Length);
			}
			catch (Exception) { }
		}
		finally
		{
			try { res.Close(); } catch (Exception) { }
		}
	}

	static readonly string[] PcResources = "breakspeed boxing cascade wildfire energyflow equilibrium gravityball hitcon outbreak precisio pulsate reflex ricochet sidewinder taiji trespass xiaopingguo Exercise".Split(' ').Select(n => n + ".unity3d").ToArray();

	(int, string, byte[], string) Route(string method, string path, Dictionary<string, string> q, JsonNode body)
	{
		var seg = path.Trim('/').Split('/');
		lock (_lock)
		{
			var user = UserFor(q.GetValueOrDefault("tokens"));
			if (method == "POST")
			{
				if (path == "/learners/records") return _recordsDown ? (503, "text/plain", Encoding.UTF8.GetBytes("down"), null) : Json(PostRecord(body));
				if (path == "/learners/actions") return Json(new JsonObject { ["status"] = true });
				if (path == "/learners/orders") return Json(NewProductOrder(user, q.GetValueOrDefault("product")));
				return NotFound();
			}
			switch (path)
			{
				case "/notices/last":
					return Json(new JsonObject { ["status"] = (bool)_notice["active"], ["message"] = (string)_notice["message"] });
				case "/documents/version/check":
					return Json(new JsonObject
					{
						["status"] = (bool)_version["update"], ["url"] = BaseUrl + "/files/client/newversion.apk",
						["force_update"] = (bool)_version["force_update"], ["is_published"] = (bool)_version["is_published"]
					});
				case "/learners/info":
					return Json(Ok("detail", new JsonObject
					{
						["nickname"] = (string)user.Data["nickname"], ["company"] = (string)user.Data["company"],
						["head_image"] = $"{BaseUrl}/images/64x64/head-{user.Token}.png",
						["banner"] = $"{BaseUrl}/images/480x160/banner-{user.Token}.png",
						["vip"] = user.Vip, ["available_balance"] = Num(user.Data["available_balance"])
					}));
				case "/learners/games":
					return Json(Ok("detail", new JsonObject
					{
						["games"] = new JsonArray(user.Games.Select(c => (JsonNode)new JsonObject { ["code"] = c, ["name"] = (string)_courses.FirstOrDefault(x => x.Code == c)?.Data["name"] }).ToArray())
					}));
				case "/learners/statistics":
					return Json(Ok("detail", new JsonObject { ["statistics"] = Statistics(user) }));
				case "/learners/posts/top/system":
					return Json(Ok("detail", new JsonObject { ["posts"] = new JsonArray(_posts.Select(p => (JsonNode)PostJson(p.AsObject())).ToArray()) }));
				case "/learners/games/tags":
					return Json(new JsonObject { ["status"] = true, ["results"] = new JsonArray(_tags.Select(t => (JsonNode)TagJson(t.AsObject(), user)).ToArray()) });
				case "/learners/tokens/authenticate":
					string redirect = q.GetValueOrDefault("redirect");
					if (!string.IsNullOrEmpty(redirect))
						return (302, "text/plain", Array.Empty<byte>(), redirect.StartsWith("http") ? redirect : BaseUrl + "/" + redirect.TrimStart('/'));
					return (200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes($"<html><body><p>{WebUtility.HtmlEncode((string)user.Data["nickname"])}</p></body></html>"), null);
				case "/learners/orders/state":
					var order = new Order { Id = "o" + ++_next, State = "s" + _next + "-" + Guid.NewGuid().ToString("N").Substring(0, 8), User = user };
					_orders.Add(order);
					return Json(new JsonObject { ["status"] = true, ["value"] = order.State });
				case "/learners/orders/pay_status":
					string id = q.GetValueOrDefault("orders"), state = q.GetValueOrDefault("state");
					var found = _orders.LastOrDefault(o => (id != null && o.Id == id) || (state != null && o.State == state));
					return Json(new JsonObject { ["status"] = found != null && found.Paid });
				case "/learners/orders":
					return Json(NewProductOrder(user, q.GetValueOrDefault("product")));
				case "/learners/products":
					return Json(Ok("detail", new JsonObject { ["products"] = new JsonArray(_products.Select(p => (JsonNode)ProductJson(p.AsObject())).ToArray()) }));
				case "/qrcodes/link.png":
					return (200, "image/png", Media.QrPng(q.GetValueOrDefault("link")), null);
				case "/files/client/newversion.apk":
					return (200, "application/vnd.android.package-archive", Encoding.UTF8.GetBytes("client update stand-in"), null);
			}
			if (seg.Length == 3 && seg[0] == "learners" && seg[1] == "challenges")
				return Json(Ok("result", Challenge(user, seg[2])));
			if (seg.Length == 4 && seg[0] == "learners" && seg[1] == "games" && seg[3] == "package")
			{
				var c = _courses.FirstOrDefault(x => x.Id == seg[2]);
				return Json(c == null ? Fail("no such game") : Ok("result", PackageJson(c, false)));
			}
			if (seg.Length == 3 && seg[0] == "files" && seg[1] == "packages")
			{
				var c = _courses.FirstOrDefault(x => x.Code + ".zip" == seg[2]);
				if (c?.Zip != null && !c.Withdrawn) return (200, "application/zip", c.Zip, null);
			}
			if (seg.Length == 4 && seg[0] == "files" && seg[1] == "videos")
			{
				var c = _courses.FirstOrDefault(x => x.Code == seg[2]);
				if (c != null && c.Videos.TryGetValue(Path.GetFileNameWithoutExtension(seg[3]), out var v) && seg[3].EndsWith(".mp4"))
					return (200, "video/mp4", v, null);
			}
			if (seg.Length == 3 && seg[0] == "images" && seg[2].EndsWith(".png"))
			{
				var wh = seg[1].Split('x');
				if (wh.Length == 2 && int.TryParse(wh[0], out int w) && int.TryParse(wh[1], out int h) && w > 0 && h > 0 && w <= 2048 && h <= 2048)
					return (200, "image/png", Media.SolidPng(w, h, seg[2]), null);
			}
			// The program-data bundles the Windows client fetches on its first run: placeholders naming what they hold.
			if (seg.Length == 3 && seg[0] == "zy" && seg[1] == "pcresource" && PcResources.Contains(seg[2]))
				return (200, "application/octet-stream", Encoding.UTF8.GetBytes("asset bundle stand-in: " + seg[2]), null);
			return NotFound();
		}
	}

	User UserFor(string token) => _users.FirstOrDefault(u => u.Token == token) ?? _users[0];

	JsonObject NewProductOrder(User user, string productId)
	{
		if (!_products.Any(p => (string)p["id"] == productId)) return Fail("no such product");
		var order = new Order { Id = "o" + ++_next, State = "s" + _next, ProductId = productId, User = user };
		_orders.Add(order);
		return new JsonObject { ["status"] = true, ["order_id"] = order.Id, ["notify_url"] = $"{BaseUrl}/learners/orders/{order.Id}/notify" };
	}

	/// <summary>A posted result record counts into the poster's statistics.</summary>
	JsonObject PostRecord(JsonNode body)
	{
		var record = body?["record"] as JsonObject;
		if (record == null) return Fail("no record");
		var user = UserFor((string)body["tokens"]);
		double minutes = Num(record["minutes"]);
		user.Minutes += minutes;
		user.Calories += Num(record["calories"]);
		if (Num(record["score"]) > 0) { user.ValidMinutes += minutes; user.Weekly += minutes; }
		string created = (string)record["created_at"];
		user.Days.Add(created != null && created.Length >= 10 ? created.Substring(0, 10) : DateTime.Now.ToString("yyyy-MM-dd"));
		return Ok("detail", new JsonObject { ["id"] = "r" + ++_next });
	}

	JsonObject Statistics(User u)
	{
		var s = u.Data["statistics"];
		double calories = Num(s["calories"]) + u.Calories;
		return new JsonObject
		{
			["days"] = Num(s["days"]) + u.Days.Count,
			["minutes"] = Num(s["minutes"]) + u.Minutes,
			["around_earth"] = Math.Round(Num(s["kilometres"]) / 40075.0, 4),
			["valid_minutes"] = Num(s["valid_minutes"]) + u.ValidMinutes,
			["calories"] = calories,
			["burn_fat"] = Math.Round(calories / 7700.0, 2),
			["weekly_valid_minutes"] = Num(s["weekly_valid_minutes"]) + u.Weekly
		};
	}

	/// <summary>The user's challenge as of the time stamp in the path (seconds or milliseconds since 1970, else now).
	/// It starts "start_offset_days" from the server's start day. Status 1: none, 2: upcoming, 3: running, 4: ended.</summary>
	JsonObject Challenge(User u, string stamp)
	{
		if (u.Data["challenge"] is not JsonObject ch) return new JsonObject { ["status"] = 1 };
		DateTime now = DateTime.Now;
		if (long.TryParse(stamp, out long t))
			now = (t > 100000000000 ? DateTimeOffset.FromUnixTimeMilliseconds(t) : DateTimeOffset.FromUnixTimeSeconds(t)).LocalDateTime;
		var start = _startDay.AddDays(Num(ch["start_offset_days"]));
		int cycles = (int)Num(ch["cycles"]), cycleDays = (int)Num(ch["cycle_days"]);
		var end = start.AddDays(cycles * cycleDays);
		int status = now < start ? 2 : now < end ? 3 : 4;
		int current = status == 2 ? 0 : status == 3 ? (int)((now - start).TotalDays / cycleDays) + 1 : cycles;
		int finished = (int)Num(ch["finished_times"]);
		return new JsonObject
		{
			["status"] = status,
			["start_time"] = start.ToString("yyyy-MM-dd"), ["end_time"] = end.AddDays(-1).ToString("yyyy-MM-dd"),
			["max_time"] = cycles, ["current_time"] = current,
			["require_times"] = Num(ch["require_times"]), ["finished_times"] = finished,
			["miss_times"] = Math.Max(0, (status == 4 ? cycles : current - 1) - finished),
			["cycle_desc"] = (string)ch["cycle_desc"]
		};
	}

	JsonObject TagJson(JsonObject tag, User user)
	{
		var games = new JsonArray();
		foreach (var code in tag["courses"].AsArray().Select(c => (string)c))
		{
			var c = _courses.First(x => x.Code == code);
			var d = c.Data;
			var g = new JsonObject
			{
				["id"] = c.Id, ["code"] = c.Code, ["name"] = (string)d["name"], ["popular"] = Num(d["popular"]),
				["layout_id"] = (string)d["layout_id"], ["params"] = (string)d["params"] ?? string.Empty,
				["paid"] = user.Vip > 0 || user.Games.Contains(c.Code), ["free"] = c.Free,
				["type"] = new JsonObject { ["value"] = Num(d["type"]) }, ["layout"] = new JsonObject { ["value"] = Num(d["layout"]) },
				["games_package"] = PackageJson(c, true)
			};
			if (d["author"] != null)
				g["games_author"] = new JsonObject { ["qr_code"] = new JsonObject { ["weixin"] = BaseUrl + "/qrcodes/link.png?link=" + Uri.EscapeDataString((string)d["author"]) } };
			games.Add(g);
		}
		return new JsonObject { ["name"] = (string)tag["name"], ["games"] = games };
	}

	/// <summary>A course's package: zip url/md5/size and its videos; the tag list adds the images.</summary>
	JsonObject PackageJson(Course c, bool withImages)
	{
		var p = new JsonObject
		{
			["url"] = c.Zip != null ? $"{BaseUrl}/files/packages/{c.Code}.zip" : string.Empty,
			["version"] = (string)c.Data["version"], ["md5"] = c.ZipMd5 ?? string.Empty, ["size"] = c.Zip?.Length ?? 0
		};
		if (withImages)
		{
			p["image_url"] = $"{BaseUrl}/images/160x90/cover-{c.Code}.png";
			p["image_version"] = (string)c.Data["image_version"];
			p["guide_image_url"] = $"{BaseUrl}/images/640x360/guide-{c.Code}.png";
		}
		foreach (var kind in VideoKinds)
			if (c.Videos.TryGetValue(kind, out var v))
				p[kind + "_vod"] = new JsonObject { ["url"] = $"{BaseUrl}/files/videos/{c.Code}/{kind}.mp4", ["size"] = v.Length, ["md5"] = Media.Md5(v) };
		return p;
	}

	static JsonObject PostJson(JsonObject p) => new()
	{
		["content"] = (string)p["content"], ["wait_sec"] = Num(p["wait_sec"]),
		["layout"] = p["layout_id"] != null ? new JsonObject { ["id"] = (string)p["layout_id"] } : null,
		["tag"] = p["tag"] != null ? new JsonObject { ["name"] = (string)p["tag"] } : null
	};

	JsonObject ProductJson(JsonObject p)
	{
		var o = new JsonObject
		{
			["id"] = (string)p["id"], ["title"] = (string)p["title"], ["description"] = (string)p["description"],
			["price"] = Num(p["price"]), ["discount"] = Num(p["discount"]), ["months"] = Num(p["months"]), ["symbol"] = (string)p["symbol"],
			["images"] = new JsonArray(new JsonObject { ["url"] = $"{BaseUrl}/images/200x200/product-{(string)p["id"]}.png" }),
			["products_type"] = p["type"].DeepClone()
		};
		if (p["game"] != null) o["products_game"] = new JsonObject { ["game"] = new JsonObject { ["code"] = (string)p["game"] } };
		return o;
	}

	static JsonObject Ok(string key, JsonNode value) => new() { ["status"] = true, [key] = value };
	static JsonObject Fail(string message) => new() { ["status"] = false, ["message"] = message };
	static (int, string, byte[], string) Json(JsonObject o) => (200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(o.ToJsonString(JsonOut)), null);
	static (int, string, byte[], string) NotFound() => (404, "application/json; charset=utf-8", Encoding.UTF8.GetBytes("{\"status\":false,\"message\":\"not found\"}"), null);

	static double Num(JsonNode n)
	{
		if (n is JsonValue v)
		{
			if (v.TryGetValue(out double d)) return d;
			if (v.TryGetValue(out string s) && double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) return d;
			if (v.TryGetValue(out bool b)) return b ? 1 : 0;
		}
		return 0;
	}

	/// <summary>"/api/learners//info/" and "/learners/info" are the same path.</summary>
	static string Normalize(string path)
	{
		var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToList();
		if (parts.Count > 0 && parts[0] == "api") parts.RemoveAt(0);
		return "/" + string.Join("/", parts);
	}

	static Dictionary<string, string> ParseQuery(string query)
	{
		var d = new Dictionary<string, string>();
		foreach (var pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string k = Unescape(eq >= 0 ? pair.Substring(0, eq) : pair), v = eq >= 0 ? Unescape(pair.Substring(eq + 1)) : string.Empty;
			d.TryAdd(k, v);
		}
		return d;
	}

	static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

	/// <summary>A JSON body as sent; a form body becomes an object of its fields, a field holding JSON parsed.</summary>
	static JsonNode ParseBody(string body, string contentType)
	{
		JsonNode TryJson(string s)
		{
			try { return JsonNode.Parse(s); } catch (JsonException) { return null; }
		}
		string t = body.TrimStart();
		if (t.StartsWith("{") || t.StartsWith("[")) return TryJson(t);
		if ((contentType ?? string.Empty).Contains("multipart")) return null;
		var o = new JsonObject();
		foreach (var kv in ParseQuery(body))
		{
			string v = kv.Value.TrimStart();
			o[kv.Key] = (v.StartsWith("{") || v.StartsWith("[")) ? TryJson(v) ?? JsonValue.Create(kv.Value) : JsonValue.Create(kv.Value);
		}
		return o;
	}
}
