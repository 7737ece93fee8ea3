/*
 * Loads one page of customers into the grid when the second or third pager button is clicked. Both
 * handlers rebuild the same filters from the form's controls: page size, hour and date range,
 * source, parent and child group, picked statuses, responsible staff and creating staff. They then
 * request one page from the listCustomer service with a blocking GET and turn the ids in each
 * returned record into display names. That lookup uses lstNguonKH, lstNhomKH, lstNhomKHConMacDinh,
 * lstTT and LstNV, which must already be filled. The rows go into lstKH2 and are bound to dgv, and
 * the response total lands in txtTongSoDong, which the page-3 handler later reads to count pages.
 */
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static AppCRM.Views.KhachHang.DanhSachKhachHang.clsKhachHang;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien
{
    public partial class frmCustomerNhanVien : Page
    {
        /// <summary>
        /// Fetches the page shown on the middle pager button, highlights that button and shows all
        /// four navigation buttons. The filter values are read from the controls on every click, so
        /// a changed combo or search box takes effect on the next page request without a separate
        /// search.
        /// </summary>
        private void btnPage2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The page size is the part of BanGhiTrenTrang before the first 'b'. For "10bx" the limit is
            // "10". If it has no 'b', the whole string is used.
            string[] soBanGhi = BanGhiTrenTrang.Split(Convert.ToChar("b"));
            string limit = soBanGhi[0];
            string[] tungay = dtpTuNgay.Text.Split(Convert.ToChar("/"));
            string[] denngay = dtpDenNgay.Text.Split(Convert.ToChar("/"));

            // The source filter becomes the id of the lstNguonKH entry whose value equals the
            // combo text. With no match it stays empty. If several entries share that text, the
            // last one in the list wins.
            string nguonkhachhang = "";
            foreach (var v in lstNguonKH)
            {
                if (cboNguonKhachHang.Text == v.value)
                {
                    nguonkhachhang = v.id.ToString();
                }
            }
            // The parent group is looked up in lstNhomKH and the child group in
            // lstNhomKHConMacDinh, each by exact name. As with the source, the last match wins and
            // no match leaves that filter empty.
            string NhomKhachHangCha = "";
            string NhomKhachHangCon = "";
            foreach (var v in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == v.gr_name)
                {
                    NhomKhachHangCha = v.gr_id;
                }
            }
            foreach (var v in lstNhomKHConMacDinh)
            {
                if (cboNhomKhachHangCon.Text == v.gr_name)
                {
                    NhomKhachHangCon = v.gr_id;
                }
            }
            // The staff combo text is cut down to the part inside the first parentheses: "Name
            // (123)" gives "123". The "Tất cả" entry maps to an empty value, and the service
            // receives that as no staff filter.
            string[] nvphutrach = cboNhanVienPhuTrach.Text.Split(Convert.ToChar(")"));
            // For "Name (123)", splitting on ')' gives "Name (123" and "", and splitting the first
            // part on '(' gives "Name " and "123", so the last piece is "123". Text with no
            // parentheses passes through whole, which is how "Tất cả" reaches the check below.
            string nv_phutrach = nvphutrach[0];
            string[] nvphutrach1 = nv_phutrach.Split(Convert.ToChar("("));
            string nv_phutrach2 = nvphutrach1[nvphutrach1.Length - 1];
            if (nv_phutrach2 == "Tất cả")
            {
                nv_phutrach2 = "";
            }
            // The creating-staff combo is cut down the same way as the responsible-staff combo,
            // with its own "Tất cả" entry mapped to an empty value.
            string[] nvtaokh1 = cboNhanVienTaoKhachHang.Text.Split(Convert.ToChar(")"));
            string nv_taokh = nvtaokh1[0];
            string[] nvtaokh2 = nv_taokh.Split(Convert.ToChar("("));
            string nv_taokh3 = nvtaokh2[nvtaokh2.Length - 1];
            if (nv_taokh3 == "Tất cả")
            {
                nv_taokh3 = "";
            }

            // The status names picked in clsBien.listTinhTrang are mapped back to ids through
            // lstTT. A name with no match is dropped. Duplicate names in lstTT add every id that
            // matches.
            List<string> ListTinhTrang = new List<string>();
            // The outer loop runs over lstTT, so ids come out in lstTT order and not in the order
            // the names were picked. With lstTT holding ids 1 and 4 and the picks made in reverse,
            // status is still "1,4". An empty pick list leaves status as an empty string.
            foreach (var v in lstTT)
            {
                foreach (var v1 in clsBien.listTinhTrang)
                {
                    if (v1 == v.stt_name)
                    {
                        ListTinhTrang.Add(v.stt_id);
                    }
                }
            }
            string status = "";
            if (ListTinhTrang.Count > 0)
            {
                foreach (var v in ListTinhTrang)
                {
                    status = status + v + ",";
                }
                // Drops the trailing comma so ids "1","4" become "1,4". The Count check keeps
                // Remove from running on an empty string, which would throw.
                status = status.Remove(status.Length - 1);
            }
            // lstKH2 is replaced before the request, so dgv keeps its old list object until the
            // new one is bound after a successful fetch.
            lstKH2 = new List<clsKhachHang.KhachHang>();
            // All four navigation buttons are shown here and again in the else branch, so both
            // paths leave First, Previous, Next and Last visible.
            btnDau.Visibility = Visibility.Visible;
            btnLui1.Visibility = Visibility.Visible;
            btnCuoi.Visibility = Visibility.Visible;
            btnLen1.Visibility = Visibility.Visible;
            // When the button does not read "2", the window has slid forward and the request uses
            // the label's own page number. Otherwise page 2 is asked for directly.
            if (textPage2.Text != "2")
            {
                // Only the middle button is highlighted, whatever page number its label carries.
                btnPage1.Background = System.Windows.Media.Brushes.White;
                btnPage2.Background = System.Windows.Media.Brushes.BlueViolet;
                btnPage3.Background = System.Windows.Media.Brushes.White;
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        // The search text is URL-escaped; the other filter values are appended
                        // as they are.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=" + limit + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + status + "&source=" + nguonkhachhang + "&groupParent=" + NhomKhachHangCha + "&groupChild=" + NhomKhachHangCon + "&empCharge=" + nv_phutrach2 + "&creater=" + nv_taokh3;
                        // The token from dt goes in as the whole Authorization header value, with
                        // no scheme added here. Each click builds a new client, so the header is
                        // added only once per request.
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        // .Result blocks the UI thread until the response arrives. Any failure,
                        // including bad JSON, ends in the catch below, which shows it, so the grid
                        // and total stay as they were.
                        var response = client.GetAsync(url);
                        // The body is read as a string and deserialised into clsKhachHang.Root,
                        // whose total and data fields drive everything below.
                        var data = Newtonsoft.Json.JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        if (data != null)
                        {
                            // The total from the response overwrites the shared count. The page-3
                            // handler divides this count into pages, so it reflects the most
                            // recent fetch.
                            txtTongSoDong.Text = data.total.ToString();  
                            // Each record is changed in place, with ids swapped for display names,
                            // before it is added to lstKH2. If data.data is null, this loop throws
                            // into the catch after txtTongSoDong has already been updated.
                            foreach (var v in data.data)
                            {

                                // group_id is compared only with the child groups in
                                // lstNhomKHConMacDinh. A record whose group id matches nothing
                                // there keeps its raw id.
                                foreach (var v1 in lstNhomKHConMacDinh)
                                {
                                    if (v.group_id == v1.gr_id)
                                    {
                                        v.group_id = v1.gr_name;
                                    }
                                }
                                // The "0" check runs for every status entry that does not match,
                                // so an unset status reads "Chưa cập nhật". After a match replaces
                                // the code with a name, later entries compare against that name
                                // instead of the code.
                                foreach (var v1 in lstTT)
                                {
                                    if (v.status == v1.stt_id)
                                    {
                                        v.status = v1.stt_name;
                                    }
                                    else
                                    {
                                        if (v.status == "0")
                                        {
                                            v.status = "Chưa cập nhật";
                                        }
                                    }
                                }
                                // The same pattern as status applies here. A source code of "0"
                                // becomes "Chưa cập nhật", and any other code with no match stays
                                // as the raw code.
                                foreach (var v1 in lstNguonKH)
                                {
                                    // Source ids are numbers in lstNguonKH and are compared
                                    // through their string form. A record source of "3" matches id
                                    // 3, but "03" does not.
                                    if (v1.id.ToString() == v.resoure)
                                    {
                                        v.resoure = v1.value;
                                    }
                                    else
                                    {
                                        if (v.resoure == "0")
                                        {
                                            v.resoure = "Chưa cập nhật";
                                        }
                                    }
                                }

                                // Each record gets its own option lists for the grid's dropdowns.
                                // Only statuses with status == 1 are offered, while every group
                                // and source is offered.
                                v.DanhSachNguonKH = new List<string>();
                                v.DanhSachNhomKH = new List<string>();
                                v.DanhSachTinhTrang = new List<string>();
                                // These option lists come from the lookup lists and not from the
                                // record, so every row on the page gets the same choices.
                                foreach (var v1 in lstTT)
                                {
                                    if (v1.status == 1)
                                    {
                                        v.DanhSachTinhTrang.Add(v1.stt_name);
                                    }
                                }
                                foreach (var v1 in lstNhomKHConMacDinh)
                                {
                                    v.DanhSachNhomKH.Add(v1.gr_name);
                                }
                                foreach (var v1 in lstNguonKH)
                                {
                                    v.DanhSachNguonKH.Add(v1.value);
                                }
                                // A single pass maps all three staff fields. The "0" and null
                                // checks afterwards handle ids that the service left unset. Ids
                                // that match nothing stay as raw codes.
                                foreach (var v1 in LstNV)
                                {
                                    // The three checks are independent, so one staff entry can
                                    // fill more than one field when the same employee created,
                                    // handed over and is in charge of the record.
                                    if (v.user_create_id == v1.ep_id)
                                    {
                                        v.user_create_id = v1.ep_name;
                                    }
                                    if (v.user_handing_over_work == v1.ep_id)
                                    {
                                        v.user_handing_over_work = v1.ep_name;
                                    }
                                    if (v.emp_id == v1.ep_id)
                                    {
                                        v.emp_id = v1.ep_name;
                                    }
                                }
                                if (v.user_create_id == "0" || v.user_create_id == null)
                                {
                                    v.user_create_id = "Chưa cập nhật";
                                }
                                if (v.user_handing_over_work == "0" || v.user_handing_over_work == null)
                                {
                                    v.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (v.emp_id == "0" || v.emp_id == null)
                                {
                                    v.emp_id = "Chưa cập nhật";
                                }
                                lstKH2.Add(v);
                            }
                            // The list is rebuilt for every fetch, and the grid is bound only when
                            // data is non-null. A null response leaves the old rows showing.
                            dgv.ItemsSource = lstKH2;
                            // Records the current page for other views, only once it is shown.
                            clsBien.Trang = textPage2.Text;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error message is the only feedback. lstKH2 is already empty at this
                    // point, while dgv still shows the previous rows and clsBien.Trang keeps its
                    // earlier value.
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // The label still reads "2", so the pager is in its first window and page 2 is
                // requested as a literal. The highlight and visibility settings here match those
                // made before the branch.
                btnPage1.Background = System.Windows.Media.Brushes.White;
                btnPage2.Background = System.Windows.Media.Brushes.BlueViolet;
                btnPage3.Background = System.Windows.Media.Brushes.White;
                btnLui1.Visibility = Visibility.Visible;
                btnDau.Visibility = Visibility.Visible;
                btnLen1.Visibility = Visibility.Visible;
                btnCuoi.Visibility = Visibility.Visible;
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        // This is the same query as in the other branch, with the page fixed at 2
                        // in place of the label text.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=2&limit=" + limit + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + status + "&source=" + nguonkhachhang + "&groupParent=" + NhomKhachHangCha + "&groupChild=" + NhomKhachHangCon + "&empCharge=" + nv_phutrach2 + "&creater=" + nv_taokh3;
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = client.GetAsync(url);
                        // This is the same blocking fetch and deserialisation as the other branch.
                        // A failure goes to the catch at the end of this branch.
                        var data = Newtonsoft.Json.JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        if (data != null)
                        {
                            // The total overwrites the shared row count, just as in the other
                            // branch.
                            txtTongSoDong.Text = data.total.ToString();
                            foreach (var v in data.data)
                            {

                                // The group, status and source mapping that follows matches the
                                // first branch step for step, including the "0" handling, so a
                                // change to one must be made in both.
                                foreach (var v1 in lstNhomKHConMacDinh)
                                {
                                    if (v.group_id == v1.gr_id)
                                    {
                                        v.group_id = v1.gr_name;
                                    }
                                }
                                foreach (var v1 in lstTT)
                                {
                                    if (v.status == v1.stt_id)
                                    {
                                        v.status = v1.stt_name;
                                    }
                                    else
                                    {
                                        if (v.status == "0")
                                        {
                                            v.status = "Chưa cập nhật";
                                        }
                                    }
                                }
                                foreach (var v1 in lstNguonKH)
                                {
                                    if (v1.id.ToString() == v.resoure)
                                    {
                                        v.resoure = v1.value;
                                    }
                                    else
                                    {
                                        if (v.resoure == "0")
                                        {
                                            v.resoure = "Chưa cập nhật";
                                        }
                                    }
                                }

                                // Fresh option lists are built for every record, just as in the
                                // first branch.
                                v.DanhSachNguonKH = new List<string>();
                                v.DanhSachNhomKH = new List<string>();
                                v.DanhSachTinhTrang = new List<string>();
                                foreach (var v1 in lstTT)
                                {
                                    if (v1.status == 1)
                                    {
                                        v.DanhSachTinhTrang.Add(v1.stt_name);
                                    }
                                }
                                foreach (var v1 in lstNhomKHConMacDinh)
                                {
                                    v.DanhSachNhomKH.Add(v1.gr_name);
                                }
                                foreach (var v1 in lstNguonKH)
                                {
                                    v.DanhSachNguonKH.Add(v1.value);
                                }
                                // Staff ids are mapped to names and unset ids marked, in the same
                                // order as in the first branch.
                                foreach (var v1 in LstNV)
                                {
                                    if (v.user_create_id == v1.ep_id)
                                    {
                                        v.user_create_id = v1.ep_name;
                                    }
                                    if (v.user_handing_over_work == v1.ep_id)
                                    {
                                        v.user_handing_over_work = v1.ep_name;
                                    }
                                    if (v.emp_id == v1.ep_id)
                                    {
                                        v.emp_id = v1.ep_name;
                                    }
                                }
                                if (v.user_create_id == "0" || v.user_create_id == null)
                                {
                                    v.user_create_id = "Chưa cập nhật";
                                }
                                if (v.user_handing_over_work == "0" || v.user_handing_over_work == null)
                                {
                                    v.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (v.emp_id == "0" || v.emp_id == null)
                                {
                                    v.emp_id = "Chưa cập nhật";
                                }
                                lstKH2.Add(v);
                            }
                            // The grid is rebound to the rebuilt list only when data is non-null.
                            dgv.ItemsSource = lstKH2;
                            // textPage2 still reads "2" here, so the stored page is "2".
                            clsBien.Trang = textPage2.Text;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

       
        /// <summary>
        /// Handles the third pager button. It builds the same filters as the page-2 handler, then
        /// counts pages from the stored row count to decide among three paths: fetching page 3
        /// directly, fetching the last page, or sliding the labels forward one page and fetching
        /// the new middle page.
        /// </summary>
        private void btnPage3_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // From here to the status string, filter building follows the page-2 handler step for
            // step, so a change to the query must be made in both handlers.
            string[] soBanGhi = BanGhiTrenTrang.Split(Convert.ToChar("b"));
            string limit = soBanGhi[0];
            string[] tungay = dtpTuNgay.Text.Split(Convert.ToChar("/"));
            string[] denngay = dtpDenNgay.Text.Split(Convert.ToChar("/"));


            // The same last-match lookup for source, then for parent and child group.
            string nguonkhachhang = "";
            foreach (var v in lstNguonKH)
            {
                if (cboNguonKhachHang.Text == v.value)
                {
                    nguonkhachhang = v.id.ToString();
                }
            }
            string NhomKhachHangCha = "";
            string NhomKhachHangCon = "";
            foreach (var v in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == v.gr_name)
                {
                    NhomKhachHangCha = v.gr_id;
                }
            }
            foreach (var v in lstNhomKHConMacDinh)
            {
                if (cboNhomKhachHangCon.Text == v.gr_name)
                {
                    NhomKhachHangCon = v.gr_id;
                }
            }
            // The same parenthesis parsing as the page-2 handler, with "Tất cả" turned into an
            // empty filter.
            string[] nvphutrach = cboNhanVienPhuTrach.Text.Split(Convert.ToChar(")"));
            string nv_phutrach = nvphutrach[0];
            string[] nvphutrach1 = nv_phutrach.Split(Convert.ToChar("("));
            string nv_phutrach2 = nvphutrach1[nvphutrach1.Length - 1];
            if (nv_phutrach2 == "Tất cả")
            {
                nv_phutrach2 = "";
            }
            string[] nvtaokh1 = cboNhanVienTaoKhachHang.Text.Split(Convert.ToChar(")"));
            string nv_taokh = nvtaokh1[0];
            string[] nvtaokh2 = nv_taokh.Split(Convert.ToChar("("));
            string nv_taokh3 = nvtaokh2[nvtaokh2.Length - 1];
            if (nv_taokh3 == "Tất cả")
            {
                nv_taokh3 = "";
            }

            // Status names are mapped back to ids in lstTT order and joined with commas. The Count
            // check again guards the trailing-comma removal.
            List<string> ListTinhTrang = new List<string>();
            foreach (var v in lstTT)
            {
                foreach (var v1 in clsBien.listTinhTrang)
                {
                    if (v1 == v.stt_name)
                    {
                        ListTinhTrang.Add(v.stt_id);
                    }
                }
            }
            string status = "";
            if (ListTinhTrang.Count > 0)
            {
                foreach (var v in ListTinhTrang)
                {
                    status = status + v + ",";
                }
                status = status.Remove(status.Length - 1);
            }
            // The new list replaces lstKH2 before any request, whichever path is taken below.
            lstKH2 = new List<clsKhachHang.KhachHang>();
            // First and Previous are shown on every path here, since no page reached through the
            // third button is page 1.
            btnDau.Visibility = Visibility.Visible;
            btnLui1.Visibility = Visibility.Visible;
            // Total pages are derived from the row count at 10 rows per page, rounding up: 25 rows
            // gives 25 / 10 = 2, plus 1 for the remainder of 5, so 3 pages. A count that is not a
            // number yet, as before the first load, counts as 0 rows.
            int.TryParse(txtTongSoDong.Text, out int tongSoDong);
            TongSoTrang = tongSoDong / 10;
            // The remainder check gives 1 page for 7 rows and 0 pages for 0 rows. A count of 0
            // goes down the direct page-3 path.
            if (tongSoDong % 10 > 0)
                TongSoTrang++;
            // The page count is published before any request, so it comes from the row count of
            // the previous fetch even if this one fails.
            clsBien.TongSoTrang = TongSoTrang.ToString();
            // With three or fewer pages the three buttons already show every page, so page 3 is
            // fetched directly. With more pages, clicking the third button either loads the last
            // page or slides the window forward by one.
            if (TongSoTrang > 3)
            {
                // The third button already shows the last page, so nothing slides forward. Last
                // and Next are hidden because there is no page after this one.
                if (textPage3.Text == TongSoTrang.ToString())
                {
                    // Hiding Next and Last here is undone only by a path that sets them visible
                    // again, such as the slide-forward branch.
                    btnCuoi.Visibility = Visibility.Hidden;
                    btnLen1.Visibility = Visibility.Hidden;
                    // The third button stays highlighted because the labels do not move on the
                    // last page.
                    btnPage1.Background = System.Windows.Media.Brushes.White;
                    btnPage2.Background = System.Windows.Media.Brushes.White;
                    btnPage3.Background = System.Windows.Media.Brushes.BlueViolet;
                    try
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            // The page number is TongSoTrang itself, not a label. With 45 rows
                            // that is 5 pages, so page=5 is requested.
                            string url = Properties.Resources.URL + $"listCustomer?search={Uri.EscapeDataString(tbSearch.Text)}&page={TongSoTrang}&limit={limit}&startHour={textGio1.Text}:{textPhut1.Text}&startDate={dtpTuNgay.Text}&endHour={textGio2.Text}:{textPhut2.Text}&endDate={dtpDenNgay.Text}&status={status}&source={nguonkhachhang}&groupParent={NhomKhachHangCha}&groupChild={NhomKhachHangCon}&empCharge={nv_phutrach2}&creater={nv_taokh3}";
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            var data = Newtonsoft.Json.JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                            if (data != null)
                            {
                                // The new total replaces the count that TongSoTrang came from. The
                                // page count is recomputed only on the next click of this button.
                                txtTongSoDong.Text = data.total.ToString();
                                foreach (var v in data.data)
                                {

                                    // Group, status, source and staff mapping matches the page-2
                                    // handler, including the "Chưa cập nhật" placeholder for unset
                                    // values.
                                    foreach (var v1 in lstNhomKHConMacDinh)
                                    {
                                        if (v.group_id == v1.gr_id)
                                        {
                                            v.group_id = v1.gr_name;
                                        }
                                    }
                                    foreach (var v1 in lstTT)
                                    {
                                        if (v.status == v1.stt_id)
                                        {
                                            v.status = v1.stt_name;
                                        }
                                        else
                                        {
                                            if (v.status == "0")
                                            {
                                                v.status = "Chưa cập nhật";
                                            }
                                        }
                                    }
                                    foreach (var v1 in lstNguonKH)
                                    {
                                        if (v1.id.ToString() == v.resoure)
                                        {
                                            v.resoure = v1.value;
                                        }
                                        else
                                        {
                                            if (v.resoure == "0")
                                            {
                                                v.resoure = "Chưa cập nhật";
                                            }
                                        }
                                    }

                                    // Per-record option lists are built the same way as in the
                                    // other handlers.
                                    v.DanhSachNguonKH = new List<string>();
                                    v.DanhSachNhomKH = new List<string>();
                                    v.DanhSachTinhTrang = new List<string>();
                                    foreach (var v1 in lstTT)
                                    {
                                        if (v1.status == 1)
                                        {
                                            v.DanhSachTinhTrang.Add(v1.stt_name);
                                        }
                                    }
                                    foreach (var v1 in lstNhomKHConMacDinh)
                                    {
                                        v.DanhSachNhomKH.Add(v1.gr_name);
                                    }
                                    foreach (var v1 in lstNguonKH)
                                    {
                                        v.DanhSachNguonKH.Add(v1.value);
                                    }
                                    // Staff ids are mapped and unset ids marked, as elsewhere.
                                    foreach (var v1 in LstNV)
                                    {
                                        if (v.user_create_id == v1.ep_id)
                                        {
                                            v.user_create_id = v1.ep_name;
                                        }
                                        if (v.user_handing_over_work == v1.ep_id)
                                        {
                                            v.user_handing_over_work = v1.ep_name;
                                        }
                                        if (v.emp_id == v1.ep_id)
                                        {
                                            v.emp_id = v1.ep_name;
                                        }
                                    }
                                    if (v.user_create_id == "0" || v.user_create_id == null)
                                    {
                                        v.user_create_id = "Chưa cập nhật";
                                    }
                                    if (v.user_handing_over_work == "0" || v.user_handing_over_work == null)
                                    {
                                        v.user_handing_over_work = "Chưa cập nhật";
                                    }
                                    if (v.emp_id == "0" || v.emp_id == null)
                                    {
                                        v.emp_id = "Chưa cập nhật";
                                    }
                                    lstKH2.Add(v);
                                }
                                // The list is bound only after a non-null response.
                                dgv.ItemsSource = lstKH2;  
                                // On the last page the stored current page is the total page
                                // count.
                                clsBien.Trang = TongSoTrang.ToString();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                else
                {
                    // The window moves forward one page: labels 1,2,3 become 2,3,4. The middle
                    // button is highlighted and its new number is the page that gets requested, so
                    // the clicked page ends up in the centre.
                    textPage1.Text = (int.Parse(textPage1.Text) + 1).ToString();
                    textPage2.Text = (int.Parse(textPage2.Text) + 1).ToString();
                    textPage3.Text = (int.Parse(textPage3.Text) + 1).ToString();
                    // With 5 pages and labels 2,3,4, one click gives 3,4,5. The third label then
                    // equals the page count, and the next click takes the last-page path.
                    btnPage1.Background = System.Windows.Media.Brushes.White;
                    btnPage2.Background = System.Windows.Media.Brushes.BlueViolet;
                    btnPage3.Background = System.Windows.Media.Brushes.White;
                    // Next and Last are shown again, which brings them back after the last-page
                    // path has hidden them.
                    btnCuoi.Visibility = Visibility.Visible;
                    btnLen1.Visibility = Visibility.Visible;
                    // The labels have already moved when the request starts, so a failed fetch
                    // leaves them advanced while the grid still shows the previous rows.
                    try
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            // The request uses the middle label after the increment. Labels 3,4,5
                            // ask for page 4.
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=" + limit + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + status + "&source=" + nguonkhachhang + "&groupParent=" + NhomKhachHangCha + "&groupChild=" + NhomKhachHangCon + "&empCharge=" + nv_phutrach2 + "&creater=" + nv_taokh3;
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            var data = Newtonsoft.Json.JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                            if (data != null)
                            {
                                // The total again overwrites the shared row count that the next
                                // click divides into pages.
                                txtTongSoDong.Text = data.total.ToString();
                                foreach (var v in data.data)
                                {

                                    // The mapping below matches the other fetch paths.
                                    foreach (var v1 in lstNhomKHConMacDinh)
                                    {
                                        if (v.group_id == v1.gr_id)
                                        {
                                            v.group_id = v1.gr_name;
                                        }
                                    }
                                    foreach (var v1 in lstTT)
                                    {
                                        if (v.status == v1.stt_id)
                                        {
                                            v.status = v1.stt_name;
                                        }
                                        else
                                        {
                                            if (v.status == "0")
                                            {
                                                v.status = "Chưa cập nhật";
                                            }
                                        }
                                    }
                                    foreach (var v1 in lstNguonKH)
                                    {
                                        if (v1.id.ToString() == v.resoure)
                                        {
                                            v.resoure = v1.value;
                                        }
                                        else
                                        {
                                            if (v.resoure == "0")
                                            {
                                                v.resoure = "Chưa cập nhật";
                                            }
                                        }
                                    }

                                    // Per-record option lists are built the same way as before.
                                    v.DanhSachNguonKH = new List<string>();
                                    v.DanhSachNhomKH = new List<string>();
                                    v.DanhSachTinhTrang = new List<string>();
                                    foreach (var v1 in lstTT)
                                    {
                                        if (v1.status == 1)
                                        {
                                            v.DanhSachTinhTrang.Add(v1.stt_name);
                                        }
                                    }
                                    foreach (var v1 in lstNhomKHConMacDinh)
                                    {
                                        v.DanhSachNhomKH.Add(v1.gr_name);
                                    }
                                    foreach (var v1 in lstNguonKH)
                                    {
                                        v.DanhSachNguonKH.Add(v1.value);
                                    }
                                    // Staff ids are mapped and unset ids marked, as elsewhere.
                                    foreach (var v1 in LstNV)
                                    {
                                        if (v.user_create_id == v1.ep_id)
                                        {
                                            v.user_create_id = v1.ep_name;
                                        }
                                        if (v.user_handing_over_work == v1.ep_id)
                                        {
                                            v.user_handing_over_work = v1.ep_name;
                                        }
                                        if (v.emp_id == v1.ep_id)
                                        {
                                            v.emp_id = v1.ep_name;
                                        }
                                    }
                                    if (v.user_create_id == "0" || v.user_create_id == null)
                                    {
                                        v.user_create_id = "Chưa cập nhật";
                                    }
                                    if (v.user_handing_over_work == "0" || v.user_handing_over_work == null)
                                    {
                                        v.user_handing_over_work = "Chưa cập nhật";
                                    }
                                    if (v.emp_id == "0" || v.emp_id == null)
                                    {
                                        v.emp_id = "Chưa cập nhật";
                                    }
                                    lstKH2.Add(v);
                                }
                                // The grid shows the newly fetched middle page.
                                dgv.ItemsSource = lstKH2;  
                                // The stored page is the new middle label, which matches the page
                                // just requested.
                                clsBien.Trang = textPage2.Text;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else
            {
                // With three or fewer pages the labels never move, so page 3 is always the third
                // button. Next and Last keep whatever visibility they already had.
                btnPage1.Background = System.Windows.Media.Brushes.White;
                btnPage2.Background = System.Windows.Media.Brushes.White;
                btnPage3.Background = System.Windows.Media.Brushes.BlueViolet;
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        // The page is fixed at 3 in the URL, whatever the labels read. This path
                        // also runs when the count is 0 because nothing has been loaded yet.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=3&limit=" + limit + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + status + "&source=" + nguonkhachhang + "&groupParent=" + NhomKhachHangCha + "&groupChild=" + NhomKhachHangCon + "&empCharge=" + nv_phutrach2 + "&creater=" + nv_taokh3;
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = client.GetAsync(url);
                        var data = Newtonsoft.Json.JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        if (data != null)
                        {
                            // The total overwrites the shared row count, as on every path.
                            txtTongSoDong.Text = data.total.ToString();
                            foreach (var v in data.data)
                            {

                                // Group, status and source mapping follows the same steps as the
                                // other fetch paths.
                                foreach (var v1 in lstNhomKHConMacDinh)
                                {
                                    if (v.group_id == v1.gr_id)
                                    {
                                        v.group_id = v1.gr_name;
                                    }
                                }
                                foreach (var v1 in lstTT)
                                {
                                    if (v.status == v1.stt_id)
                                    {
                                        v.status = v1.stt_name;
                                    }
                                    else
                                    {
                                        if (v.status == "0")
                                        {
                                            v.status = "Chưa cập nhật";
                                        }
                                    }
                                }
                                foreach (var v1 in lstNguonKH)
                                {
                                    if (v1.id.ToString() == v.resoure)
                                    {
                                        v.resoure = v1.value;
                                    }
                                    else
                                    {
                                        if (v.resoure == "0")
                                        {
                                            v.resoure = "Chưa cập nhật";
                                        }
                                    }
                                }

                                // Per-record option lists are built the same way as before.
                                v.DanhSachNguonKH = new List<string>();
                                v.DanhSachNhomKH = new List<string>();
                                v.DanhSachTinhTrang = new List<string>();
                                foreach (var v1 in lstTT)
                                {
                                    if (v1.status == 1)
                                    {
                                        v.DanhSachTinhTrang.Add(v1.stt_name);
                                    }
                                }
                                foreach (var v1 in lstNhomKHConMacDinh)
                                {
                                    v.DanhSachNhomKH.Add(v1.gr_name);
                                }
                                foreach (var v1 in lstNguonKH)
                                {
                                    v.DanhSachNguonKH.Add(v1.value);
                                }
                                // Staff ids are mapped and unset ids marked, as elsewhere.
                                foreach (var v1 in LstNV)
                                {
                                    if (v.user_create_id == v1.ep_id)
                                    {
                                        v.user_create_id = v1.ep_name;
                                    }
                                    if (v.user_handing_over_work == v1.ep_id)
                                    {
                                        v.user_handing_over_work = v1.ep_name;
                                    }
                                    if (v.emp_id == v1.ep_id)
                                    {
                                        v.emp_id = v1.ep_name;
                                    }
                                }
                                if (v.user_create_id == "0" || v.user_create_id == null)
                                {
                                    v.user_create_id = "Chưa cập nhật";
                                }
                                if (v.user_handing_over_work == "0" || v.user_handing_over_work == null)
                                {
                                    v.user_handing_over_work = "Chưa cập nhật";
                                }
                                if (v.emp_id == "0" || v.emp_id == null)
                                {
                                    v.emp_id = "Chưa cập nhật";
                                }
                                lstKH2.Add(v);
                            }
                            // The grid is rebound only when the response was non-null.
                            dgv.ItemsSource = lstKH2;  
                            // Only a successful fetch records page 3 as the current page.
                            clsBien.Trang = "3";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On failure the highlight already points at page 3, while dgv and
                    // clsBien.Trang keep their earlier state.
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }
    
}
