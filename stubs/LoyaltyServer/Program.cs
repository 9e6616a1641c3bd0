// Stands in for the app's web server: the loyalty API (POST /Loyalty), the data feeds (/Library/...),
// the catalog PDF (/pdf/catalog.pdf) and the geocoding service (/maps/api/geocode/json).
// State lives in memory, seeded from data.json next to the assembly. Mail goes to the console as MAIL lines.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
// The server binds to loopback port 5080 only when no urls setting came from the arguments or
// configuration, so a launcher can pass --urls to choose another address.
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
	builder.WebHost.UseUrls("http://127.0.0.1:5080");
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();
// The seed is read once at start. A missing file, malformed JSON or a top-level value that is not
// an object throws here, and the server never starts.
var st = new State(JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject());
// The catalog is built once from the seed and served unchanged for the life of the process.
var pdf = st.CatalogPdf();

// Form posts and JSON bodies both become one case-insensitive JsonObject, so Handle reads keys the
// same way whatever the client sent.
app.MapPost("/Loyalty", async (HttpRequest req) =>
{
	JsonObject q;
	var opts = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
	if (req.HasFormContentType)
	{
		q = new JsonObject(opts);
		// Each form field becomes a string. A field sent more than once arrives as its values
		// joined by commas, because that is what StringValues.ToString returns.
		foreach (var f in await req.ReadFormAsync())
			q[f.Key] = f.Value.ToString();
	}
	else
	{
		// An empty body or non-JSON text throws JsonException. JSON that is not an object, such as
		// an array, fails the as cast. Either way q is null and the reply is "Invalid request".
		try { q = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync(), opts) as JsonObject; }
		catch (JsonException) { q = null; }
	}
	object reply;
	// Every POST is handled under this one lock, so no two requests touch the users, tokens, codes
	// or used cards at once. The GET routes only read Data, which Handle never changes.
	lock (st)
		reply = q == null ? State.Err("Invalid request") : st.Handle(q);
	// Errors still go out as HTTP 200; the outcome is carried in the Result field.
	return Results.Json(reply, State.Json);
});
// Only these four feeds are served. Any other name gives 404, even a key that data.json has, such
// as geocode or cards.
app.MapGet("/Library/{name}", (string name) => name is "links" or "productxref" or "distributors" or "redeempoints"
	? Results.Content(st.Data[name].ToJsonString(), "application/json") : Results.NotFound());
app.MapGet("/pdf/catalog.pdf", () => Results.File(pdf, "application/pdf"));
app.MapGet("/maps/api/geocode/json", (HttpRequest req) =>
{
	var a = req.Query["address"].ToString();
	var i = a.LastIndexOf(',');
	// The address is split at its last comma and each side is trimmed, so "12 Main St ,
	// Springfield" becomes the key "12 Main St,Springfield". An address with no comma gives
	// ZERO_RESULTS.
	var key = i < 0 ? null : a[..i].Trim() + "," + a[(i + 1)..].Trim();
	// Keys are compared case-insensitively and the first match in data.json order wins. With no
	// match, FirstOrDefault yields a default pair whose Value is null.
	var hit = key == null ? null : st.Data["geocode"].AsObject().FirstOrDefault(g => string.Equals(g.Key, key, StringComparison.OrdinalIgnoreCase)).Value;
	return Results.Json(hit == null ? new { status = "ZERO_RESULTS", results = new object[0] }
		: new { status = "OK", results = new object[] { new { geometry = new { location = new { lat = (double)hit["lat"], lng = (double)hit["lng"] } } } } }, State.Json);
});
// LISTENING and the bound addresses are printed only once Kestrel has started, so a process
// reading stdout knows when and where to connect.
app.Lifetime.ApplicationStarted.Register(() => State.Print("LISTENING " + string.Join(" ", app.Urls)));
app.Run();

