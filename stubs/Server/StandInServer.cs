// Stand-in for the event's REST server (not the real one). It answers every endpoint the MelbeTor app calls,
// with the URLs exactly as the app formats them, from seed.json held in memory: writes change
// that state so later reads show them; nothing is persisted. JSON names are the app models' property names.
using System.Globalization;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace MelbeTor.StandIn;

public static class StandInServer
{
    static readonly JsonSerializerOptions Out = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly JsonNodeOptions CaseInsensitive = new() { PropertyNameCaseInsensitive = true };

    static readonly string[] EventKeys = { "EventId", "EventCode", "EventName", "Banner", "Description", "StartingDate", "EndDate",
        "IsActive", "CountryDescription", "CityDescription", "EventStateDescription", "Latitud", "Longitud", "Location",
        "PublicityActive", "ClientId" };
    static readonly string[] PersonKeys = { "PersonId", "Names", "Surnames", "Identification", "Email", "Phone", "Company" };
    static readonly string[] SpeakerKeys = { "Name", "Surname", "Email", "Company", "Job", "Biography", "Facebook", "Twitter",
        "LinkedIn", "WebPage", "Photo", "NameKey" };

    // GET {base}Path?EventId=K → the rows of that seed collection whose EventId is K (EventId itself is not sent).
    static readonly Dictionary<string, string> Lists = new()
    {
        ["GetAllVersionsApp"] = "VersionsApp", ["GetAllConferencist"] = "Conferencists", ["GetAllSchedule"] = "Schedules",
        ["GetAllGeneralIcons"] = "GeneralIcons", ["GetAllPublish"] = "Publishes", ["GetSocialMedia"] = "SocialMedia",
        ["GetAllSponsor"] = "Sponsors", ["GetAllVideoClips"] = "VideoClips", ["GetAllMenu"] = "Menus",
        ["GetAllDaySchedule"] = "Days", ["GetAllNews"] = "News", ["GetAllGallery"] = "Gallery", ["GetAllPlace"] = "PlacesTypes",
        ["GetAllQuestion"] = "Questions", ["GetAllNotification"] = "Notifications", ["GetAllDocuments"] = "Documents",
    };

