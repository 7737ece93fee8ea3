/*
 * Handles the filter and paging controls of the customer list window. The last-page button turns
 * the filter combos into ids, works out the last page from the total row count and the page size,
 * fetches that page from the listCustomer endpoint, and shows it in dgv after swapping ids for
 * names. The lookup lists lstNguonKH, lstNhomKH, lstNhomKHConMacDinh, lstTT and LstNV, together
 * with clsBien.listTinhTrang and txtTongSoDong, must be filled first, because every mapping and
 * the page count read them. The time fields keep themselves in range as the user types. Choosing a
 * parent group reloads the child group combo.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Properties;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using Newtonsoft.Json;
using QRCoder;
using SocketIOClient;
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    public partial class frmCustomer : Window
    {
        private void dispatcherTimerLoadTrang3_Tick(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Shows the last page of the filtered customer list. It runs in three stages on the UI
        /// thread. First it resolves the filters to ids. Then it sets the pager and computes the
        /// last page number for the chosen page size. Finally it makes one blocking request for
        /// that page and rewrites each returned row's id fields into display names before binding.
        /// Each of the five page-size branches repeats the same request and mapping code, and only
        /// the divisor and the limit differ. A change to one branch has to be copied to the other
        /// four.
        /// </summary>
        private void btnCuoi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Starts empty, so a blank or unmatched source combo sends an empty source value. The
            // scan does not stop at a match, so if two sources share a display value, the last
            // one's id is used.
            string nguon = "";
            foreach (clsNguonKhachHang.Datum datum in lstNguonKH)
            {
                // Compares the combo's displayed Text rather than its selected item, so the name
                // must equal datum.value exactly, including case and spaces.
                if (cboNguonKhachHang.Text == datum.value)
                {
                    nguon = datum.id.ToString();
                }
            }
            // Both group ids start empty and are filled by the same last-match scan, using the
            // string gr_id taken as it is.
            string nhomcha = "";
            string nhomcon = "";
            foreach (clsNhomKhachHangMacDinh.Datum datum in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == datum.gr_name)
                {
                    nhomcha = datum.gr_id;
                }
            }
            // The child name is looked up in lstNhomKHConMacDinh.
            // cboNhomKhachHangCha_SelectionChanged below only adds names to the combo and leaves
            // this list unchanged, so a child that was loaded there but is missing from this list
            // resolves to an empty id.
            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
            {
                if (cboNhomKhachHangCon.Text == datum.gr_name)
                {
                    nhomcon = datum.gr_id;
                }
            }
            // Takes the id out of a label shaped like "Name (123)". Splitting on ")" gives "Name
            // (123" as the first piece, and splitting that on "(" gives "123" as the last piece. A
            // label with no brackets, such as "Tất cả", comes through whole, and an empty combo
            // gives "".
            string[] mangNVPT = cboNhanVienPhuTrach.Text.Split(Convert.ToChar(")"));
            string nguoiphutrach1 = mangNVPT[0];
            string[] mangIdNVPT = nguoiphutrach1.Split(Convert.ToChar("("));
            string nguoiphutrach = mangIdNVPT[mangIdNVPT.Length - 1];
            // The "Tất cả" entry is sent as an empty value instead of as its label text.
            if (nguoiphutrach == "Tất cả")
            {
                nguoiphutrach = "";
            }
            // Same bracket parsing for the creator combo, with the same "Tất cả" handling below.
            string[] mangNVTao = cboNhanVienTaoKhachHang.Text.Split(Convert.ToChar(")"));
            string nguoitao1 = mangNVTao[0];
            string[] mangIdNVTao = nguoitao1.Split(Convert.ToChar("("));
            string nguoitao = mangIdNVTao[mangIdNVTao.Length - 1];
            if (nguoitao == "Tất cả")
            {
                nguoitao = "";
            }
            // Collects the ids of the statuses whose names appear in clsBien.listTinhTrang, in the
            // order of lstTT. If a name appears twice in that list, its id is added twice.
            List<string> maTT = new List<string>();
            foreach (clsTinhTrangKhachHang.Datum datum in lstTT)
            {
                foreach (string tt in clsBien.listTinhTrang)
                {
                    if (tt == datum.stt_name)
                    {
                        maTT.Add(datum.stt_id);
                    }
                }
            }
            // Joins the ids with commas. For example, ids "2" and "5" become "2,5," and the
            // trailing comma is then removed to give "2,5". With no ids the value stays "", and
            // Remove is skipped, since on an empty string it would throw.
            string mangtinhtrang = "";
            if (maTT.Count > 0)
            {
                foreach (string datum in maTT)
                {
                    mangtinhtrang += datum + ",";
                }
                mangtinhtrang = mangtinhtrang.Remove(mangtinhtrang.Length - 1);
            }
            // Sets the pager for the last page: first and back are shown, last and next are
            // hidden, and the third page button is highlighted (under three pages the last page's
            // own button is, at the end). This runs before the request, so the pager changes even
            // when the fetch fails.
            btnDau.Visibility = Visibility.Visible;
            btnLui1.Visibility = Visibility.Visible;
            btnCuoi.Visibility = Visibility.Collapsed;
            btnLen1.Visibility = Visibility.Collapsed;
            btnPage1.Background = Brushes.White;
            btnPage2.Background = Brushes.White;
            btnPage3.Background = Brushes.BlueViolet;
            // A fresh list is made before any branch runs. dgv is pointed at it only after a
            // successful fetch that returns a non-null body, so on failure the grid keeps its
            // earlier rows while the pager already shows the last page.
            lstKH2 = new List<clsKhachHang.KhachHang>();
            // The branch is chosen by the exact label of cboPhanTrang. If the text matches none of
            // the five labels, no request is made and TongSoTrang keeps its earlier value, which
            // the final highlight check then reads.
            if (cboPhanTrang.Text == "10 bản ghi trên trang")
            {
                // Rounds the page count up. For example 95 rows gives 9 whole pages plus a
                // remainder of 5, so 10 pages. int.Parse sits outside the try, so a non-numeric
                // total throws here. A total of 0 still gives 1 page.
                TongSoTrang = int.Parse(txtTongSoDong.Text) / 10;
                if (int.Parse(txtTongSoDong.Text) % 10 != 0 || TongSoTrang == 0)
                {
                    TongSoTrang = TongSoTrang + 1;
                }
                // Both the total and the current page in clsBien are set to the last page, as
                // strings, before the fetch is tried.
                clsBien.TongSoTrang = TongSoTrang.ToString();
                clsBien.Trang = TongSoTrang.ToString();
                // The three page buttons show the last three page numbers, with the last one in
                // textPage3. Under three pages they show 1, 2 and 3.
                textPage3.Text = Math.Max(3, TongSoTrang).ToString();
                textPage2.Text = Math.Max(2, TongSoTrang - 1).ToString();
                textPage1.Text = Math.Max(1, TongSoTrang - 2).ToString();
                try
                {
                    using (HttpClient httpClient = new HttpClient())
                    {
                        // Only the search text is URL-escaped; the rest goes in as typed. Hour and
                        // minute are joined with ":", and dates are sent in the picker's display
                        // text. The limit must match the page size used in the division above, or
                        // the computed last page would be wrong.
                        string url = AppCRM.Properties.Resources.URL + string.Format("listCustomer?search={0}&page={1}&limit=10&startHour="
                                                    + "{2}:{3}&startDate={4}&endHour={5}:{6}&endDate={7}&status={8}&source="
                                                    + "{9}&groupParent={10}&groupChild={11}&empCharge={12}&creater={13}",
                                                    Uri.EscapeDataString(tbSearch.Text), TongSoTrang, textGio1.Text,
                                                    textPhut1.Text, dtpTuNgay.Text, textGio2.Text,
                                                    textPhut2.Text, dtpDenNgay.Text, mangtinhtrang,
                                                    nguon, nhomcha, nhomcon, nguoiphutrach, nguoitao);
                        // The token is sent as the whole Authorization value, with no scheme
                        // prefix added here.
                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        // The task is awaited through .Result, which blocks the UI thread until
                        // the response arrives. A network failure then surfaces as an
                        // AggregateException, and its Message is what the catch shows.
                        var response = httpClient.GetAsync(url);
                        // EnsureSuccessStatusCode throws HttpRequestException for any status
                        // outside 200–299. The body is read synchronously and deserialized in the
                        // same expression, and malformed JSON throws into the same catch.
                        clsKhachHang.Root khachHangs = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                        // A body of "null" deserializes to null. In that case nothing is bound and
                        // dgv keeps showing its previous source.
                        if (khachHangs != null)
                        {
                            // If the response has no data array, the loop throws a
                            // NullReferenceException, and the user sees it through the catch.
                            foreach (clsKhachHang.KhachHang item in khachHangs.data)
                            {
                                // Replaces the child group id with its name. An id with no match
                                // stays as the raw id.
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }
                                // Replaces a status id with its name. The "0" check sits inside
                                // the loop, so with an empty lstTT a status of "0" is left as "0".
                                // A non-zero id with no match stays as the raw id.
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
                                // item1.id is turned into text so it can be compared with the
                                // string resoure. The placeholder for "0" likewise needs at least
                                // one source in lstNguonKH.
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
                                // Every row gets its own new lists, filled from the same lookups,
                                // so rows share no list instances.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();
                                // Only statuses whose status field equals 1 are offered. Child
                                // groups and sources are all listed without a filter.
                                foreach (var item1 in lstTT)
                                {
                                    if (item1.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(item1.stt_name);
                                    }
                                }
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item1.gr_name);
                                }
                                foreach (var item1 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item1.value);
                                }
                                // Uses three separate ifs, so one employee can fill the creator,
                                // handover and owner fields of the same row.
                                foreach (var item1 in LstNV)
                                {
                                    if (item.user_create_id == item1.ep_id)
                                    {
                                        item.user_create_id = item1.ep_name;
                                    }
                                    if (item.user_handing_over_work == item1.ep_id)
                                    {
                                        item.user_handing_over_work = item1.ep_name;
                                    }
                                    if (item.emp_id == item1.ep_id)
                                    {
                                        item.emp_id = item1.ep_name;
                                    }
                                }
                                // These checks run after the employee loop, so a "0" or null id
                                // gets the placeholder even when LstNV is empty. A non-zero id
                                // with no matching employee stays as the raw id.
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
                                lstKH2.Add(item);
                            }
                            // Replaces the grid's source with the new list instead of adding to
                            // the old one.
                            dgv.ItemsSource = lstKH2;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The failure is shown to the user.
                    MessageBox.Show(ex.Message);
                }
            }
            else if (cboPhanTrang.Text == "20 bản ghi trên trang")
            {
                // Same as the 10-row branch with a page size of 20. For example, 45 rows gives 2
                // whole pages with a remainder of 5, so 3 pages, labelled 1, 2 and 3, with
                // btnPage3 highlighted.
                TongSoTrang = int.Parse(txtTongSoDong.Text) / 20;
                if (int.Parse(txtTongSoDong.Text) % 20 != 0 || TongSoTrang == 0)
                {
                    TongSoTrang = TongSoTrang + 1;
                }

                clsBien.TongSoTrang = TongSoTrang.ToString();
                clsBien.Trang = TongSoTrang.ToString();
                textPage3.Text = Math.Max(3, TongSoTrang).ToString();
                textPage2.Text = Math.Max(2, TongSoTrang - 1).ToString();
                textPage1.Text = Math.Max(1, TongSoTrang - 2).ToString();
                try
                {
                    using (HttpClient httpClient = new HttpClient())
                    {
                        // The limit of 20 has to match the divisor of 20 above, or the page
                        // requested would not be the real last page.
                        string url = AppCRM.Properties.Resources.URL + string.Format("listCustomer?search={0}&page={1}&limit=20&startHour="
                                                    + "{2}:{3}&startDate={4}&endHour={5}:{6}&endDate={7}&status={8}&source="
                                                    + "{9}&groupParent={10}&groupChild={11}&empCharge={12}&creater={13}",
                                                    Uri.EscapeDataString(tbSearch.Text), TongSoTrang, textGio1.Text,
                                                    textPhut1.Text, dtpTuNgay.Text, textGio2.Text,
                                                    textPhut2.Text, dtpDenNgay.Text, mangtinhtrang,
                                                    nguon, nhomcha, nhomcon, nguoiphutrach, nguoitao);
                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        // A non-success status, a network fault or bad JSON all end in the catch
                        // below. The pager and clsBien have already been updated by then.
                        clsKhachHang.Root khachHangs = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                        if (khachHangs != null)
                        {
                            foreach (clsKhachHang.KhachHang item in khachHangs.data)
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
                                foreach (var item1 in lstTT)
                                {
                                    if (item1.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(item1.stt_name);
                                    }
                                }
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item1.gr_name);
                                }
                                foreach (var item1 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item1.value);
                                }
                                // For example, a row whose emp_id and user_create_id both hold the
                                // same employee id gets that employee's ep_name in both fields.
                                foreach (var item1 in LstNV)
                                {
                                    if (item.user_create_id == item1.ep_id)
                                    {
                                        item.user_create_id = item1.ep_name;
                                    }
                                    if (item.user_handing_over_work == item1.ep_id)
                                    {
                                        item.user_handing_over_work = item1.ep_name;
                                    }
                                    if (item.emp_id == item1.ep_id)
                                    {
                                        item.emp_id = item1.ep_name;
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
                                lstKH2.Add(item);
                            }
                            dgv.ItemsSource = lstKH2;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else if (cboPhanTrang.Text == "30 bản ghi trên trang")
            {
                // Same as the 10-row branch with a page size of 30. For example, 90 rows divides
                // exactly into 3 pages with no remainder, so nothing is added, the labels are 1, 2
                // and 3, and btnPage3 keeps the highlight.
                TongSoTrang = int.Parse(txtTongSoDong.Text) / 30;
                if (int.Parse(txtTongSoDong.Text) % 30 != 0 || TongSoTrang == 0)
                {
                    TongSoTrang = TongSoTrang + 1;
                }
                clsBien.TongSoTrang = TongSoTrang.ToString();
                clsBien.Trang = TongSoTrang.ToString();
                textPage3.Text = Math.Max(3, TongSoTrang).ToString();
                textPage2.Text = Math.Max(2, TongSoTrang - 1).ToString();
                textPage1.Text = Math.Max(1, TongSoTrang - 2).ToString();
                try
                {
                    using (HttpClient httpClient = new HttpClient())
                    {
                        // The limit of 30 has to match the divisor above. The search text is the
                        // only value escaped here.
                        string url = AppCRM.Properties.Resources.URL + string.Format("listCustomer?search={0}&page={1}&limit=30&startHour="
                                                    + "{2}:{3}&startDate={4}&endHour={5}:{6}&endDate={7}&status={8}&source="
                                                    + "{9}&groupParent={10}&groupChild={11}&empCharge={12}&creater={13}",
                                                    Uri.EscapeDataString(tbSearch.Text), TongSoTrang, textGio1.Text,
                                                    textPhut1.Text, dtpTuNgay.Text, textGio2.Text,
                                                    textPhut2.Text, dtpDenNgay.Text, mangtinhtrang,
                                                    nguon, nhomcha, nhomcon, nguoiphutrach, nguoitao);
                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        clsKhachHang.Root khachHangs = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                        if (khachHangs != null)
                        {
                            foreach (clsKhachHang.KhachHang item in khachHangs.data)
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
                                // For example, a row whose resoure is "4" takes the value of the
                                // source whose id prints as "4". A row with "0" gets the
                                // placeholder.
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
                                foreach (var item1 in lstTT)
                                {
                                    if (item1.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(item1.stt_name);
                                    }
                                }
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item1.gr_name);
                                }
                                foreach (var item1 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item1.value);
                                }
                                foreach (var item1 in LstNV)
                                {
                                    if (item.user_create_id == item1.ep_id)
                                    {
                                        item.user_create_id = item1.ep_name;
                                    }
                                    if (item.user_handing_over_work == item1.ep_id)
                                    {
                                        item.user_handing_over_work = item1.ep_name;
                                    }
                                    if (item.emp_id == item1.ep_id)
                                    {
                                        item.emp_id = item1.ep_name;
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
                                lstKH2.Add(item);
                            }
                            dgv.ItemsSource = lstKH2;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else if (cboPhanTrang.Text == "40 bản ghi trên trang")
            {
                // Same as the 10-row branch with a page size of 40. For example, 400 rows gives
                // exactly 10 pages, labelled 8, 9 and 10. 41 rows gives 1 page with a remainder of
                // 1, so 2 pages, and the check at the end then highlights btnPage2.
                TongSoTrang = int.Parse(txtTongSoDong.Text) / 40;
                if (int.Parse(txtTongSoDong.Text) % 40 != 0 || TongSoTrang == 0)
                {
                    TongSoTrang = TongSoTrang + 1;
                }
                clsBien.TongSoTrang = TongSoTrang.ToString();
                clsBien.Trang = TongSoTrang.ToString();
                textPage3.Text = Math.Max(3, TongSoTrang).ToString();
                textPage2.Text = Math.Max(2, TongSoTrang - 1).ToString();
                textPage1.Text = Math.Max(1, TongSoTrang - 2).ToString();
                try
                {
                    using (HttpClient httpClient = new HttpClient())
                    {
                        // The limit of 40 has to match the divisor of 40 above.
                        string url = AppCRM.Properties.Resources.URL + string.Format("listCustomer?search={0}&page={1}&limit=40&startHour="
                                                    + "{2}:{3}&startDate={4}&endHour={5}:{6}&endDate={7}&status={8}&source="
                                                    + "{9}&groupParent={10}&groupChild={11}&empCharge={12}&creater={13}",
                                                    Uri.EscapeDataString(tbSearch.Text), TongSoTrang, textGio1.Text,
                                                    textPhut1.Text, dtpTuNgay.Text, textGio2.Text,
                                                    textPhut2.Text, dtpDenNgay.Text, mangtinhtrang,
                                                    nguon, nhomcha, nhomcon, nguoiphutrach, nguoitao);
                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        clsKhachHang.Root khachHangs = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                        if (khachHangs != null)
                        {
                            foreach (clsKhachHang.KhachHang item in khachHangs.data)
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
                                foreach (var item1 in lstTT)
                                {
                                    if (item1.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(item1.stt_name);
                                    }
                                }
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item1.gr_name);
                                }
                                foreach (var item1 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item1.value);
                                }
                                foreach (var item1 in LstNV)
                                {
                                    if (item.user_create_id == item1.ep_id)
                                    {
                                        item.user_create_id = item1.ep_name;
                                    }
                                    if (item.user_handing_over_work == item1.ep_id)
                                    {
                                        item.user_handing_over_work = item1.ep_name;
                                    }
                                    if (item.emp_id == item1.ep_id)
                                    {
                                        item.emp_id = item1.ep_name;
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
                                lstKH2.Add(item);
                            }
                            dgv.ItemsSource = lstKH2;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else if (cboPhanTrang.Text == "50 bản ghi trên trang")
            {
                // Same as the 10-row branch with a page size of 50. For example 1 row gives 1
                // page, with labels 1, 2 and 3.
                TongSoTrang = int.Parse(txtTongSoDong.Text) / 50;
                if (int.Parse(txtTongSoDong.Text) % 50 != 0 || TongSoTrang == 0)
                {
                    TongSoTrang = TongSoTrang + 1;
                }
                clsBien.TongSoTrang = TongSoTrang.ToString();
                clsBien.Trang = TongSoTrang.ToString();
                textPage3.Text = Math.Max(3, TongSoTrang).ToString();
                textPage2.Text = Math.Max(2, TongSoTrang - 1).ToString();
                textPage1.Text = Math.Max(1, TongSoTrang - 2).ToString();
                try
                {
                    using (HttpClient httpClient = new HttpClient())
                    {
                        // The limit of 50 has to match the divisor of 50 above.
                        string url = AppCRM.Properties.Resources.URL + string.Format("listCustomer?search={0}&page={1}&limit=50&startHour="
                                                    + "{2}:{3}&startDate={4}&endHour={5}:{6}&endDate={7}&status={8}&source="
                                                    + "{9}&groupParent={10}&groupChild={11}&empCharge={12}&creater={13}",
                                                    Uri.EscapeDataString(tbSearch.Text), TongSoTrang, textGio1.Text,
                                                    textPhut1.Text, dtpTuNgay.Text, textGio2.Text,
                                                    textPhut2.Text, dtpDenNgay.Text, mangtinhtrang,
                                                    nguon, nhomcha, nhomcon, nguoiphutrach, nguoitao);
                        httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = httpClient.GetAsync(url);
                        clsKhachHang.Root khachHangs = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                        if (khachHangs != null)
                        {
                            foreach (clsKhachHang.KhachHang item in khachHangs.data)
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
                                foreach (var item1 in lstTT)
                                {
                                    if (item1.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(item1.stt_name);
                                    }
                                }
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(item1.gr_name);
                                }
                                foreach (var item1 in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(item1.value);
                                }
                                foreach (var item1 in LstNV)
                                {
                                    if (item.user_create_id == item1.ep_id)
                                    {
                                        item.user_create_id = item1.ep_name;
                                    }
                                    if (item.user_handing_over_work == item1.ep_id)
                                    {
                                        item.user_handing_over_work = item1.ep_name;
                                    }
                                    if (item.emp_id == item1.ep_id)
                                    {
                                        item.emp_id = item1.ep_name;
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
                                lstKH2.Add(item);
                            }
                            dgv.ItemsSource = lstKH2;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            // Under three pages the labels stay 1 to 3, so the last page is on its own button.
            if (TongSoTrang < 3)
            {
                // Every branch that runs leaves TongSoTrang at 1 or more, since a zero quotient
                // gets one added. So 1 highlights btnPage1 and 2 highlights btnPage2.
                btnPage3.Background = Brushes.White;
                (TongSoTrang == 2 ? btnPage2 : btnPage1).Background = Brushes.BlueViolet;
            }
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Closing the filter panel also turns the main scroll viewer's horizontal bar back on.
            Main.scrollMain.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
            pnlBoLoc.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Keeps the start hour between 0 and 23. If the text is not a number starting with a
        /// digit, such as "1a", the field is cleared. Values above 23 are clamped to "23". Setting
        /// Text raises this handler again, and it then stops because "23" and "" are both stable.
        /// </summary>
        private void textGio1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (textGio1.Text != "")
            {
                // A number too large for int, such as ten nines, fails TryParse and clears the
                // field instead of being clamped. Text like "07" passes and is kept as typed.
                if (char.IsNumber(textGio1.Text, 0) == false || int.TryParse(textGio1.Text, out int gio1) == false)
                {
                    textGio1.Text = "";
                }
                else
                {
                    if (gio1 > 23)
                    {
                        textGio1.Text = "23";
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the start minute between 0 and 59, with the same rules as the start hour: text
        /// that doesn't start with a digit or won't parse is cleared, and values above 59 become
        /// "59".
        /// </summary>
        private void textPhut1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (textPhut1.Text != "")
            {
                // A leading minus sign fails the first-character test, so "-5" is cleared rather
                // than clamped to 0.
                if (char.IsNumber(textPhut1.Text, 0) == false || int.TryParse(textPhut1.Text, out int phut1) == false)
                {
                    textPhut1.Text = "";
                }
                else
                {
                    if (phut1 > 59)
                    {
                        textPhut1.Text = "59";
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the end hour between 0 and 23, the same way as textGio1. The value goes into the
        /// endHour part of the request.
        /// </summary>
        private void textGio2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (textGio2.Text != "")
            {
                if (char.IsNumber(textGio2.Text, 0) == false || int.TryParse(textGio2.Text, out int gio2) == false)
                {
                    textGio2.Text = "";
                }
                else
                {
                    if (gio2 > 23)
                    {
                        textGio2.Text = "23";
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the end minute between 0 and 59, the same way as textPhut1. Setting Text to "" or
        /// "59" raises this handler again, and it then stops without a further change.
        /// </summary>
        private void textPhut2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (textPhut2.Text != "")
            {
                if (char.IsNumber(textPhut2.Text, 0) == false || int.TryParse(textPhut2.Text, out int phut2) == false)
                {
                    textPhut2.Text = "";
                }
                else
                {
                    if (phut2 > 59)
                    {
                        textPhut2.Text = "59";
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the child group combo whenever the parent selection changes. The items are
        /// edited directly, which WPF allows only while cboNhomKhachHangCon has no ItemsSource.
        /// </summary>
        private void cboNhomKhachHangCha_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string idNhomCha = "";
            // A null SelectedValue, for example while the parent combo is being cleared, leaves
            // the child combo as it is.
            if (cboNhomKhachHangCha.SelectedValue != null)
            {
                // For "Tất cả", the child combo is reduced to that single entry and selected, and
                // no request is made.
                if (cboNhomKhachHangCha.SelectedValue.ToString() == "Tất cả")
                {
                    cboNhomKhachHangCon.Items.Clear();
                    cboNhomKhachHangCon.Items.Add("Tất cả");
                    cboNhomKhachHangCon.Text = "Tất cả";
                }
                else
                {
                    // "Tất cả" is always the first child entry, and the fetched names follow it.
                    cboNhomKhachHangCon.Items.Clear();
                    cboNhomKhachHangCon.Items.Add("Tất cả");
                    foreach (var item in lstNhomKH)
                    {
                        // The try sits inside the loop, so a failed request for one parent is
                        // shown and the loop goes on. The child list keeps whatever was added
                        // before the failure.
                        try
                        {
                            // Matches on the group name. If two parents share a name, both are
                            // fetched and their children are added one after the other.
                            if (cboNhomKhachHangCha.SelectedValue.ToString() == item.gr_name)
                            {
                                idNhomCha = item.gr_id;
                                using (HttpClient httpClient = new HttpClient())
                                {
                                    // The parent's gr_id goes into the query as it is, without
                                    // escaping.
                                    string url = Properties.Resources.URL + $"listGroup?groupId={idNhomCha}";
                                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                                    var response = httpClient.GetAsync(url);
                                    // Blocks the UI thread until the child list arrives. A
                                    // non-success status throws into the catch below.
                                    clsNhomKHConMacDinh.Root khachHangs = JsonConvert.DeserializeObject<clsNhomKHConMacDinh.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                                    if (khachHangs != null)
                                    {
                                        foreach (var item1 in khachHangs.data)
                                        {
                                            // Only the names are added. The child's id is found
                                            // again later by name in btnCuoi_MouseLeftButtonUp.
                                            cboNhomKhachHangCon.Items.Add(item1.gr_name);
                                        }
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }

                    }
                }
            }
        }
    }
}
