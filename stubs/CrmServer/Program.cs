// Stand-in for the CRM API (ApiWinform), the timekeeping service, the notification history and sign-in that AppCRM calls;
// holds its data in memory from seed.json. Start: dotnet run --project stubs/CrmServer --urls http://127.0.0.1:5080
using System.Text.Encodings.Web;
using System.Text.Json;

var jo = new JsonSerializerOptions { PropertyNamingPolicy = null, IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
var db = JsonSerializer.Deserialize<Db>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), jo);
db.company.token = U.NewToken();
foreach (var e in db.employees.Where(e => !string.IsNullOrEmpty(e.account))) e.token = U.NewToken();

var builder = WebApplication.CreateBuilder(args);
if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://127.0.0.1:5080");
var app = builder.Build();
IResult Json(object o, int code = 200) => o as IResult ?? Results.Json(o, jo, statusCode: code);

// Every request but sign-in and the logo needs a known raw token in Authorization.
app.Use(async (ctx, next) =>
{
    var p = ctx.Request.Path.Value ?? "";
    if (p.Equals("/login", StringComparison.OrdinalIgnoreCase) || p.StartsWith("/upload/company/logo/", StringComparison.OrdinalIgnoreCase)
        || db.Who(ctx.Request.Headers.Authorization.ToString()) != null) { await next(); return; }
    ctx.Response.StatusCode = 401;
    await ctx.Response.WriteAsJsonAsync(new { data = (object)null }, jo);
});

string P(string n) => n.StartsWith('/') ? n : "/ApiWinform/" + n;
void Get(string n, Func<In, object> h) => app.MapGet(P(n), (HttpRequest r) => { var p = new In(r, FormCollection.Empty); lock (db) return Json(h(p)); });
void Post(string n, Func<In, object> h) => app.MapPost(P(n), async (HttpRequest r) => { var p = await In.Read(r); lock (db) return Json(h(p)); });
// A paged list with no limit is page 1 of 10 rows.
List<T> Page<T>(List<T> all, In p) { int l = int.TryParse(p["limit"], out var n) && n > 0 ? n : 10;
    return all.Skip((Math.Max(int.TryParse(p["page"], out var g) ? g : 1, 1) - 1) * l).Take(l).ToList(); }

// ---- sign-in ----
Post("/login", p =>
{
    string a = p["account"], pw = p["password"], t = p["type"];
    var c = db.company;
    if (t == "1" && a == c.account && pw == c.password)
        return new { data = new { c.com_id, c.com_logo, pass = U.Md5(pw), c.token } };
    var e = db.employees.FirstOrDefault(e => t == "2" && e.token != null && a == e.account && pw == e.password);
    if (e != null) return new { data = new { c.com_id, e.ep_id, e.ep_name, e.dep_id, e.position_id, e.token } };
    return Json(new { data = (object)null, message = "Sai tài khoản hoặc mật khẩu" }, 401);
});