    /// <summary>
    /// Builds the stand-in server bound to 127.0.0.1:<paramref name="port"/> (0 = any free port; after
    /// <c>StartAsync</c>, <c>app.Urls</c> holds the bound address, e.g. "http://127.0.0.1:40123").
    /// <paramref name="seedPath"/> defaults to seed.json beside the assembly. Each call has its own in-memory state.
    /// </summary>
    public static WebApplication Build(int port, string seedPath = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            ContentRootPath = AppContext.BaseDirectory,
            ApplicationName = typeof(StandInServer).Assembly.GetName().Name,
        });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
        var app = builder.Build();
        var db = LoadSeed(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
        Map(app, db, new object());
        return app;
    }

    /// <summary>Reads the seed, replacing each {today+N} / {today-N} with that date (yyyy-MM-dd).</summary>
    public static JsonObject LoadSeed(string path)
    {
        var text = Regex.Replace(File.ReadAllText(path), @"\{today([+-]\d+)\}",
            m => DateTime.Today.AddDays(int.Parse(m.Groups[1].Value)).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        return JsonNode.Parse(text).AsObject();
    }

    static void Map(WebApplication app, JsonObject db, object gate)
    {
        // Every handler runs under one lock: the state is a plain JsonObject.
        IResult L(Func<JsonNode> f) { lock (gate) return Json(f()); }
        JsonArray Col(string name) => db[name] as JsonArray ?? (JsonArray)(db[name] = new JsonArray());
        IEnumerable<JsonObject> Of(string name, int k) => Col(name).OfType<JsonObject>().Where(o => I(o, "EventId") == k);
        JsonObject Event(int k) => Of("Events", k).FirstOrDefault();
        JsonObject PersonOf(int k, int? id) => Of("Persons", k).FirstOrDefault(p => I(p, "PersonId") == id);
        string PersonUrl(HttpRequest r, int k) => $"{r.Scheme}://{r.Host}/GetAllPerson?EventId={k}";
        JsonObject AsEvent(HttpRequest r, JsonObject e)
        {
            var o = Pick(e, EventKeys);
            o["PersonWebService"] = PersonUrl(r, I(e, "EventId"));
            return o;
        }
        JsonObject AsEventModel(HttpRequest r, JsonObject e)
        {
            var o = Strip(e, "EventName", "ClientId");
            o["Name"] = S(e, "EventName");
            o["EventCode"] = I(e, "EventCode").ToString(CultureInfo.InvariantCulture);
            o["PersonWebService"] = PersonUrl(r, I(e, "EventId"));
            return o;
        }
        JsonObject AsPersonModel(JsonObject p) => new()
        {
            ["PersonId"] = I(p, "PersonId"), ["CompleteNames"] = $"{S(p, "Names")} {S(p, "Surnames")}".Trim(),
            ["Company"] = S(p, "Company"), ["PersonTypeDescription"] = S(p, "PersonTypeDescription"),
            ["PersonalEmail"] = S(p, "Email"), ["Photo"] = S(p, "Photo"),
        };
        JsonArray Rows(IEnumerable<JsonObject> rows) => new(rows.Select(o => (JsonNode)Strip(o, "EventId")).ToArray());
        void Bump(int k, string entity)
        {
            var v = Of("VersionsApp", k).FirstOrDefault(o => S(o, "EntityModel") == entity);
            if (v != null) v["Version"] = I(v, "Version") + 1;
        }
        void Upsert(string col, JsonObject row, params string[] key)
        {
            var old = Col(col).OfType<JsonObject>().FirstOrDefault(o => key.All(n => S(o, n) == S(row, n)));
            if (old != null) Col(col).Remove(old);
            Col(col).Add(row);
        }

        foreach (var (path, col) in Lists)
            app.MapGet("/" + path, (HttpRequest r) => L(() => Rows(Of(col, K(r)))));

        // Client.
        app.MapGet("/GetSplasByClient", (HttpRequest r) => L(() =>
        {
            var c = Col("Clients").OfType<JsonObject>().FirstOrDefault(o => I(o, "ClientId") == QI(r, "ClientId"));
            return c == null ? null : Pick(c, "ClientId", "Name", "Splash");
        }));
        app.MapGet("/GetClient", (HttpRequest r) => L(() =>
        {
            var c = Col("Clients").OfType<JsonObject>().FirstOrDefault(o => I(o, "ClientId") == QI(r, "ClientId"));
            if (c == null) return null;
            var o = Pick(c, "ClientId", "Name", "Splash");
            o["Events"] = new JsonArray(Col("Events").OfType<JsonObject>().Where(e => I(e, "ClientId") == I(c, "ClientId"))
                .Select(e => (JsonNode)AsEvent(r, e)).ToArray());
            return o;
        }));

        // Event and versions.
        app.MapGet("/GetAllEvent", (HttpRequest r) => L(() =>
            new JsonArray(Of("Events", K(r)).Select(e => (JsonNode)AsEventModel(r, e)).ToArray())));
        app.MapGet("/GetVersionsByEntity", (HttpRequest r) => L(() =>
        {
            var v = Of("VersionsApp", K(r)).FirstOrDefault(o => S(o, "EntityModel") == Q(r, "Entity"));
            return v == null ? null : Strip(v, "EventId");
        }));

        // Speakers.
        app.MapGet("/GetAddCalificationByConferencist", (HttpRequest r) => L(() => Rate(r, "ConferencistRatings", "ConferencistId")));
        app.MapGet("/GetAddCalificationBySchedule", (HttpRequest r) => L(() => Rate(r, "ScheduleRatings", "ScheduleId")));
        JsonNode Rate(HttpRequest r, string col, string idName)
        {
            Upsert(col, new JsonObject
            {
                ["EventId"] = K(r), ["UserId"] = Q(r, "UserId") ?? "", [idName] = QI(r, idName) ?? 0, ["Value"] = QI(r, "Value") ?? 0,
            }, "EventId", "UserId", idName);
            return true;
        }
        app.MapGet("/GetConferencistBySchedule", (HttpRequest r) => L(() =>
        {
            int k = K(r);
            var ids = Of("ScheduleConferencists", k).Where(l => I(l, "ScheduleId") == QI(r, "ScheduleId")).Select(l => I(l, "ConferencistId")).ToHashSet();
            return Rows(Of("Conferencists", k).Where(c => ids.Contains(I(c, "ConferencistId"))));
        }));
        app.MapGet("/GetScheduleByConferencist", (HttpRequest r) => L(() =>
        {
            int k = K(r);
            var ids = Of("ScheduleConferencists", k).Where(l => I(l, "ConferencistId") == QI(r, "ConferencistId")).Select(l => I(l, "ScheduleId")).ToHashSet();
            return Rows(Of("Schedules", k).Where(s => ids.Contains(I(s, "ScheduleId"))));
        }));
        app.MapGet("/GetConferencistById", (HttpRequest r) => L(() =>
        {
            var c = Of("Conferencists", K(r)).FirstOrDefault(o => I(o, "ConferencistId") == QI(r, "id"));
            return c == null ? null : Strip(c, "EventId");
        }));
        // PUT ModifyConferencist?id=<id>&EventId=<K> updates; PUT AddConferencist?id=<id>&EventId=<K> adds.
        app.MapPut("/ModifyConferencist", async (HttpRequest r) =>
        {
            var body = await Body(r);
            int k = K(r), id = QI(r, "id") ?? -1;
            lock (gate)
            {
                var c = Of("Conferencists", k).FirstOrDefault(o => I(o, "ConferencistId") == id);
                if (body == null || c == null) return Results.NotFound();
                CopySpeaker(body, c);
                Bump(k, "Conferencist");
                return Json(true);
            }
        });
        app.MapPut("/AddConferencist", async (HttpRequest r) =>
        {
            var body = await Body(r);
            int k = K(r), id = QI(r, "id") ?? -1;
            lock (gate)
            {
                if (body == null || Event(k) == null) return Results.NotFound();
                if (id <= 0 || Of("Conferencists", k).Any(o => I(o, "ConferencistId") == id)) return Results.Conflict();
                var c = new JsonObject { ["EventId"] = k, ["ConferencistId"] = id };
                CopySpeaker(body, c);
                Col("Conferencists").Add(c);
                Bump(k, "Conferencist");
                return Json(true);
            }
        });

        // Schedules by day (the other schedule endpoints are above or in Lists).
        app.MapGet("/GetAllScheduleByDay", (HttpRequest r) => L(() =>
        {
            // Day is sent unescaped, so it is everything between "Day=" and the last "&EventId=".
            var qs = r.QueryString.Value ?? "";
            int a = qs.IndexOf("Day=", StringComparison.OrdinalIgnoreCase), b = qs.LastIndexOf("&EventId=", StringComparison.OrdinalIgnoreCase);
            var day = a >= 0 && b > a ? Uri.UnescapeDataString(qs[(a + 4)..b]) : Q(r, "Day") ?? "";
            return Rows(Of("Schedules", K(r))
                .Where(s => string.Equals(S(s, "DayDescription").Trim(), day.Trim(), StringComparison.OrdinalIgnoreCase))
                .OrderBy(s => S(s, "StartingHour"), StringComparer.Ordinal));
        }));

        // Installations: answers exactly true (false for an unknown event).
        app.MapGet("/AddInstallationsApp", (HttpRequest r) =>
        {
            lock (gate)
            {
                int k = K(r);
                if (Event(k) == null) return Results.Text("false");
                Upsert("Installations", new JsonObject
                {
                    ["EventId"] = k, ["UserId"] = Q(r, "UserId") ?? "", ["TypeDevice"] = Q(r, "TypeDevice") ?? "",
                }, "EventId", "UserId", "TypeDevice");
                return Results.Text("true");
            }
        });

        // Persons, login and profile.
        app.MapGet("/GetAllPerson", (HttpRequest r) => L(() =>
            new JsonArray(Of("Persons", K(r)).Select(p => (JsonNode)AsPersonModel(p)).ToArray())));
        app.MapGet("/Login", (HttpRequest r) => L(() =>
        {
            var email = (Q(r, "Email") ?? "").Trim();
            var p = Of("Persons", K(r)).FirstOrDefault(o =>
                string.Equals(S(o, "Email").Trim(), email, StringComparison.OrdinalIgnoreCase) && S(o, "Password") == Q(r, "Password"));
            return p == null ? null : Pick(p, PersonKeys);
        }));
        app.MapGet("/GetPersonById", (HttpRequest r) => L(() =>
        {
            var p = PersonOf(K(r), QI(r, "PersonId"));
            return p == null ? null : Pick(p, PersonKeys);
        }));
        app.MapPut("/UpdatePerson", async (HttpRequest r) =>
        {
            var body = await Body(r);
            lock (gate)
            {
                var p = body == null ? null : PersonOf(K(r), I(body, "PersonId"));
                if (p == null) return Json(Resp(false, 0, "Persona no encontrada"));
                foreach (var key in new[] { "Names", "Surnames", "Email", "Phone", "Company" })
                    if (body[key] is JsonValue v) p[key] = v.ToString();
                return Json(Resp(true, 1, "Datos actualizados"));
            }
        });
        app.MapGet("/ChangePassword", (HttpRequest r) => L(() =>
        {
            var p = PersonOf(K(r), QI(r, "PersonId"));
            if (p == null) return Resp(false, 0, "Persona no encontrada");
            if (S(p, "Password") != Q(r, "Password")) return Resp(false, 0, "Contraseña actual incorrecta");
            if (string.IsNullOrEmpty(Q(r, "NewPassword"))) return Resp(false, 0, "La nueva contraseña está vacía");
            p["Password"] = Q(r, "NewPassword");
            return Resp(true, 1, "Contraseña actualizada");
        }));

        // Votes.
        app.MapGet("/GetAllAnswer", (HttpRequest r) => L(() => Rows(Of("Answers", K(r)).Where(a => I(a, "QuestionId") == QI(r, "QuestionId")))));
        app.MapGet("/AddQuestionAnswer", (HttpRequest r) => L(() =>
        {
            int k = K(r);
            int? pid = QI(r, "PersonId"), qid = QI(r, "QuestionId"), aid = QI(r, "AnswerId");
            if (PersonOf(k, pid) == null || !Of("Answers", k).Any(a => I(a, "AnswerId") == aid && I(a, "QuestionId") == qid))
                return Resp(false, 0, "Pregunta o respuesta no encontrada");
            if (Of("Votes", k).Any(v => I(v, "PersonId") == pid && I(v, "QuestionId") == qid))
                return Resp(false, 2, "Ya respondió esta pregunta");
            Col("Votes").Add(new JsonObject { ["EventId"] = k, ["PersonId"] = pid, ["QuestionId"] = qid, ["AnswerId"] = aid });
            return Resp(true, 1, "Respuesta registrada");
        }));

        // Gallery upload.
        app.MapPost("/AddGallery", async (HttpRequest r) =>
        {
            var body = await Body(r);
            lock (gate)
            {
                int k = K(r);
                var photo = body?["Photo"] is JsonValue ph ? ph.ToString() : body?["NewPhoto"] is JsonValue np ? np.ToString() : "";
                if (Event(k) == null || string.IsNullOrEmpty(photo)) return Json(Resp(false, 0, "Evento o foto no válidos"));
                int id = Col("Gallery").OfType<JsonObject>().Select(g => I(g, "GaleryId")).DefaultIfEmpty(0).Max() + 1;
                Col("Gallery").Add(new JsonObject
                {
                    ["EventId"] = k, ["GaleryId"] = id, ["Photo"] = photo, ["PersonId"] = I(body, "PersonId"), ["Visible"] = true,
                    ["Title"] = S(body, "Title"), ["Description"] = S(body, "Description"),
                });
                Bump(k, "Galery");
                return Json(Resp(true, id, "Foto publicada"));
            }
        });

        // Badge printing: 1 new request (printer assigned at once), 2 printed at registration,
        // 3 already requested from a device (Message = printer), 0 unknown person or event.
        app.MapGet("/PrintBadge", (HttpRequest r) => L(() =>
        {
            int k = QI(r, "EventIdApp") ?? -1;
            var manager = Q(r, "EventIdEventManager")?.Trim();
            var p = PersonOf(k, QI(r, "PersonId"));
            if (Event(k) == null || p == null || (!string.IsNullOrEmpty(manager) && manager != k.ToString(CultureInfo.InvariantCulture)))
                return Resp(false, 0, "Persona o evento no encontrado");
            if (B(p, "PrintedAtRegistration")) return Resp(true, 2, "Escarapela impresa en el registro");
            var job = Of("PrintJobs", k).FirstOrDefault(j => I(j, "PersonId") == I(p, "PersonId"));
            if (job != null) return Resp(true, 3, S(job, "NamePrint"));
            var printer = Col("Printers").FirstOrDefault()?.ToString() ?? "Impresora 1";
            Col("PrintJobs").Add(new JsonObject { ["EventId"] = k, ["PersonId"] = I(p, "PersonId"), ["NamePrint"] = printer });
            return Resp(true, 1, "Solicitud de impresión recibida");
        }));
        app.MapGet("/GetPrintByUser", (HttpRequest r) => L(() =>
        {
            var job = Of("PrintJobs", K(r)).FirstOrDefault(j => I(j, "PersonId") == QI(r, "PersonId"));
            return new JsonObject { ["NamePrint"] = job == null ? "" : S(job, "NamePrint") };
        }));
    }

    static void CopySpeaker(JsonObject from, JsonObject to)
    {
        foreach (var key in SpeakerKeys)
        {
            var v = from.FirstOrDefault(kv => string.Equals(kv.Key, key, StringComparison.OrdinalIgnoreCase)).Value;
            if (v is JsonValue) to[key] = v.ToString();
            else if (!to.ContainsKey(key)) to[key] = "";
        }
        if (string.IsNullOrEmpty(S(to, "NameKey")) && S(to, "Name").Length > 0) to["NameKey"] = S(to, "Name")[..1].ToUpperInvariant();
    }

    // --- small helpers -------------------------------------------------------------------------------------------

    /// <summary>Query value parsed by hand from the raw query (empty "&&" segments skipped, '+' kept, name case-insensitive).</summary>
    static string Q(HttpRequest r, string name)
    {
        foreach (var part in (r.QueryString.Value ?? "").TrimStart('?').Split('&'))
        {
            int i = part.IndexOf('=');
            if (i > 0 && string.Equals(Uri.UnescapeDataString(part[..i]), name, StringComparison.OrdinalIgnoreCase))
                return Uri.UnescapeDataString(part[(i + 1)..]);
        }
        return null;
    }
    static int? QI(HttpRequest r, string name) => int.TryParse(Q(r, name)?.Trim(), out var v) ? v : null;
    static int K(HttpRequest r) => QI(r, "EventId") ?? -1;

    static async Task<JsonObject> Body(HttpRequest r)
    {
        try { return JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync(), CaseInsensitive) as JsonObject; }
        catch (JsonException) { return null; }
    }

    static int I(JsonObject o, string key) => o[key] is JsonValue v && v.TryGetValue<int>(out var i) ? i
        : int.TryParse(o[key]?.ToString(), out i) ? i : 0;
    static string S(JsonObject o, string key) => o[key] is JsonValue v ? v.ToString() : "";
    static bool B(JsonObject o, string key) => o[key] is JsonValue v && v.TryGetValue<bool>(out var b) && b;

    static JsonObject Pick(JsonObject o, params string[] keys) =>
        new(keys.Where(o.ContainsKey).Select(k => KeyValuePair.Create(k, o[k]?.DeepClone())));
    static JsonObject Strip(JsonObject o, params string[] drop) =>
        new(o.Where(kv => !drop.Contains(kv.Key) && kv.Key is not ("Password" or "PrintedAtRegistration"))
            .Select(kv => KeyValuePair.Create(kv.Key, kv.Value?.DeepClone())));
    static JsonObject Resp(bool ok, int code, string message) => new() { ["IsSuccess"] = ok, ["Code"] = code, ["Message"] = message };
    static IResult Json(JsonNode n) => Results.Content(n?.ToJsonString(Out) ?? "null", "application/json; charset=utf-8");
}
