/*
 * Handles the apply-filter click on the staff customer page. It reads the filter controls and
 * turns the display names chosen in the source, group, employee and status pickers into the ids
 * the service expects. It stores the chosen values in clsBien and asks listCustomer for page 1
 * with the row limit picked in cboPhanTrang. It then swaps each returned row's ids for display
 * names from the page's lookup lists (lstNguonKH, lstNhomKHConMacDinh, lstTT, LstNV) and gives the
 * row its own option lists for editing. The rows become the grid's source and the filter panel
 * closes. The lookup lists must be non-null before a click, because the first loops run outside
 * the try.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json;
using AppCRM.Model.APIEntity;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien
{
    public partial class frmCustomerNhanVien : Page
    {
        /// <summary>
        /// Runs entirely on the UI thread in a fixed order: gather filter values, store them, make
        /// one blocking request, then replace the grid only if that request succeeds. The parsing
        /// and lookup steps before the try are not covered by its catch, so an exception there
        /// escapes the handler instead of being shown in a message box.
        /// </summary>
        private void btnApDung_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A fresh list is built on every apply, so rows from an earlier search never mix with
            // this result. If no page-size option matches below, the grid ends up empty.
            kh = new List<DanhSachKhachHang.clsKhachHang.KhachHang>();
            kh.Clear();
            // The pager is reset to show pages 1 to 3 with page 1 highlighted and the back buttons
            // hidden, because every new filter starts from the first page.
            textPage1.Text = "1";
            textPage2.Text = "2";
            textPage3.Text = "3";
            btnPage1.Background = System.Windows.Media.Brushes.BlueViolet;
            btnPage2.Background = System.Windows.Media.Brushes.White;
            btnPage3.Background = System.Windows.Media.Brushes.White;
            btnDau.Visibility = Visibility.Collapsed;
            btnLui1.Visibility = Visibility.Collapsed;

            string[] day1 = dtpTuNgay.Text.Split(Convert.ToChar("/"));
            string[] day2 = dtpDenNgay.Text.Split(Convert.ToChar("/"));

            #region Lọc
            //Nguồn khách hàng
            string nguon_kh = "";
            // If no source matches the combo text, nguon_kh stays empty and the source filter is
            // left blank. If several entries share the text, the last match wins.
            foreach (var item in lstNguonKH)
            {             
                // Matching is by exact, case-sensitive text against value. clsBien.NguonKH is
                // written only on a match, so when nothing matches it keeps whatever an earlier
                // apply stored.
                if (cboNguonKhachHang.Text == item.value)
                {
                    // The id goes into the URL as text through ToString, so it is sent exactly as
                    // that conversion prints it.
                    nguon_kh = item.id.ToString();
                    clsBien.NguonKH = item.value;
                }                    
            }

            //Nhóm khách hàng
            var nhomCha = "";
            var nhomCon = "";
            // Parent and child groups are looked up by display name. An unmatched name leaves nhomCha
            // or nhomCon empty, so that group filter is not applied.
            foreach (var item in lstNhomKH)
            {
                // Parents are matched in lstNhomKH, which is separate from the child list below.
                // As with the source, clsBien.NhomKhCha is written only on a match and otherwise
                // keeps its earlier value.
                if(cboNhomKhachHangCha.Text == item.gr_name)
                {
                    nhomCha = item.gr_id;
                    clsBien.NhomKhCha = item.gr_name;
                }                    
            }

            // Children are looked up in lstNhomKHConMacDinh, the same list used later to turn each
            // row's group_id into a name.
            foreach (var item in lstNhomKHConMacDinh)
            {
                if (cboNhomKhachHangCon.Text == item.gr_name)
                {
                    // Parent and child are matched independently, so nhomCon is sent even when
                    // nhomCha is empty or names an unrelated parent.
                    nhomCon = item.gr_id;
                    clsBien.NhomKHCon = item.gr_name;
                }                    
            }

            //Nhân viên phụ trách
            var nvpt = cboNhanVienPhuTrach.Text.Split(Convert.ToChar(")"));
            // The employee text is cut at the first ")" and then at the last "(" before it,
            // keeping the text inside the first pair of brackets. For example, "Name (12)" splits
            // into "Name (12" and "", then into "Name " and "12", so phuTrach becomes "12". Text
            // with no brackets, such as "Tất cả", passes through whole, and an empty combo gives
            // an empty id.
            var part1 = nvpt[0];
            var lstpt = part1.Split(Convert.ToChar("("));
            var phuTrach = lstpt[lstpt.Length - 1];
            // "Tất cả" means no filter, so an empty empCharge is sent. clsBien.NhanVienPT is
            // overwritten further down with the full combo text either way.
            if (phuTrach == "Tất cả")
            {
                // Only the exact text "Tất cả" counts as no filter. Any other text without
                // brackets, such as a typed name, is sent as empCharge unchanged.
                phuTrach = "";
                clsBien.NhanVienPT = "Tất cả";
            }
            //Nhân viên tạo khách hàng
            var nvt = cboNhanVienTaoKhachHang.Text.Split(Convert.ToChar(")"));
            // The creator picker is parsed the same way, so "Name (7)" gives tao = "7".
            var part2 = nvt[0];
            var lsttk = part2.Split(Convert.ToChar("("));
            var tao = lsttk[lsttk.Length - 1];
            // The same rule applies to the creator: "Tất cả" clears tao, and anything else is sent
            // as parsed.
            if (tao == "Tất cả")
            {
                tao = "";
                clsBien.NhanVienTao = "Tất cả";
            }
            //Tình trạng
            List<string> st = new List<string>();
            // Status ids are collected in lstTT order, not in the order they were ticked. A ticked
            // name that occurs twice in lstTT adds both ids.
            foreach (var item in lstTT)
            {
                // clsBien.listTinhTrang holds the ticked status names. Each name is compared with
                // stt_name, so a status id is sent only when its display name matches exactly,
                // including case and spacing.
                foreach (var item1 in clsBien.listTinhTrang)
                {
                    if(item1 == item.stt_name)
                    {
                        st.Add(item.stt_id);
                    }
                }
            }
            // Joins the ids with commas and drops the trailing one. For example, "2" and "5" give
            // "2,5". With nothing ticked, status is sent empty.
            string ttt = "";
            if(st.Count > 0)
            {
                foreach (var item in st)
                {
                    ttt += item + ",";
                }
                ttt = ttt.Remove(ttt.Length - 1);
            }

            // The filter inputs are copied into clsBien, presumably so the paging controls can
            // repeat the same query.
            clsBien.Gio1 = textGio1.Text;
            // Hours and minutes are kept as typed and sent in the URL as typed. Nothing here
            // checks their range, so a box holding 25 is stored and sent as 25.
            clsBien.Gio2 = textGio2.Text;
            clsBien.Phut1 = textPhut1.Text;
            clsBien.Phut2 = textPhut2.Text;
            // Dates are stored as the picker's display text, the same string placed in startDate
            // and endDate.
            clsBien.DateTuNgay = dtpTuNgay.Text;
            clsBien.DateDenNgay = dtpDenNgay.Text;
            // These keep the full combo text with brackets, for example "Name (12)", not the
            // parsed "12" that goes into the URL.
            clsBien.NhanVienPT = cboNhanVienPhuTrach.Text;
            clsBien.NhanVienTao = cboNhanVienTaoKhachHang.Text;
            // Trang is set to "1" here and then set again from the highlighted page button below.
            clsBien.Trang = "1";

            // The parent group is remembered only when pinning is ticked. Otherwise the pin is
            // cleared.
            if (chkGhimNhom.IsChecked == true)
            {
                // The pin stores the parent group's display text, not its gr_id.
                clsBien.GhimNhomKHCha = cboNhomKhachHangCha.Text;
            }
            else
            {
                clsBien.GhimNhomKHCha = "";
            }

            #endregion

            //Xử lý trang
            if (btnPage1.Background == System.Windows.Media.Brushes.BlueViolet)
            {
                // After the reset at the top of the method, btnPage1 holds the BlueViolet brush,
                // so this first test matches and Trang is set from textPage1, which holds "1".
                clsBien.Trang = textPage1.Text;
            }
            else if (btnPage2.Background == System.Windows.Media.Brushes.BlueViolet)
            {
                clsBien.Trang = textPage2.Text;
            }
            else if (btnPage3.Background == System.Windows.Media.Brushes.BlueViolet)
            {
                clsBien.Trang = textPage3.Text;
            }

            //Xử lý load dữ liệu theo trang
            try
            {
            // The page size is chosen by the exact text of cboPhanTrang. The five branches differ
            // only in the limit sent and the text saved to DuLieuToiDa. Text that matches none of
            // them makes no request, leaves txtTongSoDong and DuLieuToiDa unchanged, and the grid
            // is cleared with the empty kh.
            if (cboPhanTrang.Text == "10 bản ghi trên trang")
            {
                // A new HttpClient is created for this call and disposed when the using block
                // ends, so the Authorization header added below never carries over to a later
                // apply.
                using (var httpClient = new HttpClient())
                {
                    // page is fixed to 1 because a new filter always starts on the first page.
                    // The search text is URL-escaped, hour and minute boxes are joined as
                    // "hour:minute", and the date pickers' text is passed unchanged.
                    var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page="+ 1 +"&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + ttt + "&source=" + nguon_kh + "&groupParent=" + nhomCha + "&groupChild=" + nhomCon + "&empCharge=" + phuTrach + "&creater=" + tao;
                    // The token is sent as the raw Authorization value with no scheme prefix.
                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                    // The call is awaited through .Result, so the UI thread waits for the whole
                    // response before the grid updates.
                    var request = httpClient.GetAsync(url);

                    // The status code is not checked, so whatever body arrives is parsed as Root.
                    // A body that is not valid JSON makes JsonConvert throw, and the catch shows
                    // its message.
                    var response = JsonConvert.DeserializeObject<DanhSachKhachHang.clsKhachHang.Root>(request.Result.Content.ReadAsStringAsync().Result);
                    // A null deserialisation leaves the total text unchanged and the grid empty.
                    if (response != null)
                    {
                        // The number shown comes from response.total, not from counting the rows
                        // added below.
                        txtTongSoDong.Text = response.total.ToString();

                        // If data is null, enumerating it throws and the catch shows the message.
                        // By then txtTongSoDong has already been updated, while the grid keeps its
                        // earlier rows.
                        foreach (var item in response.data)
                        {
                            // Group, status and source codes are replaced in place with display
                            // names. A code with no match is left as it came.
                            foreach (var nhom in lstNhomKHConMacDinh)
                            {
                                // The loop has no break. After the first match the field holds a
                                // name, so a later entry with the same gr_id no longer matches and
                                // the first match's name is kept.
                                if (item.group_id == nhom.gr_id)
                                {
                                    item.group_id = nhom.gr_name;
                                }
                            }
                            // A status of "0" becomes "Chưa cập nhật" on the first non-matching
                            // entry. Later entries then compare against that text, which matches
                            // no id, so it stays.
                            foreach (var tinhTrang in lstTT)
                            {
                                if (item.status == tinhTrang.stt_id)
                                {
                                    item.status = tinhTrang.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var nguon in lstNguonKH)
                            {
                                // Source ids are turned into text for the comparison. For example,
                                // id 3 matches a resoure of "3", and the field becomes that
                                // source's value.
                                if (nguon.id.ToString() == item.resoure)
                                {
                                    item.resoure = nguon.value;
                                }
                                else if (item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                }
                            }
                            // Every row gets its own option lists for in-grid editing, built from
                            // the lookup lists loaded for this page.
                            item.DanhSachNguonKH = new List<string>();
                            item.DanhSachNhomKH = new List<string>();
                            item.DanhSachTinhTrang = new List<string>();

                            // Only statuses whose status flag is 1 are offered as choices, while
                            // the mapping above uses all of lstTT.
                            foreach (var item1 in lstTT)
                            {
                                if (item1.status == 1)
                                {
                                    item.DanhSachTinhTrang.Add(item1.stt_name);
                                }
                            }
                            // Every child group is offered, with no flag check like the one used
                            // for the status list.
                            foreach (var item2 in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(item2.gr_name);
                            }
                            // Sources are offered in lstNguonKH order, and the same names are used
                            // for the mapping above.
                            foreach (var item3 in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(item3.value);
                            }
                            // Creator, handover and responsible employee ids are matched against
                            // LstNV. Once an id is replaced by a name, later entries compare
                            // against the name.
                            foreach (var item4 in LstNV)
                            {
                                if (item.user_create_id == item4.ep_id)
                                {
                                    item.user_create_id = item4.ep_name;
                                }
                                if (item.user_handing_over_work == item4.ep_id)
                                {
                                    item.user_handing_over_work = item4.ep_name;
                                }
                                if (item.emp_id == item4.ep_id)
                                {
                                    item.emp_id = item4.ep_name;
                                }                                
                            }

                            // Runs after the lookup, so only "0" or null becomes "Chưa cập nhật".
                            // A non-zero id missing from LstNV stays as the raw id.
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
                            // Rows are added in the order the service returned them. kh reaches
                            // the grid only after the whole try completes.
                            kh.Add(item);
                        }
                    }
                }
                // Records the chosen page size so later paging uses the same limit.
                clsBien.DuLieuToiDa = "10 bản ghi trên trang";
            }
            else if (cboPhanTrang.Text == "20 bản ghi trên trang")
            {
                using (var httpClient = new HttpClient())
                {
                    // Same as the 10-per-page branch except limit=20.
                    var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + 1 + "&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + ttt + "&source=" + nguon_kh + "&groupParent=" + nhomCha + "&groupChild=" + nhomCon + "&empCharge=" + phuTrach + "&creater=" + tao;
                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                    // GetAsync starts the request here. It is waited on only when Result is read
                    // in the next statement, which is inside the try, so a network failure reaches
                    // the catch.
                    var request = httpClient.GetAsync(url);

                    var response = JsonConvert.DeserializeObject<DanhSachKhachHang.clsKhachHang.Root>(request.Result.Content.ReadAsStringAsync().Result);
                    if (response != null)
                    {
                        txtTongSoDong.Text = response.total.ToString();

                        foreach (var item in response.data)
                        {
                            foreach (var nhom in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == nhom.gr_id)
                                {
                                    item.group_id = nhom.gr_name;
                                }
                            }
                            // With an empty lstTT the loop body never runs, so even a status of
                            // "0" stays "0", because the "Chưa cập nhật" case exists only inside
                            // the loop.
                            foreach (var tinhTrang in lstTT)
                            {
                                if (item.status == tinhTrang.stt_id)
                                {
                                    item.status = tinhTrang.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            // The source loop behaves the same way: with an empty lstNguonKH, a
                            // resoure of "0" is shown as "0".
                            foreach (var nguon in lstNguonKH)
                            {
                                if (nguon.id.ToString() == item.resoure)
                                {
                                    item.resoure = nguon.value;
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
                            foreach (var item2 in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(item2.gr_name);
                            }
                            foreach (var item3 in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(item3.value);
                            }
                            // All three employee fields are checked in the same pass over LstNV,
                            // and each can match a different entry.
                            foreach (var item4 in LstNV)
                            {
                                if (item.user_create_id == item4.ep_id)
                                {
                                    item.user_create_id = item4.ep_name;
                                }
                                if (item.user_handing_over_work == item4.ep_id)
                                {
                                    item.user_handing_over_work = item4.ep_name;
                                }
                                if (item.emp_id == item4.ep_id)
                                {
                                    item.emp_id = item4.ep_name;
                                }
                            }

                            // A null field is compared with each ep_id before this check. If some
                            // LstNV entry has a null ep_id, the field takes that entry's name.
                            // Otherwise it reaches this check and becomes "Chưa cập nhật".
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
                    }
                }
                // This is saved only after the request and the mapping finish inside the try, so a
                // failure in this branch leaves the previous page size in DuLieuToiDa.
                clsBien.DuLieuToiDa = "20 bản ghi trên trang";
            }
            else if (cboPhanTrang.Text == "30 bản ghi trên trang")
            {
                using (var httpClient = new HttpClient())
                {
                    // Same as the 10-per-page branch except limit=30.
                    var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + 1 + "&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + ttt + "&source=" + nguon_kh + "&groupParent=" + nhomCha + "&groupChild=" + nhomCon + "&empCharge=" + phuTrach + "&creater=" + tao;
                    // dt.token is read at click time, so a token replaced elsewhere on the page is
                    // used on the next apply.
                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var request = httpClient.GetAsync(url);

                    var response = JsonConvert.DeserializeObject<DanhSachKhachHang.clsKhachHang.Root>(request.Result.Content.ReadAsStringAsync().Result);
                    if (response != null)
                    {
                        txtTongSoDong.Text = response.total.ToString();

                        foreach (var item in response.data)
                        {
                            foreach (var nhom in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == nhom.gr_id)
                                {
                                    item.group_id = nhom.gr_name;
                                }
                            }
                            // Status ids and stt_id are compared as strings, so "05" does not
                            // match "5" and would be left as the raw text.
                            foreach (var tinhTrang in lstTT)
                            {
                                if (item.status == tinhTrang.stt_id)
                                {
                                    item.status = tinhTrang.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var nguon in lstNguonKH)
                            {
                                if (nguon.id.ToString() == item.resoure)
                                {
                                    item.resoure = nguon.value;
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
                            foreach (var item2 in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(item2.gr_name);
                            }
                            foreach (var item3 in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(item3.value);
                            }
                            // The lookup scans all of LstNV for every row. For example, 30 rows
                            // and 200 employees make 6,000 iterations, each checking all three
                            // fields.
                            foreach (var item4 in LstNV)
                            {
                                if (item.user_create_id == item4.ep_id)
                                {
                                    item.user_create_id = item4.ep_name;
                                }
                                if (item.user_handing_over_work == item4.ep_id)
                                {
                                    item.user_handing_over_work = item4.ep_name;
                                }
                                if (item.emp_id == item4.ep_id)
                                {
                                    item.emp_id = item4.ep_name;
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
                    }
                }
                clsBien.DuLieuToiDa = "30 bản ghi trên trang";
            }
            else if (cboPhanTrang.Text == "40 bản ghi trên trang")
            {
                using (var httpClient = new HttpClient())
                {
                    // Same as the 10-per-page branch except limit=40.
                    var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + 1 + "&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + ttt + "&source=" + nguon_kh + "&groupParent=" + nhomCha + "&groupChild=" + nhomCon + "&empCharge=" + phuTrach + "&creater=" + tao;
                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var request = httpClient.GetAsync(url);

                    var response = JsonConvert.DeserializeObject<DanhSachKhachHang.clsKhachHang.Root>(request.Result.Content.ReadAsStringAsync().Result);
                    if (response != null)
                    {
                        // The total is shown as soon as the reply parses, before any row is
                        // processed or added to kh.
                        txtTongSoDong.Text = response.total.ToString();

                        foreach (var item in response.data)
                        {
                            foreach (var nhom in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == nhom.gr_id)
                                {
                                    item.group_id = nhom.gr_name;
                                }
                            }
                            foreach (var tinhTrang in lstTT)
                            {
                                if (item.status == tinhTrang.stt_id)
                                {
                                    item.status = tinhTrang.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var nguon in lstNguonKH)
                            {
                                if (nguon.id.ToString() == item.resoure)
                                {
                                    item.resoure = nguon.value;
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
                            foreach (var item2 in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(item2.gr_name);
                            }
                            foreach (var item3 in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(item3.value);
                            }
                            // The mapping replaces ids in the row object itself, so kh holds rows
                            // whose id fields now carry names instead of ids.
                            foreach (var item4 in LstNV)
                            {
                                if (item.user_create_id == item4.ep_id)
                                {
                                    item.user_create_id = item4.ep_name;
                                }
                                if (item.user_handing_over_work == item4.ep_id)
                                {
                                    item.user_handing_over_work = item4.ep_name;
                                }
                                if (item.emp_id == item4.ep_id)
                                {
                                    item.emp_id = item4.ep_name;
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
                    }
                }
                clsBien.DuLieuToiDa = "40 bản ghi trên trang";
            }
            else if (cboPhanTrang.Text == "50 bản ghi trên trang")
            {
                using (var httpClient = new HttpClient())
                {
                    // Same as the 10-per-page branch except limit=50.
                    var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + 1 + "&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + ttt + "&source=" + nguon_kh + "&groupParent=" + nhomCha + "&groupChild=" + nhomCon + "&empCharge=" + phuTrach + "&creater=" + tao;
                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var request = httpClient.GetAsync(url);

                    var response = JsonConvert.DeserializeObject<DanhSachKhachHang.clsKhachHang.Root>(request.Result.Content.ReadAsStringAsync().Result);
                    if (response != null)
                    {
                        txtTongSoDong.Text = response.total.ToString();

                        foreach (var item in response.data)
                        {
                            foreach (var nhom in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == nhom.gr_id)
                                {
                                    item.group_id = nhom.gr_name;
                                }
                            }
                            foreach (var tinhTrang in lstTT)
                            {
                                if (item.status == tinhTrang.stt_id)
                                {
                                    item.status = tinhTrang.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var nguon in lstNguonKH)
                            {
                                if (nguon.id.ToString() == item.resoure)
                                {
                                    item.resoure = nguon.value;
                                }
                                else if (item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                }
                            }
                            // Any option lists the row held before this point are replaced by new
                            // empty lists, which are then filled from the page's lookup lists.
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
                            foreach (var item2 in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(item2.gr_name);
                            }
                            foreach (var item3 in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(item3.value);
                            }
                            foreach (var item4 in LstNV)
                            {
                                if (item.user_create_id == item4.ep_id)
                                {
                                    item.user_create_id = item4.ep_name;
                                }
                                if (item.user_handing_over_work == item4.ep_id)
                                {
                                    item.user_handing_over_work = item4.ep_name;
                                }
                                if (item.emp_id == item4.ep_id)
                                {
                                    item.emp_id = item4.ep_name;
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
                    }
                }
                clsBien.DuLieuToiDa = "50 bản ghi trên trang";
            }
            }
            catch (Exception ex)
            {
                // A failed request or an unreadable reply is shown, and the grid and the filter
                // panel stay as they were.
                MessageBox.Show(ex.Message);
                // clsBien already holds the new filter values and Trang "1", because they were
                // stored before the request. Only the grid, the total text in most failures and
                // the open filter panel keep their earlier state.
                return;
            }

            // ToList hands the grid a new list instance, so the binding refreshes even when the
            // contents look the same.
            dgv.ItemsSource = kh.ToList();
            // The filter panel closes once results are shown, and the main horizontal scrollbar is
            // turned on for the wide grid.
            pnlBoLoc.Visibility = Visibility.Collapsed;
            // When Main is null, only the scrollbar step is skipped. The grid has already been
            // replaced and the panel closed.
            if (Main != null)
                Main.scrollMain.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
        }
    }
}