// ---- customers ----
Get("listCustomer", p =>
{
    IEnumerable<Customer> q = db.customers;
    string s = p["search"], st = p["status"], so = p["source"], gp = p["groupParent"], gc = p["groupChild"], ec = p["empCharge"], cr = p["creater"];
    if (s != "") q = q.Where(c => c.name.Contains(s, StringComparison.OrdinalIgnoreCase) || c.phone.Contains(s, StringComparison.OrdinalIgnoreCase));
    if (st != "") { var set = st.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries); q = q.Where(c => set.Contains(c.status)); }
    if (so != "") q = q.Where(c => c.resoure == so);
    if (gp != "") q = q.Where(c => c.group_id == gp || db.groups.Any(g => g.gr_id == c.group_id && g.parent == gp));
    if (gc != "") q = q.Where(c => c.group_id == gc);
    if (ec != "") q = q.Where(c => c.emp_id == ec);
    if (cr != "") q = q.Where(c => c.user_create_id == cr);
    var df = U.DateFormats(p["startDate"], p["endDate"]);
    if (U.When(p["startDate"], p["startHour"], false, df) is DateTime from) q = q.Where(c => c.created >= from);
    if (U.When(p["endDate"], p["endHour"], true, df) is DateTime to) q = q.Where(c => c.created <= to);
    var all = q.OrderByDescending(c => c.created).ToList();
    return new { total = all.Count, data = Page(all, p) };
});
Post("addCustomerByAssistant", p =>
{
    if (p["name"] == "") return U.Fail("Chưa nhập tên khách hàng");
    var who = db.Who(p.Token);
    db.customers.Add(new Customer
    {
        cus_id = U.NextId(db.customers.Select(c => c.cus_id)), name = p["name"], phone = p["phone"], description = p["description"],
        group_id = U.Or0(p["group"]), status = U.Or0(p["status"]), resoure = U.Or0(p["resoure"]), cus_from = "Trợ lý kinh doanh",
        emp_id = who, user_create_id = who, created = DateTime.Now,
    });
    return U.Ok;
});
object Update(In p, Action<Customer> set)
{
    var c = db.customers.FirstOrDefault(c => c.cus_id == p["id"]);
    if (c == null) return U.Fail("Không tìm thấy khách hàng");
    set(c);
    return U.Ok;
}
Post("updateGroupCustomerList", p => Update(p, c => c.group_id = U.Or0(p["group_id"])));
Post("updateStatusCustomerList", p => Update(p, c => c.status = U.Or0(p["status"])));
Post("updateResouceCustomerList", p => Update(p, c => c.resoure = U.Or0(p["resoure"])));
Post("callCustomer", p =>
{
    if (p["phone"] == "") return U.Fail("Chưa nhập số điện thoại");
    db.calls.Insert(0, (p["phone"], DateTime.Now));
    return U.Ok;
});
Get("listCallHistory", p => new { data = db.calls.Select(c => $"{c.phone} - {c.at:dd/MM/yyyy HH:mm}").ToList() });

// ---- contacts ----
Get("listContactCustomer", p =>
{
    var all = db.contacts.Where(c => c.cus_id == p["id_customer"]).Select(c => new { c.contact_id, c.fullname, c.personal_phone, c.social }).ToList();
    return new { total = all.Count, data = Page(all, p) };
});
Post("deleteContactCustomer", p => db.contacts.RemoveAll(c => c.contact_id == p["contact_id"]) > 0 ? U.Ok : U.Fail("Không tìm thấy liên hệ"));

// ---- statuses ----
Get("listStatusCustomer", p => new { data = db.statuses.Where(s => s.is_delete != "1").ToList() });
Get("listAllStatusCusCom", p => new { data = db.statuses.ToList() });
Post("addStatusCustomer", p =>
{
    if (p["name"] == "") return U.Fail("Chưa nhập tên tình trạng");
    db.statuses.Add(new Status { stt_id = U.NextId(db.statuses.Select(s => s.stt_id)), stt_name = p["name"] });
    return U.Ok;
});
object Stt(In p, Action<Status> set)
{
    var s = db.statuses.FirstOrDefault(s => s.stt_id == p["id"] && s.is_delete != "1");
    if (s == null) return U.Fail("Không tìm thấy tình trạng");
    set(s);
    return U.Ok;
}
Post("updateStatusCustomer", p => p["name"] == "" ? U.Fail("Chưa nhập tên tình trạng") : Stt(p, s => s.stt_name = p["name"]));
Post("deleteStatusCustomer", p => Stt(p, s => s.is_delete = "1"));

// ---- groups and lookups ----
Get("listGroup", p => new { data = db.groups.Where(g => g.parent == U.Or0(p["groupId"])).Select(g => new { g.gr_id, g.gr_name }).ToList() });
Get("listGroupCustomer", p => new { data = db.groups.Where(g => g.parent == "0")
    .Select(g => new { g.gr_name, lists_child = db.groups.Where(c => c.parent == g.gr_id).Select(c => new { c.gr_id, c.gr_name }).ToList() }).ToList() });
Get("getResouce", p => new { data = db.sources });
foreach (var (name, list) in db.lookups) Get(name, p => new { data = list });

