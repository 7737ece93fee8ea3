// Data and helpers for the CrmServer stand-in (CRM API, timekeeping, notifications, sign-in used by AppCRM):
// the in-memory store loaded from seed.json, form/query reading, .docx text reading and a tiny PNG encoder.
using System.Globalization;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Xml.Linq;

class Db
{
    public Company company;
    public List<Dep> departments = [];
    public List<Emp> employees = [];
    public List<Group> groups = [];
    public List<Status> statuses = [];
    public List<Source> sources = [];
    public List<Customer> customers = [];
    public List<Contact> contacts = [];
    public Dictionary<string, JsonNode> lookups = [];
    public JsonNode notifications;
    [JsonIgnore] public List<(string phone, DateTime at)> calls = [];
    [JsonIgnore] public List<DocFile> files = [];
    [JsonIgnore] public List<Contract> contracts = [];

    // "0" for the company account, the ep_id for an employee, null for an unknown token.
    public string Who(string token) => string.IsNullOrEmpty(token) ? null
        : token == company.token ? "0" : employees.FirstOrDefault(e => e.token == token)?.ep_id;
}
class Company { public string com_id, com_logo = "logo.png", account, password; [JsonIgnore] public string token; }
class Dep { public string dep_id, dep_name; }
class Emp { public string ep_id, ep_name, dep_id, position_id = "3", account, password; [JsonIgnore] public string token; }
class Group { public string gr_id, gr_name, parent = "0"; }
class Status { public string stt_id, stt_name; public int status = 1; public string is_delete = "0"; }
class Source { public int id; public string value; }
class Customer
{
    public string cus_id, name, phone, description, link = "", group_id = "0", status = "0", resoure = "0",
        cus_from = "", emp_id = "0", user_create_id = "0", user_handing_over_work = "0";
    public DateTime created;
}
class Contact { public string contact_id, cus_id, fullname, personal_phone, social; }
class DocFile { public string id_file, name, path, text; public int pages; }
class Field { public string new_field, old_field, index_field, default_field; }
class Contract { public string id, name, link, id_file, path_file; public List<Field> fields = []; }

// Request values: form field first (POST), else query string.
class In(HttpRequest r, IFormCollection f)
{
    public static async Task<In> Read(HttpRequest r) => new(r, r.HasFormContentType ? await r.ReadFormAsync() : FormCollection.Empty);
    public string this[string k] => f[k].Count > 0 ? f[k].ToString().Trim() : r.Query[k].ToString().Trim();
    public IFormFile File => f.Files["file"];
    public string Token => r.Headers.Authorization.ToString();
}

static class U
{
    public static readonly object Ok = new { result = true };
    public static object Fail(string m) => Results.BadRequest(new { result = false, message = m });
    public static string Or0(string s) => s == "" ? "0" : s;
    public static string NextId(IEnumerable<string> ids) => (ids.Select(x => int.TryParse(x, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();
    public static string Md5(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
    public static string NewToken() => Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));

    // Date-picker text plus "HH:mm"; null = no bound. Both dates are read as d/M/yyyy (or yyyy-M-d), or both as
    // M/d/yyyy when one of them only fits that. An end bound without an hour (or with "00:00") runs to the end of
    // that day; an hour bound covers its whole minute.
    static readonly string[] Dmy = ["d/M/yyyy", "yyyy-M-d"], Mdy = ["M/d/yyyy", "yyyy-M-d"];
    static bool Date(string d, string[] f, out DateTime t) => DateTime.TryParseExact(d, f, CultureInfo.InvariantCulture, DateTimeStyles.None, out t);
    public static string[] DateFormats(string a, string b) => (a == "" || Date(a, Dmy, out _)) && (b == "" || Date(b, Dmy, out _)) ? Dmy : Mdy;
    public static DateTime? When(string d, string h, bool end, string[] f)
    {
        if (!Date(d, f, out var t)) return null;
        if (TimeSpan.TryParseExact(h, [@"h\:m", @"hh\:mm"], CultureInfo.InvariantCulture, out var ts) && ts < TimeSpan.FromDays(1) && !(end && ts == TimeSpan.Zero))
            return end ? t + ts + TimeSpan.FromTicks(TimeSpan.TicksPerMinute - 1) : t + ts;
        return end ? t.AddDays(1).AddTicks(-1) : t;
    }

    public static int Count(string s, string f)
    {
        int n = 0, i = 0;
        if (f != "") while ((i = s.IndexOf(f, i, StringComparison.Ordinal)) >= 0) { n++; i += f.Length; }
        return n;
    }

    // Text of word/document.xml (w:t joined per paragraph) and page count (docProps/app.xml <Pages>, else page breaks + 1).
    public static (string text, int pages) ReadDocx(byte[] b)
    {
        using var z = new ZipArchive(new MemoryStream(b));
        XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        var doc = XDocument.Load(z.GetEntry("word/document.xml")!.Open());
        var text = string.Join("\n", doc.Descendants(w + "p").Select(p => string.Concat(p.Descendants(w + "t").Select(t => t.Value))));
        int pages = doc.Descendants(w + "br").Count(e => (string)e.Attribute(w + "type") == "page") + 1;
        var app = z.GetEntry("docProps/app.xml");
        if (app != null && int.TryParse(XDocument.Load(app.Open()).Descendants().FirstOrDefault(e => e.Name.LocalName == "Pages")?.Value, out var n) && n > 0) pages = n;
        return (text, pages);
    }

    // Stand-in page image: a white page with a thin grey border (8-bit greyscale PNG).
    public static readonly string PageImage = "data:image/png;base64," + Convert.ToBase64String(Png(210, 297));
    public static byte[] Png(int w, int h)
    {
        var raw = new byte[(w + 1) * h];
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++) raw[y * (w + 1) + 1 + x] = (byte)(x == 0 || y == 0 || x == w - 1 || y == h - 1 ? 150 : 255);
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
        var o = new MemoryStream();
        o.Write([137, 80, 78, 71, 13, 10, 26, 10]);
        void Chunk(string type, byte[] d)
        {
            byte[] b = [.. Encoding.ASCII.GetBytes(type), .. d];
            o.Write(BE((uint)d.Length)); o.Write(b); o.Write(BE(Crc(b)));
        }
        Chunk("IHDR", [.. BE((uint)w), .. BE((uint)h), 8, 0, 0, 0, 0]);
        Chunk("IDAT", z.ToArray());
        Chunk("IEND", []);
        return o.ToArray();
    }
    static byte[] BE(uint v) => [(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v];
    static uint Crc(byte[] b)
    {
        uint c = 0xFFFFFFFF;
        foreach (var x in b) { c ^= x; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
        return ~c;
    }
}
