/*
 * Reloads one page of the customer grid from the listCustomer web API, using the filters currently
 * set on the form. It first turns combo-box texts into ids by scanning the form's lookup lists for
 * sources, groups, statuses and employees. It then takes the page number from whichever of three
 * page buttons is painted BlueViolet, and the page size from cboPhanTrang's text. One blocking
 * HTTP GET fetches that page. Each returned row has its ids replaced by display names from the
 * same lookup lists, gets its own option lists, and is appended to the shared kh collection; the
 * grid is then rebound to a snapshot of kh and the filter panel is hidden.
 */
using AppCRM.Properties;
using Newtonsoft.Json;
using RestSharp;
using SocketIOClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AppCRM.Model.APIEntity;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using AppCRM.Views.KhachHang.NhomKhachHang;
using static AppCRM.Views.KhachHang.DanhSachKhachHang.clsKhachHang;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    /// <summary>
    /// Interaction logic for frmCustomer.xaml
    /// </summary>
    public partial class frmCustomer : Window
    {
        /// <summary>
        /// Reads every filter from the form's controls rather than from its parameter. The lookup
        /// lists lstNguonKH, lstNhomKH, lstNhomKHConMacDinh, lstTT and LstNV, and the token in dt,
        /// must already be filled before this runs. A filter text that matches no lookup entry
        /// silently becomes an empty id, and a row id with no lookup entry stays on screen as its
        /// raw code. It reads and writes WPF controls directly, so it has to run on the thread that
        /// owns the window.
        /// </summary>
        public void LoadLaiDuLieuKhachHang(DataLogin_Company data)
        {
            // TÌM ID NGUỒN KHÁCH HÀNG
            string resoure = "";
            // Scans every source without stopping at a match, so if two entries share the same
            // display text, the id of the last one wins. If none matches, for example when the
            // combo box is empty, resoure stays empty and the request sends source= with no value.
            foreach (var item in lstNguonKH)
            {
                // Compares the exact combo text, case and spacing included, against each entry's
                // value.
                if (cboNguonKhachHang.Text == item.value)
                {
                    // The id is turned into text with ToString so that it can be concatenated
                    // straight into the query string.
                    resoure = item.id.ToString();
                }
            }

            // TÌM ID NHÓM KHÁCH HÀNG
            string groupParent = "";
            // Stays empty when no child group is chosen or the text matches nothing, so
            // groupChild= is then sent blank.
            string groupChild = "";
            // Parent-group ids come only from lstNhomKH. As with sources, the last entry whose
            // gr_name equals the combo text supplies the id.
            foreach (var item in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == item.gr_name)
                {
                    groupParent = item.gr_id;
                }
            }
            // Child-group ids are looked up only in lstNhomKHConMacDinh, so a child group that is
            // not in this list cannot be used as a filter. The same list is used further down to
            // turn each row's group id back into a name.
            foreach (var item in lstNhomKHConMacDinh)
            {
                if (cboNhomKhachHangCon.Text == item.gr_name)
                {
                    groupChild = item.gr_id;
                }
            }

            // LẤY USER ID
            string empChargeSplit = cboNhanVienPhuTrach.Text;
            // Pulls out the id written inside parentheses in the employee combo text. Trace it for
            // a text such as "Sales (42)": splitting on ')' gives "Sales (42" and "", and only the
            // first piece is kept. Splitting that piece on '(' gives "Sales " and "42", and the
            // last piece, "42", becomes empCharge. Only the first ')' matters, so a label such as
            // "Team (B) (42)" yields "B". A text with no parentheses passes through whole.
            string[] empChargeList = empChargeSplit.Split(Convert.ToChar(")"));
            // Split always returns at least one element, even for an empty string, so index 0
            // always exists and an empty combo box yields an empty id.
            string empChargeSplitFirst = empChargeList[0];
            string[] empChargeSecond = empChargeSplitFirst.Split(Convert.ToChar("("));
            // Taking the last element, instead of a fixed index 1, means a text without '(' yields
            // the whole first piece rather than throwing an index error.
            string empCharge = empChargeSecond[empChargeSecond.Length - 1];

            // The all-employees entry carries no parenthesised id, so its full text survives both
            // splits. Clearing it makes the request send empCharge= with no value instead of the
            // label itself.
            if (empCharge == "Tất cả")
            {
                empCharge = "";
            }

            // The creator id goes through the same two-step split. For a text such as "Admin (7)",
            // the ')' split keeps "Admin (7", the '(' split leaves "7" as the last piece, and that
            // value is sent as the creater parameter.
            string creatorSplit = cboNhanVienTaoKhachHang.Text;
            string[] creatorList = creatorSplit.Split(Convert.ToChar(")"));
            string creatorSplitFirst = creatorList[0];
            string[] creatorSecond = creatorSplitFirst.Split(Convert.ToChar("("));
            string creator = creatorSecond[creatorSecond.Length - 1];

            // As with empCharge, the label for all creators has no id in parentheses, and it is
            // turned into an empty creater filter rather than being sent as text.
            if (creator == "Tất cả")
            {
                creator = "";
            }

            // TÌM ID TÌNH TRẠNG
            List<string> lstIDTT = new List<string>();

            // Collects the status ids for every status name ticked in the shared
            // clsBien.listTinhTrang. The outer loop runs over lstTT, so ids come out in lstTT
            // order, not in the order the names were ticked. A name ticked twice, or two lstTT
            // entries with the same name, adds an id more than once.
            foreach (var item in lstTT)
            {
                foreach (string s in clsBien.listTinhTrang)
                {
                    // Uses an exact string match between a ticked name and stt_name. A ticked name
                    // with no matching entry is dropped without notice.
                    if (s == item.stt_name)
                    {
                        lstIDTT.Add(item.stt_id);
                    }
                }
            }

            // status stays empty when nothing was ticked, so the query carries status= with no
            // value, which the request treats the same way as the other unset filters.
            string status = "";
            // This guard is needed: on an empty string, Remove(Length - 1) would be called with -1
            // and throw ArgumentOutOfRangeException.
            if (lstIDTT.Count > 0)
            {
                foreach (string s in lstIDTT)
                {
                    // Appends each id followed by a comma. With ids "3" and "8", this produces
                    // "3,8,".
                    status = status + s + ",";
                }
                // Drops the single trailing comma, turning "3,8," into "3,8", the comma-separated
                // form placed in the status query parameter.
                status = status.Remove(status.Length - 1);
            }

            // The active page button is recognised by comparing its Background with the shared
            // Brushes.BlueViolet object. Brush does not overload ==, so this is a reference
            // comparison, and the highlight must be set with that same static brush; a new
            // SolidColorBrush of the same colour would not match. The buttons are tested in the
            // order 1, 2, 3, and only the first match runs. If none is highlighted, the method
            // returns without touching kh or the grid.
            if (btnPage1.Background == Brushes.BlueViolet)
            {
                // The page size is chosen by the exact item text of cboPhanTrang. The five
                // branches differ only in the limit they send, 10, 20, 30, 40 or 50. A text that
                // matches none of them skips the request and leaves kh untouched, yet the grid is
                // still rebound and the filter panel hidden after the branches.
                if (cboPhanTrang.Text == "10 bản ghi trên trang")
                {
                    // kh is form-level state shared with the grid binding. It is cleared before
                    // the request is made, so if the call below throws, kh stays empty, while the
                    // grid keeps the separate list it was last given.
                    kh.Clear();
                    // A new HttpClient is created for this one request and disposed when the using
                    // block ends, so the header added below applies to this call only.
                    using (var httpClient = new HttpClient())
                    {
                        // Only the search text goes through Uri.EscapeDataString. The page number,
                        // hour and minute boxes, DatePicker texts, status list, ids and creator id
                        // are concatenated exactly as they are displayed, so the dates follow
                        // whatever format the DatePicker shows. With textPage1 showing "1" and no
                        // filters set, the query runs search=&page=1&limit=10&startHour=…, and
                        // every unset filter is still present but blank. The final + "" adds
                        // nothing.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage1.Text + "&limit=10" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        // The token from dt is sent verbatim as the Authorization value. No scheme
                        // prefix is added in this method, so whatever form the server expects must
                        // already be in the token.
                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        // An error status code (4xx or 5xx) throws from EnsureSuccessStatusCode
                        // before the body is read. .Result blocks the calling thread until the
                        // reply and body arrive. A network failure or timeout surfaces here as an
                        // AggregateException, which nothing in this method catches.
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        // Newtonsoft returns null for a body that is empty or the JSON literal
                        // null, and the check below skips such a reply. A body of the wrong shape
                        // throws instead, and fields absent from the JSON are left at their
                        // default values.
                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            // Writes the response's total into the row-count box before any row is
                            // processed, so the count is updated even when this page has no rows.
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            // Each row is enriched in place: its id fields are overwritten with
                            // display names. After this loop, the objects in kh no longer hold the
                            // original ids for group, status, source or the three employee fields.
                            foreach (var item in data_listKhachHang.data)
                            {
                                // Replaces the row's group id with the matching name from the
                                // child-group list. The loop does not stop at a match, and later
                                // entries are compared against the name that was just written. The
                                // result is therefore right only while no group's gr_id equals
                                // another group's gr_name. A group id absent from the list stays
                                // as the raw id.
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                // Turns the row's status id into its name. The "0" case fires only
                                // while the loop is on an entry with a different id, so a row with
                                // status "0" is relabelled at the first such entry. If lstTT is
                                // empty, the row keeps "0". Any other id not found in lstTT is
                                // shown unchanged.
                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                // Matches each source's id, in string form, against the row's
                                // resoure text. For example, a row with resoure "4" and an entry
                                // with id 4 takes that entry's value. A row with resoure "0" is
                                // relabelled at the first entry that does not match, and after
                                // that it equals neither "0" nor any id.
                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                // Creates fresh lists for every row, so each row carries its own
                                // option lists instead of sharing one instance. The three loops
                                // below fill them from the lookup lists as they are at this
                                // moment.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                // Inside this loop only, the loop variable kh hides the form's kh
                                // collection: here kh is a status entry, and the kh.Add further
                                // down again means the collection. The same shadowing appears in
                                // every one of the fifteen request blocks, so renaming either name
                                // has to account for all of them.
                                foreach (var kh in lstTT)
                                {
                                    // Only statuses whose status flag equals 1 are offered on each
                                    // row, whereas the name mapping above uses every entry in
                                    // lstTT. A row can therefore display a status name that is not
                                    // in its own option list.
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                // Every child group is offered, in list order, with no flag
                                // filter.
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                // Every source value is offered, in lstNguonKH order, including
                                // any whose display text is duplicated.
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    // The three employee fields are checked independently against
                                    // each employee, so a single LstNV entry can fill more than
                                    // one of them. As with groups, the loop keeps comparing each
                                    // replaced name with later ids, so a field comes out right
                                    // only while no ep_id equals some ep_name.
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                // After the lookup, a field that is still "0" or null gets the
                                // "Chưa cập nhật" label. A non-zero id with no matching employee
                                // stays visible as the raw id.
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }
                                // Rows are appended to the shared kh collection one at a time, in
                                // the order the server returned them.
                                kh.Add(item);
                            }
                            // This binding to kh itself is replaced by the kh.ToList() assignment
                            // after the page-size branches, so the grid ends up holding a separate
                            // list rather than kh.
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "20 bản ghi trên trang")
                {
                    // In the twenty-row branch, kh is emptied only once this page-size text has
                    // been recognised. That keeps the earlier rows in kh for the case where no
                    // branch matches.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // Apart from limit=20, this query is identical to the ten-row one: with
                        // textPage1 showing "1", the server receives page=1&limit=20 plus the same
                        // filters. All fifteen query strings in this method are built separately,
                        // so a filter parameter added to only one of them would apply only for
                        // that page button and page size.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage1.Text + "&limit=20" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        // The header, the request, the status check and the body read repeat the
                        // ten-row code line for line. A change to headers, timeouts or error
                        // handling has to be made in every branch to behave the same for all page
                        // sizes.
                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            // For this page size, too, the count box shows the response's total,
                            // not the number of rows placed in kh.
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    // Example: with a child group whose gr_id is "12" and gr_name
                                    // is "Group A", a row whose group_id is "12" is displayed as
                                    // "Group A".
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    // Example: a row with status "5", together with an lstTT entry
                                    // whose stt_id is "5", takes that entry's stt_name. A row with
                                    // status "9" and no entry "9" keeps "9".
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    // Example: a row whose resoure is "2" matches an entry whose
                                    // id converts to "2", and shows that entry's value. An empty
                                    // resoure matches nothing and stays empty.
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                foreach (var kh in lstTT)
                                {
                                    // Example: with lstTT entries A (status 1), B (status 0) and C
                                    // (status 1), each row's status option list is [A, C].
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    // Example: a row whose user_create_id and emp_id are both "15"
                                    // gets the same employee's name in both fields from one LstNV
                                    // entry with ep_id "15".
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                // A field that arrived as null from the JSON is labelled the same
                                // way as an explicit "0", so the grid never shows a blank for
                                // these three columns.
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                kh.Add(item);
                            }
                            // As in the ten-row branch, this direct binding is superseded by the
                            // snapshot assigned after the branch.
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "30 bản ghi trên trang")
                {
                    // The thirty-row branch follows the same sequence: clear kh, fetch, enrich,
                    // append.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // Sends limit=30 with the number shown in textPage1. For example,
                        // textPage1 showing "3" gives page=3&limit=30. The page value is passed
                        // through as text, without being checked to be numeric.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage1.Text + "&limit=30" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        // If the server returns an empty body for this page, no row is processed
                        // and txtTongSoDong keeps its previous value, because the total is written
                        // only inside the null check.
                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    // The group lookup uses only the child-group list even though
                                    // a parent-group filter may be active, so a group id that
                                    // appears only among parent groups is shown raw.
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    // Statuses are compared as strings, so "05" and "5" do not
                                    // match.
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                // Each row is given the whole active status list; with forty or
                                // fifty rows, the same names are held once in every row's list.
                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    // Because user_create_id is overwritten with a name during the
                                    // loop, a later LstNV entry whose ep_id equals that name would
                                    // overwrite it again.
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                // The placeholder is assigned only after all LstNV entries have
                                // been tried, so an id present in LstNV is never replaced by it.
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                // kh keeps growing across the page only because it was cleared
                                // once at the start of this branch; without that Clear, each
                                // reload would append to the previous page.
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "40 bản ghi trên trang")
                {
                    // Forty-row branch: the same steps, with limit=40 and the page number from
                    // textPage1.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // With textPage1 showing "2", the server receives page=2&limit=40. The
                        // start and end times are built as hour text + ':' + minute text, so empty
                        // boxes send a bare ':'.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage1.Text + "&limit=40" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        // The header is added to this request's own client, so the token is read
                        // fresh from dt on every reload.
                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    // A row whose group_id is "0" or empty stays that way, because
                                    // the group mapping has no placeholder rule, unlike status and
                                    // source.
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    // id.ToString() is evaluated once per entry for every row, so
                                    // this lookup costs one string conversion per source for each
                                    // row of the page.
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                // Appending happens only after all names and option lists are set,
                                // so a row enters kh fully prepared.
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "50 bản ghi trên trang")
                {
                    // Fifty-row branch, the largest page size offered; everything else matches the
                    // smaller sizes.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // Sends limit=50. For example, textPage1 showing "1" yields
                        // page=1&limit=50, with the same filters as in every other branch.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage1.Text + "&limit=50" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        // The null check covers only the whole response object; the data list
                        // inside it is used directly.
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                // The three option lists are rebuilt on every reload, so changes
                                // made to lstTT, lstNhomKHConMacDinh or lstNguonKH since the last
                                // load show up here.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                kh.Add(item);
                            }
                            // Like the other page-size branches, this binds kh directly, and the
                            // snapshot after the branch replaces it.
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                
                // ToList builds a new List object each time, so ItemsSource receives a different
                // reference and the grid rebinds, even though kh is the same collection that was
                // cleared and refilled. Later changes to kh are not seen by the grid until this
                // assignment runs again.
                dgv.ItemsSource = kh.ToList();
                // The filter panel is hidden after every reload from the first page button,
                // including when the page-size text matched no branch and nothing was fetched.
                pnlBoLoc.Visibility = Visibility.Hidden;
            }
            else if (btnPage2.Background == Brushes.BlueViolet)
            {
                // The second page button reaches this block only when the first button is not
                // BlueViolet. The five page sizes are handled exactly as above, and only the page
                // text box differs.
                if (cboPhanTrang.Text == "10 bản ghi trên trang")
                {
                    // Emptied here for the second page button, so a failed request leaves kh empty
                    // for this page as well.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // The page number now comes from textPage2. With textPage2 showing "2" and
                        // ten rows per page, the query carries page=2&limit=10. The filter values
                        // computed at the top of the method are shared by every branch.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage2.Text + "&limit=10" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        // The same token and header rule as for the first page button applies to
                        // these requests.
                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            // Rows for the second page button pass through the same enrichment
                            // steps, in the same order: group, status, source, option lists,
                            // employees, placeholders.
                            foreach (var item in data_listKhachHang.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                // The status rule is the same here: "0" becomes "Chưa cập nhật"
                                // only if lstTT has an entry with a different id.
                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                // In this block, kh again names a status entry only inside this
                                // loop.
                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    // The three employee comparisons sit in one loop, so a single
                                    // pass over LstNV fills all three names.
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }
                                // Appends the prepared row to kh for the second page button, in
                                // server order.
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "20 bản ghi trên trang")
                {
                    // Twenty rows with the page number from textPage2.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // For example, textPage2 showing "4" gives page=4&limit=20.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage2.Text + "&limit=20" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        // The status check happens before the body is read, so an error reply
                        // leaves kh empty and the grid unchanged.
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    // A status id shared by two lstTT entries is mapped by the
                                    // first one, because after that replacement the row holds a
                                    // name, not the id.
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                // Statuses with a flag other than 1, such as 0 or 2, are left out
                                // of each row's option list.
                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "30 bản ghi trên trang")
                {
                    // Thirty rows with the page number from textPage2.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // For example, textPage2 showing "2" gives page=2&limit=30.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage2.Text + "&limit=30" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    // A source entry whose id converts to "0" would be matched
                                    // before the placeholder rule applies, so its value would be
                                    // shown instead of "Chưa cập nhật".
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "40 bản ghi trên trang")
                {
                    // Forty rows with the page number from textPage2.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // For example, textPage2 showing "3" gives page=3&limit=40.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage2.Text + "&limit=40" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "50 bản ghi trên trang")
                {
                    // Fifty rows with the page number from textPage2.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // For example, textPage2 showing "2" gives page=2&limit=50.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage2.Text + "&limit=50" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }

                // After the second page button's request, the grid again receives a fresh list
                // built from kh.
                dgv.ItemsSource = kh.ToList();
                // The panel is hidden for the second page button in every case, just as for the
                // first.
                pnlBoLoc.Visibility = Visibility.Hidden;
            }
            else if (btnPage3.Background == Brushes.BlueViolet)
            {
                // Third page button, reached only when neither of the first two is BlueViolet. If
                // none of the three matches, nothing in the method runs beyond the filter lookups
                // at the top.
                if (cboPhanTrang.Text == "10 bản ghi trên trang")
                {
                    // Cleared here for the third page button's ten-row request.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // The page number now comes from textPage3. With textPage3 showing "3",
                        // the query carries page=3&limit=10.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage3.Text + "&limit=10" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            // The third page button's rows go through the same in-place renaming,
                            // so their id fields hold display names once they reach kh.
                            foreach (var item in data_listKhachHang.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }

                                    // The employee-in-charge field is mapped in the same pass as
                                    // the creator and the handover field.
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "20 bản ghi trên trang")
                {
                    // Twenty rows with the page number from textPage3.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // For example, textPage3 showing "5" gives page=5&limit=20.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage3.Text + "&limit=20" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "30 bản ghi trên trang")
                {
                    // Thirty rows with the page number from textPage3.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // For example, textPage3 showing "6" gives page=6&limit=30.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage3.Text + "&limit=30" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "40 bản ghi trên trang")
                {
                    // Forty rows with the page number from textPage3.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // For example, textPage3 showing "3" gives page=3&limit=40.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage3.Text + "&limit=40" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "50 bản ghi trên trang")
                {
                    // Fifty rows with the page number from textPage3, the last of the fifteen
                    // page-button and page-size combinations.
                    kh.Clear();
                    using (var httpClient = new HttpClient())
                    {
                        // For example, textPage3 showing "3" gives page=3&limit=50.
                        var url = Properties.Resources.URL + "listCustomer?search=" +
                                    Uri.EscapeDataString(tbSearch.Text) + "&page=" +
                                    textPage3.Text + "&limit=50" + "&startHour=" +
                                     textGio1.Text + ":" +
                                    textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text +
                                    "&status=" + status + "&source=" +
                        resoure + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + empCharge + "&creater=" + creator
                                    + "";

                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

                        var data_listKhachHang = JsonConvert.DeserializeObject<Root>(content);
                        if (data_listKhachHang != null)
                        {
                            txtTongSoDong.Text = data_listKhachHang.total.ToString();
                            foreach (var item in data_listKhachHang.data)
                            {
                                //Tìm gr_name trong nhóm khách hàng phù hợp (tên nhóm của khách hàng tương ứng)
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                //Gắn tình trạng cho khách hàng thích hợp
                                foreach (var item1 in lstTT)
                                {
                                    if (item.status == item1.stt_id)
                                    {
                                        item.status = item1.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                //Gắn nguồn
                                foreach (var item1 in lstNguonKH)
                                {
                                    if (item1.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item1.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();

                                foreach (var kh in lstTT)
                                {
                                    if (kh.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(kh.stt_name);
                                    }
                                }
                                foreach (var item7 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item7.gr_name);
                                }
                                foreach (var item8 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item8.value);
                                }

                                //Tên những người trong chức năng TẠO, BÀN GIAO, PHỤ TRÁCH
                                foreach (var item10 in LstNV)
                                {
                                    if (item.user_create_id == item10.ep_id)
                                    {
                                        item.user_create_id = item10.ep_name;
                                    }
                                    if (item.user_handing_over_work == item10.ep_id)
                                    {
                                        item.user_handing_over_work = item10.ep_name;
                                    }
                                    if (item.emp_id == item10.ep_id)
                                    {
                                        item.emp_id = item10.ep_name;
                                    }
                                }
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    item.user_create_id = "Chưa cập nhật";
                                }
                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                // The final rebind for the third page button gives the grid a new list built from
                // kh.
                dgv.ItemsSource = kh.ToList();
                // Hides the filter panel after the third page button's reload, as the other two
                // branches do.
                pnlBoLoc.Visibility = Visibility.Hidden;
            }
        }
    }
}