// ---- contracts ----
Post("readFileContract", p =>
{
    if (p.File == null) return new { data = (object)null, message = "Chưa chọn file" };
    var ms = new MemoryStream();
    p.File.CopyTo(ms);
    (string text, int pages) doc;
    try { doc = U.ReadDocx(ms.ToArray()); } catch { return new { data = (object)null, message = "File không phải .docx hợp lệ" }; }
    var id = U.NextId(db.files.Select(f => f.id_file));
    var f = new DocFile { id_file = id, name = Path.GetFileName(p.File.FileName), path = $"upload/contract/{id}/{Path.GetFileName(p.File.FileName)}", text = doc.text, pages = doc.pages };
    db.files.Add(f);
    return new { data = new { f.id_file, f.path, lists_image = Enumerable.Repeat(U.PageImage, f.pages).ToList() } };
});
DocFile FileOf(string id, string path) => db.files.FirstOrDefault(f => f.id_file == id) ?? db.files.FirstOrDefault(f => f.path == path);
Post("findFileContract", p =>
{
    var f = FileOf(p["id_file"], p["path_file"]);
    if (f == null) return new { data = (object)null, message = "Không tìm thấy file" };
    return new { data = new { image = Enumerable.Repeat(U.PageImage, f.pages).ToList(), number_text = U.Count(f.text, p["find_text"]) } };
});
object Save(In p, Contract c)
{
    var f = FileOf(p["id_file"], p["path_file"]);
    if (f == null) return U.Fail("Không tìm thấy file");
    string[] o = p["old_field"].Split(','), n = p["new_field"].Split(','), d = p["default_field"].Split(','), ix = p["index_field"].Split('|');
    string At(string[] a, int i) => i < a.Length ? a[i] : "";
    c.id_file = f.id_file; c.path_file = c.link = f.path;
    c.name = p.File != null ? Path.GetFileName(p.File.FileName) : c.name ?? f.name;
    c.fields = Enumerable.Range(0, n.Length).Select(i => new Field { new_field = n[i], old_field = At(o, i), index_field = At(ix, i), default_field = At(d, i) }).ToList();
    if (c.id == null) { c.id = U.NextId(db.contracts.Select(x => x.id)); db.contracts.Add(c); }
    return U.Ok;
}
Post("addContract", p => Save(p, new Contract()));
Post("updateContract", p => db.contracts.FirstOrDefault(c => c.id == p["id_contract"]) is Contract c ? Save(p, c) : U.Fail("Không tìm thấy hợp đồng"));
Get("listContract", p => new { total = db.contracts.Count, data = db.contracts.Select(c => new { c.id, c.name, c.link }).ToList() });
Post("detailContract", p =>
{
    var c = db.contracts.FirstOrDefault(c => c.id == p["id_contract"]);
    if (c == null) return new { data = (object)null, message = "Không tìm thấy hợp đồng" };
    return new { data = new { path = c.link, img_org_base64 = Enumerable.Repeat(U.PageImage, FileOf(c.id_file, c.path_file)?.pages ?? 1).ToList(),
        detail_form_contract = c.fields.Select(x => new { x.new_field, x.old_field, x.index_field, x.default_field, c.id_file, c.path_file }).ToList() } };
});

// ---- timekeeping service, logo, notification history ----
Post("/service/list_department.php", p => new { data = new { items = p["id_com"] == db.company.com_id ? db.departments : [] } });
Post("/service/list_all_employee_of_company.php", p => new { data = new { items = (p["id_com"] == db.company.com_id ? db.employees : [])
    .Select(e => new { e.ep_id, e.ep_name, e.dep_id, dep_name = db.departments.FirstOrDefault(d => d.dep_id == e.dep_id)?.dep_name ?? "" }).ToList() } });
var logo = U.Png(64, 64);
app.MapGet("/upload/company/logo/{file}", (string file) => Results.File(logo, "image/png"));
Get("/api/V2/Notification/GetListNotificationV2/{id}", p => new { data = db.notifications });

app.Run();