/// <summary>
/// An account with its scans and claims. Point totals are never stored; they are summed from the
/// lists on every read.
/// </summary>
class User
{
	/// <summary>
	/// Phone alone starts empty and the others start null, though CreateUser overwrites Phone with
	/// null when none is sent.
	/// </summary>
	public string Name, UserName, Email, Password, Company, StreetAddr, City, State, Zipcode, Country, Phone = "", Organization, RepID, Type;
	public bool IsLocationStore;
	public List<Scan> Scans = new();
	public List<Claim> Claims = new();
	/// <summary>
	/// For each message list, the item count it had when this user last viewed it; Unread subtracts
	/// this from the list's current length.
	/// </summary>
	public Dictionary<string, int> Seen = new();
	public int Earned => Scans.Sum(s => s.Points);
	/// <summary>
	/// For example, scans worth 50 and 30 plus a claim of 60 give Earned 80 and Available 20.
	/// </summary>
	public int Available => Earned - Claims.Sum(c => c.Points);
}
record Scan(DateTime When, string Barcode, string Part, int Points, string Where, bool Rep, double? Lat, double? Lng);
record Claim(DateTime When, string Part, int Qty, int Points);

/// <summary>
/// Holds the seed data and all accounts in memory. Nothing is written back to data.json, so a
/// restart drops new users, tokens, scans and claims.
/// </summary>
class State
{
	/// <summary>
	/// A null naming policy keeps the anonymous objects' PascalCase names exactly as written. The
	/// relaxed encoder leaves characters such as apostrophes unescaped.
	/// </summary>
	public static readonly JsonSerializerOptions Json = new() { PropertyNamingPolicy = null, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly CultureInfo En = CultureInfo.GetCultureInfo("en-US");
	static readonly string[] Anonymous = { "login", "createUser", "accountForgetUserName", "accountResetPassword", "getToken" };
	static readonly string[] UserActions = { "accountChangePassword", "accountChangeEmail", "getProfile", "changeProfile", "checkNewMessages",
		"viewPromotions", "viewMessages", "viewLotteries", "viewRewards", "getProductPoints", "sendClaim", "sendScan", "sendRepScan",
		"viewPointHistory", "viewClaimHistory", "viewVisitHistory", "viewSoldHistory", "viewRepPointHistory" };
	public readonly JsonObject Data;
	readonly List<User> users = new();
	/// <summary>
	/// Maps each login token to its account. Tokens are never removed, and one user may hold many.
	/// </summary>
	readonly Dictionary<string, User> tokens = new();
	/// <summary>
	/// Holds at most one pending reset code per user; a new request replaces the old code.
	/// </summary>
	readonly Dictionary<User, string> codes = new();
	/// <summary>
	/// Barcodes already redeemed by anyone, so each card earns points once across all users.
	/// </summary>
	readonly HashSet<string> usedCards = new();

	public State(JsonObject data) => Data = data;

	public static void Print(string line) { Console.WriteLine(line); Console.Out.Flush(); }
	public static object Err(string message) => new { Result = "error", Message = message };
	static object Ok() => new { Result = "success" };
	/// <summary>
	/// A JSON string comes back as it is, and a number or boolean comes back as its JSON text (5
	/// gives "5", true gives "true"). A missing key, JSON null, object or array gives null.
	/// </summary>
	static string S(JsonNode o, string key) => o?[key] is JsonValue v ? (v.TryGetValue<string>(out var s) ? s : v.ToJsonString()) : null;
	/// <summary>
	/// Both sides are trimmed and compared case-insensitively; two nulls compare equal.
	/// </summary>
	static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
	/// <summary>
	/// Decimal digits from a cryptographic generator, kept as a string so leading zeros survive.
	/// </summary>
	static string NewCode(int digits) => string.Concat(Enumerable.Range(0, digits).Select(_ => RandomNumberGenerator.GetInt32(10)));

	public object Handle(JsonObject q)
	{
		var action = S(q, "action");
		// An unknown or missing action is rejected before any token check.
		if (action == null || !Anonymous.Contains(action) && !UserActions.Contains(action))
			return Err("Unknown action");
		// accountResetPassword covers two steps: a request carrying confirmCode or newPass
		// confirms the reset, and one with neither mails a code. getToken returns a random code
		// that is never put in tokens, so it cannot authorize user actions.
		if (Anonymous.Contains(action))
			return action switch
			{
				"login" => Login(S(q, "email"), S(q, "password")),
				"createUser" => CreateUser(q),
				"accountForgetUserName" => ForgetUserName(S(q, "userEmail")),
				"accountResetPassword" => q.ContainsKey("confirmCode") || q.ContainsKey("newPass")
					? ConfirmReset(S(q, "username"), S(q, "confirmCode"), S(q, "newPass")) : RequestReset(S(q, "username"), S(q, "userEmail")),
				_ => new { Result = "success", Token = NewCode(32) },
			};
		var token = S(q, "token");
		// The token must come from an earlier login in this same process.
		if (token == null || !tokens.TryGetValue(token, out var u))
			return Err("Invalid or expired token");
		// Point history shows only non-rep scans, while visit, sold and rep point history show
		// only rep scans. The final arm serves viewRepPointHistory, the one user action not
		// matched above.
		return action switch
		{
			"accountChangePassword" => ChangePassword(u, S(q, "userName"), S(q, "password"), S(q, "newPassword")),
			"accountChangeEmail" => ChangeEmail(u, S(q, "userName"), S(q, "newEmail")),
			"getProfile" => new { Result = "success", u.Name, u.Company, u.Country, u.StreetAddr, u.City, u.State, u.Zipcode, u.Phone, u.Organization, u.IsLocationStore },
			"changeProfile" => ChangeProfile(u, q),
			"checkNewMessages" => new { Result = "success", Promotions = Unread(u, "promotions"), Messages = Unread(u, "messages"), Lotteries = Unread(u, "lotteries") },
			"viewPromotions" => ViewList(u, "promotions", "Promotions"),
			"viewMessages" => ViewList(u, "messages", "Messages"),
			"viewLotteries" => ViewList(u, "lotteries", "Monthly Lottery"),
			"viewRewards" => Rewards(u),
			"getProductPoints" => Redeemable(S(q, "data")) is { } r ? new { Result = "success", Points = r.Points } : Err("Product not found"),
			"sendClaim" => SendClaim(u, q["data"] as JsonArray),
			"sendScan" => SendScan(u, S(q, "barcode"), S(q, "contractor_name"), false, null, null),
			"sendRepScan" => SendScan(u, S(q, "barcode"), S(q, "distributor_name"), true, Num(q, "latitude"), Num(q, "longitude")),
			"viewPointHistory" => History("Points History", u.Scans.Where(s => !s.Rep).Select(s => (s.When, $"{s.Part} Qty:1 Point Earned: {s.Points}"))),
			"viewClaimHistory" => History("Claim History", u.Claims.Select(c => (c.When, $"{c.Part} Qty:{c.Qty} Points Redeemed: {c.Points}"))),
			"viewVisitHistory" => History("Visit History", u.Scans.Where(s => s.Rep).Select(s => (s.When, $"{s.Where}" + (s.Lat == null ? "" : $" ({s.Lat}, {s.Lng})")))),
			"viewSoldHistory" => History("History of Sells", u.Scans.Where(s => s.Rep).Select(s => (s.When, $"{s.Part} Qty:1 {s.Where}"))),
			_ => History("Points History", u.Scans.Where(s => s.Rep).Select(s => (s.When, $"{s.Part} Qty:1 Point Earned: {s.Points}"))),
		};
	}

	/// <summary>
	/// Parsing uses the invariant culture, so "45.5" parses but "45,5" does not. A missing or
	/// unparsable value gives null, and the scan is stored without coordinates.
	/// </summary>
	static double? Num(JsonObject q, string key) => double.TryParse(S(q, key), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;

	object Login(string name, string password)
	{
		// The email field may hold either the user name or the email. The password must match
		// exactly, including case.
		var u = users.FirstOrDefault(x => (Same(x.UserName, name) || Same(x.Email, name)) && x.Password == password);
		if (u == null)
			return Err("Incorrect user name or password");
		var token = NewCode(32);
		tokens[token] = u;
		// R maps to rep and D to distributor; anything else, including the default C, maps to
		// contractor.
		return new { Result = "success", Token = token, u.UserName, UserType = u.Type switch { "R" => "rep", "D" => "distributor", _ => "contractor" } };
	}

	object CreateUser(JsonObject q)
	{
		var u = new User { Name = S(q, "name"), UserName = S(q, "username")?.Trim(), Email = S(q, "email")?.Trim(), Password = S(q, "password"), Company = S(q, "company"),
			StreetAddr = S(q, "address"), City = S(q, "city"), State = S(q, "state"), Zipcode = S(q, "zipcode"), Country = S(q, "country"), Phone = S(q, "phone"), Type = S(q, "type") ?? "C",
			Organization = S(q, "organization"), IsLocationStore = S(q, "isLocationStore") == "true", RepID = S(q, "repID") };
		if (string.IsNullOrEmpty(u.UserName) || string.IsNullOrEmpty(u.Email) || u.Password == null)
			return Err("User name, email and password are required");
		if (u.Password.Length < 6)
			return Err("Password must be at least 6 characters");
		// Both duplicate checks use Same, so "Bob" and " bob " count as the same name.
		if (users.Any(x => Same(x.UserName, u.UserName)))
			return Err("Username already exists");
		if (users.Any(x => Same(x.Email, u.Email)))
			return Err("This email is already registered");
		users.Add(u);
		return Ok();
	}

	object ForgetUserName(string email)
	{
		var u = users.FirstOrDefault(x => Same(x.Email, email));
		if (u == null)
			return Err("No account found for this email");
		Print($"MAIL to={u.Email} text=Your user name is {u.UserName}");
		return new { Result = "success", Message = "Your user name has been sent to your email" };
	}

	object RequestReset(string name, string email)
	{
		var u = users.FirstOrDefault(x => Same(x.UserName, name) && Same(x.Email, email));
		if (u == null)
			return Err("User name and email do not match any account");
		codes[u] = NewCode(6);
		Print($"MAIL to={u.Email} text=Your password reset code is {codes[u]}");
		return Ok();
	}

	object ConfirmReset(string name, string code, string newPass)
	{
		// The user name is optional: when it is blank, any pending code equal to the trimmed input
		// selects its account.
		var u = codes.Keys.FirstOrDefault(x => (string.IsNullOrWhiteSpace(name) || Same(x.UserName, name)) && codes[x] == code?.Trim());
		if (u == null)
			return Err("Invalid reset code");
		if (newPass == null || newPass.Length < 6)
			return Err("New password must be at least 6 characters");
		u.Password = newPass;
		// The code is removed only after a successful reset, so a too-short new password leaves
		// the code usable for another try.
		codes.Remove(u);
		return Ok();
	}

	object ChangePassword(User u, string name, string password, string newPassword)
	{
		if (!Same(u.UserName, name))
			return Err("User name does not match this account");
		if (u.Password != password)
			return Err("Current password is incorrect");
		if (newPassword == null || newPassword.Length < 6)
			return Err("New password must be at least 6 characters");
		u.Password = newPassword;
		return Ok();
	}

	object ChangeEmail(User u, string name, string email)
	{
		if (!Same(u.UserName, name))
			return Err("User name does not match this account");
		if (string.IsNullOrWhiteSpace(email) || !email.Contains('@'))
			return Err("Please enter a valid email address");
		// Only another account's address counts as a duplicate, so re-entering one's own email
		// passes.
		if (users.Any(x => x != u && Same(x.Email, email)))
			return Err("This email is already registered");
		u.Email = email.Trim();
		return Ok();
	}

	object ChangeProfile(User u, JsonObject q)
	{
		// Every field is overwritten, so a field left out of the request becomes null. The address
		// key here is streetAddr, where createUser reads address.
		u.Name = S(q, "name"); u.Company = S(q, "company"); u.Organization = S(q, "organization"); u.StreetAddr = S(q, "streetAddr");
		u.City = S(q, "city"); u.State = S(q, "state"); u.Zipcode = S(q, "zipcode"); u.Country = S(q, "country"); u.Phone = S(q, "phone");
		// The value is false unless isLocationStore is exactly "true", as a JSON string or a
		// boolean.
		u.IsLocationStore = S(q, "isLocationStore") == "true";
		return Ok();
	}

	/// <summary>
	/// With 7 promotions and Seen at 5, this gives 2. Before any view Seen is 0, so all 7 count.
	/// </summary>
	int Unread(User u, string list) => Data[list].AsArray().Count - u.Seen.GetValueOrDefault(list);

	object ViewList(User u, string list, string title)
	{
		var items = Data[list].AsArray();
		// Viewing marks the whole list as read by recording its current length.
		u.Seen[list] = items.Count;
		return Messages(title, items.Select(i => (S(i, "Group"), S(i, "Text"))));
	}

	/// <summary>
	/// Entries run newest first, grouped under the en-US month name and year, and each line is
	/// prefixed with its MM/dd/yyyy date.
	/// </summary>
	static object History(string title, IEnumerable<(DateTime When, string Text)> entries) =>
		Messages(title, entries.OrderByDescending(e => e.When).Select(e => (e.When.ToString("MMMM yyyy", En), e.When.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + " - " + e.Text)));

	/// <summary>
	/// Items are flattened into header, text and separator rows. A header starts whenever the group
	/// differs from the previous item, and a separator precedes each later header and follows the
	/// last group. Groups are not sorted here: A, A, B gives header A, two texts, separator, header
	/// B, text, separator. Empty input gives an empty list.
	/// </summary>
	static object Messages(string title, IEnumerable<(string Group, string Text)> items)
	{
		var list = new List<object>();
		string group = null;
		foreach (var (g, text) in items)
		{
			if (g != group)
			{
				if (group != null)
					list.Add(new { Separator = 1, IsSeparator = true });
				list.Add(new { Group = g, IsHeader = true });
				group = g;
			}
			list.Add(new { Text = text });
		}
		if (group != null)
			list.Add(new { Separator = 1, IsSeparator = true });
		return new { Result = "success", Title = title, ListOfMsg = list };
	}

	(string Part, int Points)? Redeemable(string name)
	{
		if (string.IsNullOrWhiteSpace(name))
			return null;
		// Rows with no PART, or whose POINTS is missing, not a number or not above 0, are dropped.
		var rows = Data["redeempoints"].AsArray().Select(r => (Part: S(r, "PART"), Points: int.TryParse(S(r, "POINTS"), out var p) ? p : 0)).Where(r => r.Points > 0 && r.Part != null).ToList();
		var hit = rows.FirstOrDefault(r => Same(r.Part, name));
		// When there is no exact match, the first part beginning with the name plus a space wins,
		// so "Widget" matches "Widget 10 pack" but not "Widgets". A miss leaves a default tuple
		// with a null Part.
		if (hit.Part == null)
			hit = rows.FirstOrDefault(r => r.Part.StartsWith(name.Trim() + " ", StringComparison.OrdinalIgnoreCase));
		return hit.Part == null ? null : hit;
	}

	object Rewards(User u)
	{
		// Featured names that do not resolve to a redeemable product are dropped.
		var featured = Data["featured"].AsArray().Select(f => Redeemable((string)f)).Where(r => r != null).Select(r => new { Name = r.Value.Part, r.Value.Points });
		// Takes the five most recent distinct scanned parts; a part with no reward entry is shown
		// with 0 points.
		var recent = u.Scans.OrderByDescending(s => s.When).Select(s => s.Part).Distinct().Take(5)
			.Select(p => Redeemable(p) is { } r ? new { Name = r.Part, r.Points } : new { Name = p, Points = 0 });
		return new { Result = "success", TotalEarnedPoints = u.Earned, AvailablePoints = u.Available, TotalClaimedProducts = u.Claims.Sum(c => c.Qty),
			FeaturedProducts = featured.ToList(), RecentPurchases = recent.ToList() };
	}

	object SendClaim(User u, JsonArray data)
	{
		if (data == null || data.Count == 0)
			return Err("Please add products to claim");
		var lines = new List<Claim>();
		var now = DateTime.Now;
		// Every line is checked before any is stored, so one bad line rejects the whole claim.
		foreach (var item in data)
		{
			var r = Redeemable(S(item, "Name"));
			if (r == null)
				return Err("Product not found");
			if (!int.TryParse(S(item, "Quantity"), out var qty) || qty <= 0)
				return Err("Invalid quantity for " + r.Value.Part);
			lines.Add(new Claim(now, r.Value.Part, qty, qty * r.Value.Points));
		}
		// The total of all lines is checked against available points. Lines of 2 × 150 and 1 × 100
		// need 400, so with 350 available the claim is refused.
		if (lines.Sum(l => l.Points) > u.Available)
			return Err("You don't have enough points to redeem selected products.");
		u.Claims.AddRange(lines);
		return Ok();
	}

	object SendScan(User u, string barcode, string where, bool rep, double? lat, double? lng)
	{
		barcode = barcode?.Trim();
		// After trimming, the barcode must be 10 characters and start with '0'; the other
		// characters are not checked here.
		if (barcode == null || barcode.Length != 10 || barcode[0] != '0')
			return Err("Please scan a valid reward card barcode");
		var part = S(Data["cards"], barcode);
		if (part == null)
			return Err("This card is not recognized");
		// Add returns false for a barcode this or any user already redeemed. A card is consumed
		// only after it is recognized.
		if (!usedCards.Add(barcode))
			return Err("This card has already been scanned");
		// Points can be 0 when the part is missing from productxref, yet the scan is still
		// recorded and the card still consumed.
		var points = EarnPoints(part);
		u.Scans.Add(new Scan(DateTime.Now, barcode, part, points, where ?? "", rep, lat, lng));
		return new { Result = "success", Message = $"{points} points added for {part}" };
	}

	int EarnPoints(string part)
	{
		foreach (var row in Data["productxref"].AsArray())
		{
			// Each row lists comma-separated part numbers with a parallel POINTS list, and the
			// part's position picks its points. Parts "A1, A2" with POINTS "10,20" give A2 20
			// points. The first row holding the part wins, and a missing or bad entry at that
			// position gives 0.
			var i = Array.FindIndex((S(row, "ICM Part Number") ?? "").Split(','), p => p.Trim() == part);
			if (i >= 0)
			{
				var points = (S(row, "POINTS") ?? "").Split(',');
				return i < points.Length && int.TryParse(points[i], out var p) ? p : 0;
			}
		}
		return 0;
	}

	/// <summary>
	/// Writes a one-page PDF by hand from five numbered objects: catalog, page tree, page,
	/// Helvetica font and content stream. A cross-reference table of their byte offsets follows
	/// them.
	/// </summary>
	public byte[] CatalogPdf()
	{
		var lines = new List<string> { "LORBEFEN Product Catalog", "", "Cross reference" };
		lines.AddRange(Data["productxref"].AsArray().Select(r => $"{S(r, "OEM")} {S(r, "OEM Part Number")}  ->  {S(r, "ICM Part Number")}  ({S(r, "Product Type")})"));
		lines.AddRange(new[] { "", "Reward products" });
		lines.AddRange(Data["redeempoints"].AsArray().Select(r => $"{S(r, "PART")}  {S(r, "TYPE")}  {S(r, "POINTS")} points"));
		lines.AddRange(new[] { "", "Distributors" });
		lines.AddRange(Data["distributors"].AsArray().Select(r => $"{S(r, "NAME")}, {S(r, "CITY")}, {S(r, "STATE")} {S(r, "POSTAL")}  {S(r, "PHONE")}"));
		// The ' operator moves down by the 14-point leading set with TL before showing each line,
		// starting at 50,800 in 11-point F1. Backslashes and parentheses are escaped so they
		// cannot end a string early.
		var text = "BT /F1 11 Tf 14 TL 50 800 Td " + string.Concat(lines.Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '\n")) + "ET";
		// The stream's /Length must be its byte count, counted in Latin-1 as the file is encoded.
		var objects = new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
			"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
			"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>", $"<< /Length {Encoding.Latin1.GetByteCount(text)} >>\nstream\n{text}\nendstream" };
		var pdf = new StringBuilder("%PDF-1.4\n");
		var offsets = new List<int>();
		for (var i = 0; i < objects.Length; i++)
		{
			// Each offset is the Latin-1 byte count written so far, taken before the object is
			// appended. Latin-1 maps every char to one byte, so offsets stay exact.
			offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
			pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
		}
		var xref = Encoding.Latin1.GetByteCount(pdf.ToString());
		// Entry 0 heads the free list. Offsets are padded to 10 digits, so each entry line is 20
		// bytes, including the space before the newline.
		pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n").Append(string.Concat(offsets.Select(o => $"{o:D10} 00000 n \n")));
		// startxref holds the byte offset at which the xref table begins.
		pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
		return Encoding.Latin1.GetBytes(pdf.ToString());
	}
}
