/*
 * Restores the customer filter controls from values held in clsBien, turns the chosen names back
 * into the ids the server expects, and fetches one page of customers from the listCustomer
 * endpoint. Each returned row has its group, status, source and employee ids swapped for display
 * names from lstNhomKHConMacDinh, lstTT, lstNguonKH and LstNV, gets its own option lists, and is
 * added to lst, which then feeds the grid. The page-size combo selects one of five request
 * branches that differ only in the limit sent. The three page buttons are then relabelled from
 * clsBien.Trang and clsBien.TongSoTrang, and the filter panel, dispatcherTimer and LoadKH are
 * hidden. The lookup lists are only read here, so ids become names only if those lists are already
 * filled when this runs.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Properties;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.NhomKhachHang;
using Newtonsoft.Json;
using RestSharp;
using SocketIOClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien
{
    /// <summary>
    /// Interaction logic for frmCustomerNhanVien.xaml
    /// </summary>
    public partial class frmCustomerNhanVien : Page
    {
        /// <summary>
        /// Runs synchronously on the calling thread. The HTTP request and the body read are both
        /// waited on through .Result, so the page does not respond until the server answers.
        /// </summary>
        private void LocKhachHang()
        {
            // lst is replaced, not cleared. If the page-size text matches none of the five labels,
            // or the response parses to null, the grid ends up empty instead of showing the
            // previous page's rows.
            lst = new List<clsKhachHang.KhachHang>();
            // The controls are refilled from clsBien first because every filter value below is
            // read back from the controls, not from clsBien. The time pairs are later joined as
            // hour:minute, so hour 08 and minute 30 are sent as 08:30.
            textGio1.Text = clsBien.Gio1; textPhut1.Text = clsBien.Phut1; textGio2.Text = clsBien.Gio2; textPhut2.Text = clsBien.Phut2;
            // Dates go into the URL exactly as the date pickers format them, slashes included, so
            // the picker's format is the format the server receives.
            dtpTuNgay.Text = clsBien.DateTuNgay; dtpDenNgay.Text = clsBien.DateDenNgay;
            // Only an exact empty string falls back to the 10-row label. Any other text is kept,
            // and text that matches none of the five labels tested below sends no request at all.
            if (clsBien.DuLieuToiDa == "")
            {
                cboPhanTrang.Text = "10 bản ghi trên trang";
            }
            else
            {
                cboPhanTrang.Text = clsBien.DuLieuToiDa;
            }
            // These combos are set by text, and each one is mapped back to an id below by
            // comparing that same text. The stored strings therefore have to match the lookup
            // entries character for character, or the filter is sent blank.
            cboNguonKhachHang.Text = clsBien.NguonKH;
            cboNhanVienPhuTrach.Text = clsBien.NhanVienPT;
            cboNhomKhachHangCha.Text = clsBien.NhomKhCha;
            // The child group is restored on its own, whatever the parent group is, and its id is
            // looked up only in lstNhomKHConMacDinh.
            cboNhomKhachHangCon.Text = clsBien.NhomKHCon;
            cboNhanVienTaoKhachHang.Text = clsBien.NhanVienTao;
            tbSearch.Text = clsBien.TimKiem;
            string[] ngay1 = dtpTuNgay.Text.Split(Convert.ToChar("/"));
            string[] ngay2 = dtpDenNgay.Text.Split(Convert.ToChar("/"));
            // Scans every source without stopping at the first hit. If two sources share the shown
            // value, the last one's id is sent; if none matches, source= goes out empty.
            string valueSource = "";
            foreach (var i in lstNguonKH)
            {
                if (cboNguonKhachHang.Text == i.value)
                {
                    valueSource = i.id.ToString();
                }
            }
            // Parent groups are matched against lstNhomKH and child groups against
            // lstNhomKHConMacDinh. Both lookups compare gr_name and keep the last hit, so a
            // duplicated name resolves to the later entry.
            string gr_id = "", grchi_id = "";
            foreach (var i in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == i.gr_name)
                {
                    gr_id = i.gr_id;
                }
            }
            foreach (var i in lstNhomKHConMacDinh)
            {
                if (cboNhomKhachHangCon.Text == i.gr_name)
                {
                    grchi_id = i.gr_id;
                }
            }
            // The employee id is the text after the last '(' that comes before the first ')'. For
            // example, 'Sales (45)' splits on ')' into 'Sales (45' and '', and the first part
            // splits on '(' into 'Sales ' and '45', giving 45. Text without parentheses passes
            // through whole, which is how 'Tất cả' reaches the check below.
            string[] NguoiPhuTrachs = cboNhanVienPhuTrach.Text.Split(Convert.ToChar(")"));
            string NguoiPhuTrach = NguoiPhuTrachs[0];
            string[] NguoiPhuTrachSplitArrays = NguoiPhuTrach.Split(Convert.ToChar("("));
            string IdNguoiPhuTrach = NguoiPhuTrachSplitArrays[NguoiPhuTrachSplitArrays.Length - 1];
            // 'Tất cả' means no filter, so it is turned into an empty empCharge value.
            if (IdNguoiPhuTrach == "Tất cả")
            {
                IdNguoiPhuTrach = "";
            }
            // The creator combo uses the same id extraction as the person in charge, and the
            // result is sent as creater.
            string[] NguoiTaos = cboNhanVienTaoKhachHang.Text.Split(Convert.ToChar(")"));
            string NguoiTao = NguoiTaos[0];
            string[] NguoiTaoArrays = NguoiTao.Split(Convert.ToChar("("));
            string IdNguoiTao = NguoiTaoArrays[NguoiTaoArrays.Length - 1];
            if (IdNguoiTao == "Tất cả")
            {
                IdNguoiTao = "";
            }
            // The statuses picked in clsBien.listTinhTrang are matched by name against lstTT. Ids
            // are collected in lstTT order, not in the order they were picked, and a name that
            // appears twice in listTinhTrang adds its id twice.
            List<string> id_tinhtrangs = new List<string>();
            foreach (var i in lstTT)
            {
                foreach (string j in clsBien.listTinhTrang)
                {
                    if (j == i.stt_name)
                    {
                        id_tinhtrangs.Add(i.stt_id);
                    }
                }
            }
            // Joins the ids by appending a comma after each one and then cutting the last
            // character. For example, ids 2 and 5 give '2,5,' and then '2,5'. The Count check is
            // needed because Remove(-1) on the empty string would throw.
            string id_tinhtrang = "";
            if (id_tinhtrangs.Count > 0)
            {
                foreach (var i in id_tinhtrangs)
                {
                    id_tinhtrang = id_tinhtrang + i + ",";
                }
                id_tinhtrang = id_tinhtrang.Remove(id_tinhtrang.Length - 1);
            }
            // The five branches differ only in the label tested and the limit value in the URL.
            // Any change to the request or to the row mapping has to be made in all five.
            if (cboPhanTrang.Text == "10 bản ghi trên trang")
            {
                // A new HttpClient is created for this one request and disposed when the block
                // ends.
                using (HttpClient client = new HttpClient())
                {
                    // The limit in this URL must match the label tested above. The search text is
                    // URL-escaped, and blank filters are still sent as empty parameters.
                    string uri = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + clsBien.Trang + "&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + id_tinhtrang + "&source=" + valueSource + "&groupParent=" + gr_id + "&groupChild=" + grchi_id + "&empCharge=" + IdNguoiPhuTrach + "&creater=" + IdNguoiTao + "";
                    // The token is used as the raw Authorization value; no scheme prefix is added
                    // here.
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    // Blocking on .Result waits on the calling thread, and a failed request
                    // surfaces as an AggregateException from .Result. Nothing here catches it, so
                    // the closing steps at the end of the method are skipped.
                    Task<HttpResponseMessage> content = client.GetAsync(uri);
                    // The body is parsed without checking the HTTP status. When the result is
                    // null, txtTongSoDong keeps showing the previous total.
                    clsKhachHang.Root result = JsonConvert.DeserializeObject<clsKhachHang.Root>(content.Result.Content.ReadAsStringAsync().Result);
                    if (result != null)
                    {
                        // The count shown comes from result.total, not from the number of rows in
                        // result.data.
                        txtTongSoDong.Text = result.total.ToString();
                        foreach (var i in result.data)
                        {
                            // group_id is replaced by the group name only when it matches a child
                            // group id. Ids with no match keep their raw value.
                            foreach (var j in lstNhomKHConMacDinh)
                            {
                                if (i.group_id == j.gr_id)
                                {
                                    i.group_id = j.gr_name;
                                }
                            }
                            // A matching status id becomes its name, and the '0' placeholder
                            // becomes 'Chưa cập nhật'. That replacement happens inside the loop,
                            // so when lstTT is empty a '0' status stays '0'.
                            foreach (var j in lstTT)
                            {
                                if (i.status == j.stt_id)
                                {
                                    i.status = j.stt_name;
                                }
                                else if (i.status == "0")
                                {
                                    i.status = "Chưa cập nhật";
                                }
                            }
                            // Source ids are compared as strings against id.ToString(), and '0' is
                            // handled the same way as status, including the case of an empty
                            // lookup list.
                            foreach (var j in lstNguonKH)
                            {
                                if (j.id.ToString() == i.resoure)
                                {
                                    i.resoure = j.value;
                                }
                                else if (i.resoure == "0")
                                {
                                    i.resoure = "Chưa cập nhật";
                                }
                            }
                            // Each row gets its own new option lists, so no two rows share a list
                            // instance. Only statuses whose status field equals 1 are offered,
                            // while every child group and every source is added.
                            i.DanhSachNguonKH = new List<string>();
                            i.DanhSachNhomKH = new List<string>();
                            i.DanhSachTinhTrang = new List<string>();
                            foreach (var j in lstTT)
                            {
                                if (j.status == 1)
                                {
                                    i.DanhSachTinhTrang.Add(j.stt_name);
                                }
                            }
                            foreach (var j in lstNhomKHConMacDinh)
                            {
                                i.DanhSachNhomKH.Add(j.gr_name);
                            }
                            foreach (var j in lstNguonKH)
                            {
                                i.DanhSachNguonKH.Add(j.value);
                            }
                            // The three employee fields are checked independently against every
                            // employee, so one employee can fill more than one field. An id that
                            // matches no employee keeps its raw value.
                            foreach (var j in LstNV)
                            {
                                if (i.user_create_id == j.ep_id)
                                {
                                    i.user_create_id = j.ep_name;
                                }
                                if (i.user_handing_over_work == j.ep_id)
                                {
                                    i.user_handing_over_work = j.ep_name;
                                }
                                if (i.emp_id == j.ep_id)
                                {
                                    i.emp_id = j.ep_name;
                                }
                            }
                            // The fallback runs after the name lookup, so only a '0' or null id
                            // that no employee matched becomes 'Chưa cập nhật'.
                            if (i.user_create_id == "0" || i.user_create_id == null)
                            {
                                i.user_create_id = "Chưa cập nhật";
                            }
                            if (i.user_handing_over_work == "0" || i.user_handing_over_work == null)
                            {
                                i.user_handing_over_work = "Chưa cập nhật";
                            }
                            if (i.emp_id == "0" || i.emp_id == null)
                            {
                                i.emp_id = "Chưa cập nhật";
                            }
                            // The objects that came from result.data, changed in place, are added
                            // in the order the server sent them.
                            lst.Add(i);
                        }
                    }
                }
            }
            else if (cboPhanTrang.Text == "20 bản ghi trên trang")
            {
                // Same request and row mapping as the 10-row branch, with limit=20.
                using (HttpClient client = new HttpClient())
                {
                    // The page number is taken from clsBien.Trang, the same value the page buttons
                    // are built from below, so it has to hold a whole number as text.
                    string uri = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + clsBien.Trang + "&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + id_tinhtrang + "&source=" + valueSource + "&groupParent=" + gr_id + "&groupChild=" + grchi_id + "&empCharge=" + IdNguoiPhuTrach + "&creater=" + IdNguoiTao + "";
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    Task<HttpResponseMessage> content = client.GetAsync(uri);
                    clsKhachHang.Root result = JsonConvert.DeserializeObject<clsKhachHang.Root>(content.Result.Content.ReadAsStringAsync().Result);
                    if (result != null)
                    {
                        // The deserialized rows are changed in place before being added to lst; no
                        // copies are made.
                        txtTongSoDong.Text = result.total.ToString();
                        foreach (var i in result.data)
                        {
                            foreach (var j in lstNhomKHConMacDinh)
                            {
                                if (i.group_id == j.gr_id)
                                {
                                    i.group_id = j.gr_name;
                                }
                            }
                            foreach (var j in lstTT)
                            {
                                if (i.status == j.stt_id)
                                {
                                    i.status = j.stt_name;
                                }
                                else if (i.status == "0")
                                {
                                    i.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var j in lstNguonKH)
                            {
                                if (j.id.ToString() == i.resoure)
                                {
                                    i.resoure = j.value;
                                }
                                else if (i.resoure == "0")
                                {
                                    i.resoure = "Chưa cập nhật";
                                }
                            }
                            // These lists copy names from the lookup lists at this moment. A later
                            // change to lstTT, the child groups or the sources only shows up in
                            // rows loaded after that change.
                            i.DanhSachNguonKH = new List<string>();
                            i.DanhSachNhomKH = new List<string>();
                            i.DanhSachTinhTrang = new List<string>();
                            foreach (var j in lstTT)
                            {
                                if (j.status == 1)
                                {
                                    i.DanhSachTinhTrang.Add(j.stt_name);
                                }
                            }
                            foreach (var j in lstNhomKHConMacDinh)
                            {
                                i.DanhSachNhomKH.Add(j.gr_name);
                            }
                            foreach (var j in lstNguonKH)
                            {
                                i.DanhSachNguonKH.Add(j.value);
                            }
                            foreach (var j in LstNV)
                            {
                                if (i.user_create_id == j.ep_id)
                                {
                                    i.user_create_id = j.ep_name;
                                }
                                if (i.user_handing_over_work == j.ep_id)
                                {
                                    i.user_handing_over_work = j.ep_name;
                                }
                                if (i.emp_id == j.ep_id)
                                {
                                    i.emp_id = j.ep_name;
                                }
                            }
                            if (i.user_create_id == "0" || i.user_create_id == null)
                            {
                                i.user_create_id = "Chưa cập nhật";
                            }
                            if (i.user_handing_over_work == "0" || i.user_handing_over_work == null)
                            {
                                i.user_handing_over_work = "Chưa cập nhật";
                            }
                            if (i.emp_id == "0" || i.emp_id == null)
                            {
                                i.emp_id = "Chưa cập nhật";
                            }
                            lst.Add(i);
                        }
                    }
                }
            }
            else if (cboPhanTrang.Text == "30 bản ghi trên trang")
            {
                // Same request and row mapping as the 10-row branch, with limit=30.
                using (HttpClient client = new HttpClient())
                {
                    string uri = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + clsBien.Trang + "&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + id_tinhtrang + "&source=" + valueSource + "&groupParent=" + gr_id + "&groupChild=" + grchi_id + "&empCharge=" + IdNguoiPhuTrach + "&creater=" + IdNguoiTao + "";
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    Task<HttpResponseMessage> content = client.GetAsync(uri);
                    clsKhachHang.Root result = JsonConvert.DeserializeObject<clsKhachHang.Root>(content.Result.Content.ReadAsStringAsync().Result);
                    if (result != null)
                    {
                        // If result.data is empty, the total is still updated but no rows are
                        // added, and the grid shows nothing.
                        txtTongSoDong.Text = result.total.ToString();
                        foreach (var i in result.data)
                        {
                            foreach (var j in lstNhomKHConMacDinh)
                            {
                                if (i.group_id == j.gr_id)
                                {
                                    i.group_id = j.gr_name;
                                }
                            }
                            foreach (var j in lstTT)
                            {
                                if (i.status == j.stt_id)
                                {
                                    i.status = j.stt_name;
                                }
                                else if (i.status == "0")
                                {
                                    i.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var j in lstNguonKH)
                            {
                                if (j.id.ToString() == i.resoure)
                                {
                                    i.resoure = j.value;
                                }
                                else if (i.resoure == "0")
                                {
                                    i.resoure = "Chưa cập nhật";
                                }
                            }
                            i.DanhSachNguonKH = new List<string>();
                            i.DanhSachNhomKH = new List<string>();
                            i.DanhSachTinhTrang = new List<string>();

                            foreach (var j in lstTT)
                            {
                                if (j.status == 1)
                                {
                                    i.DanhSachTinhTrang.Add(j.stt_name);
                                }
                            }
                            foreach (var j in lstNhomKHConMacDinh)
                            {
                                i.DanhSachNhomKH.Add(j.gr_name);
                            }
                            foreach (var j in lstNguonKH)
                            {
                                i.DanhSachNguonKH.Add(j.value);
                            }
                            // Names overwrite the ids in place, so after this loop the row no
                            // longer holds the employee ids it arrived with.
                            foreach (var j in LstNV)
                            {
                                if (i.user_create_id == j.ep_id)
                                {
                                    i.user_create_id = j.ep_name;
                                }
                                if (i.user_handing_over_work == j.ep_id)
                                {
                                    i.user_handing_over_work = j.ep_name;
                                }
                                if (i.emp_id == j.ep_id)
                                {
                                    i.emp_id = j.ep_name;
                                }
                            }
                            if (i.user_create_id == "0" || i.user_create_id == null)
                            {
                                i.user_create_id = "Chưa cập nhật";
                            }
                            if (i.user_handing_over_work == "0" || i.user_handing_over_work == null)
                            {
                                i.user_handing_over_work = "Chưa cập nhật";
                            }
                            if (i.emp_id == "0" || i.emp_id == null)
                            {
                                i.emp_id = "Chưa cập nhật";
                            }
                            lst.Add(i);
                        }
                    }
                }
            }
            else if (cboPhanTrang.Text == "40 bản ghi trên trang")
            {
                // Same request and row mapping as the 10-row branch, with limit=40.
                using (HttpClient client = new HttpClient())
                {
                    string uri = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + clsBien.Trang + "&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + id_tinhtrang + "&source=" + valueSource + "&groupParent=" + gr_id + "&groupChild=" + grchi_id + "&empCharge=" + IdNguoiPhuTrach + "&creater=" + IdNguoiTao + "";
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    Task<HttpResponseMessage> content = client.GetAsync(uri);
                    clsKhachHang.Root result = JsonConvert.DeserializeObject<clsKhachHang.Root>(content.Result.Content.ReadAsStringAsync().Result);
                    if (result != null)
                    {
                        txtTongSoDong.Text = result.total.ToString();
                        foreach (var i in result.data)
                        {
                            foreach (var j in lstNhomKHConMacDinh)
                            {
                                if (i.group_id == j.gr_id)
                                {
                                    i.group_id = j.gr_name;
                                }
                            }
                            foreach (var j in lstTT)
                            {
                                if (i.status == j.stt_id)
                                {
                                    i.status = j.stt_name;
                                }
                                else if (i.status == "0")
                                {
                                    i.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var j in lstNguonKH)
                            {
                                // The match depends on how j.id prints as text: an id of 7 matches
                                // the string '7', but a string of '07' would not match.
                                if (j.id.ToString() == i.resoure)
                                {
                                    i.resoure = j.value;
                                }
                                else if (i.resoure == "0")
                                {
                                    i.resoure = "Chưa cập nhật";
                                }
                            }
                            i.DanhSachNguonKH = new List<string>();
                            i.DanhSachNhomKH = new List<string>();
                            i.DanhSachTinhTrang = new List<string>();
                            foreach (var j in lstTT)
                            {
                                if (j.status == 1)
                                {
                                    i.DanhSachTinhTrang.Add(j.stt_name);
                                }
                            }
                            foreach (var j in lstNhomKHConMacDinh)
                            {
                                i.DanhSachNhomKH.Add(j.gr_name);
                            }
                            foreach (var j in lstNguonKH)
                            {
                                i.DanhSachNguonKH.Add(j.value);
                            }
                            foreach (var j in LstNV)
                            {
                                if (i.user_create_id == j.ep_id)
                                {
                                    i.user_create_id = j.ep_name;
                                }
                                if (i.user_handing_over_work == j.ep_id)
                                {
                                    i.user_handing_over_work = j.ep_name;
                                }
                                if (i.emp_id == j.ep_id)
                                {
                                    i.emp_id = j.ep_name;
                                }
                            }
                            if (i.user_create_id == "0" || i.user_create_id == null)
                            {
                                i.user_create_id = "Chưa cập nhật";
                            }
                            if (i.user_handing_over_work == "0" || i.user_handing_over_work == null)
                            {
                                i.user_handing_over_work = "Chưa cập nhật";
                            }
                            if (i.emp_id == "0" || i.emp_id == null)
                            {
                                i.emp_id = "Chưa cập nhật";
                            }
                            lst.Add(i);
                        }
                    }
                }
            }
            else if (cboPhanTrang.Text == "50 bản ghi trên trang")
            {
                // Same request and row mapping as the 10-row branch, with limit=50, the largest
                // page size offered.
                using (HttpClient client = new HttpClient())
                {
                    string uri = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + clsBien.Trang + "&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + id_tinhtrang + "&source=" + valueSource + "&groupParent=" + gr_id + "&groupChild=" + grchi_id + "&empCharge=" + IdNguoiPhuTrach + "&creater=" + IdNguoiTao + "";
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    Task<HttpResponseMessage> content = client.GetAsync(uri);
                    clsKhachHang.Root result = JsonConvert.DeserializeObject<clsKhachHang.Root>(content.Result.Content.ReadAsStringAsync().Result);
                    if (result != null)
                    {
                        txtTongSoDong.Text = result.total.ToString();
                        foreach (var i in result.data)
                        {
                            foreach (var j in lstNhomKHConMacDinh)
                            {
                                if (i.group_id == j.gr_id)
                                {
                                    i.group_id = j.gr_name;
                                }
                            }
                            foreach (var j in lstTT)
                            {
                                if (i.status == j.stt_id)
                                {
                                    i.status = j.stt_name;
                                }
                                else if (i.status == "0")
                                {
                                    i.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var j in lstNguonKH)
                            {
                                if (j.id.ToString() == i.resoure)
                                {
                                    i.resoure = j.value;
                                }
                                else if (i.resoure == "0")
                                {
                                    i.resoure = "Chưa cập nhật";
                                }
                            }
                            i.DanhSachNguonKH = new List<string>();
                            i.DanhSachNhomKH = new List<string>();
                            i.DanhSachTinhTrang = new List<string>();
                            foreach (var j in lstTT)
                            {
                                if (j.status == 1)
                                {
                                    i.DanhSachTinhTrang.Add(j.stt_name);
                                }
                            }
                            foreach (var j in lstNhomKHConMacDinh)
                            {
                                i.DanhSachNhomKH.Add(j.gr_name);
                            }
                            foreach (var j in lstNguonKH)
                            {
                                i.DanhSachNguonKH.Add(j.value);
                            }
                            foreach (var j in LstNV)
                            {
                                if (i.user_create_id == j.ep_id)
                                {
                                    i.user_create_id = j.ep_name;
                                }
                                if (i.user_handing_over_work == j.ep_id)
                                {
                                    i.user_handing_over_work = j.ep_name;
                                }
                                if (i.emp_id == j.ep_id)
                                {
                                    i.emp_id = j.ep_name;
                                }
                            }
                            if (i.user_create_id == "0" || i.user_create_id == null)
                            {
                                i.user_create_id = "Chưa cập nhật";
                            }
                            if (i.user_handing_over_work == "0" || i.user_handing_over_work == null)
                            {
                                i.user_handing_over_work = "Chưa cập nhật";
                            }
                            if (i.emp_id == "0" || i.emp_id == null)
                            {
                                i.emp_id = "Chưa cập nhật";
                            }
                            lst.Add(i);
                        }
                    }
                }
            }
            // ToList gives the grid a new list object on every call. ItemsSource therefore changes
            // reference each time, and the grid rebinds even though lst is only ever appended to
            // here.
            dgv.ItemsSource = lst.ToList();
            // This runs after the request, so the pinned parent group only changes what the combo
            // shows next. The gr_id sent above came from clsBien.NhomKhCha.
            if (clsBien.GhimNhomKHCha == "")
            {
                cboNhomKhachHangCha.Text = "Tất cả";
            }
            else
            {
                cboNhomKhachHangCha.Text = clsBien.GhimNhomKHCha;
            }
            // The whole button update is skipped while the page count is empty. Trang and
            // TongSoTrang are compared as strings, so '07' and '7' count as different pages.
            // TongSoTrang is parsed only when it equals Trang, and Trang is parsed on every other
            // page, so non-numeric text in either throws a FormatException.
            if (clsBien.TongSoTrang != "")
            {
                // On the last page the three buttons show the last three pages with the third one
                // highlighted. For example, a total of 7 gives 5, 6 and 7. Next and last are
                // hidden, and first and back are shown. With fewer than three pages the branch
                // below keeps 1, 2 and 3.
                if (clsBien.Trang == clsBien.TongSoTrang && int.Parse(clsBien.TongSoTrang) >= 3)
                {
                    textPage3.Text = clsBien.TongSoTrang;
                    // Subtracting 1 and 2 keeps the labels at 1 or higher, because this branch
                    // needs at least three pages.
                    textPage2.Text = (int.Parse(clsBien.TongSoTrang) - 1).ToString();
                    textPage1.Text = (int.Parse(clsBien.TongSoTrang) - 2).ToString();
                    // BlueViolet marks the current page and White marks the others; the other
                    // branch uses the same colours.
                    btnPage3.Background = System.Windows.Media.Brushes.BlueViolet;
                    btnPage2.Background = System.Windows.Media.Brushes.White;
                    btnPage1.Background = System.Windows.Media.Brushes.White;
                    // The other branch never touches btnLen1 or btnCuoi, so after leaving the last
                    // page they stay hidden until something else changes them.
                    btnLen1.Visibility = Visibility.Hidden;
                    btnCuoi.Visibility = Visibility.Hidden;
                    btnDau.Visibility = Visibility.Visible;
                    btnLui1.Visibility = Visibility.Visible;
                }
                else
                {
                    // On any other page the current page sits in the middle button. For example,
                    // page 4 gives 3, 4 and 5. Page 1 keeps 1, 2 and 3 with the left button
                    // highlighted.
                    int giua = Math.Max(int.Parse(clsBien.Trang), 2);
                    textPage3.Text = (giua + 1).ToString();
                    textPage2.Text = giua.ToString();
                    textPage1.Text = (giua - 1).ToString();
                    btnPage3.Background = System.Windows.Media.Brushes.White;
                    // Page 1 highlights the left button and any other page highlights the middle
                    // one, because giua was raised to 2 only for page 1.
                    btnPage2.Background = clsBien.Trang == "1" ? System.Windows.Media.Brushes.White : System.Windows.Media.Brushes.BlueViolet;
                    btnPage1.Background = clsBien.Trang == "1" ? System.Windows.Media.Brushes.BlueViolet : System.Windows.Media.Brushes.White;
                    // First and back are only ever shown here, never hidden. On pages 1 and 2,
                    // where the left button reads 1, they keep whatever visibility they already
                    // had.
                    if (textPage1.Text != "1")
                    {
                        btnDau.Visibility = Visibility.Visible;
                        btnLui1.Visibility = Visibility.Visible;
                    }
                }
            }
            // These three steps run only after the grid and the buttons are set. An exception
            // anywhere above leaves the filter panel open, dispatcherTimer running and LoadKH
            // visible.
            pnlBoLoc.Visibility = Visibility.Hidden;
            dispatcherTimer.Stop();
            LoadKH.Visibility = Visibility.Hidden;
        }
    }
}
