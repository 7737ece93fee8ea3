/*
 * Applies the customer filter panel and reloads the first page of the customer grid. It turns the
 * displayed choices into ids using lookup lists held on the form: sources, parent groups, child
 * groups, statuses and staff. It copies the choices into clsBien fields, requests page 1 from the
 * listCustomer endpoint with the chosen page size, and turns the ids in each returned row back
 * into display names. The rows are collected in kh and then bound to dgv. The lookup lists must be
 * filled before this handler runs; otherwise every filter is sent empty and the rows keep their
 * raw ids.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Properties;
using AppCRM.Views.KhachHang.NhomKhachHang;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using System.Net;
using System.Windows.Threading;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    public partial class frmCustomer : Window
    {
        /// <summary>
        /// Runs the whole apply step synchronously on the UI thread. It resets the paging controls,
        /// resolves the filter ids, stores the filter state in clsBien, then makes one blocking
        /// HTTP call and maps the rows. Any exception from the request or the mapping is caught,
        /// shown, and ends the handler before the grid is rebound.
        /// </summary>
        private void btnApDung_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // kh is replaced before the request. If the request then fails, kh is already empty,
            // but dgv still shows its previous ItemsSource because the catch returns before
            // rebinding.
            kh = new List<clsKhachHang.KhachHang>();
            // Paging goes back to the first window of page buttons. The labels become 1 to 3, page
            // 1 gets the highlight brush, and the first-page and back buttons are hidden because
            // no page comes before page 1.
            textPage1.Text = "1";
            textPage2.Text = "2";
            textPage3.Text = "3";
            btnPage1.Background = Brushes.BlueViolet;
            btnPage2.Background = Brushes.White;
            btnPage3.Background = Brushes.White;
            btnDau.Visibility = Visibility.Collapsed;
            btnLui1.Visibility = Visibility.Collapsed;


            // An empty string means "no filter" for its query parameter. Each value stays empty
            // when its combo text matches no entry in the lookup list.
            string NguonKH = "";
            string NhomKhCha = "";
            string NhomKHCon = "";

            // The source combo shows names, so the id is found by comparing its text with each
            // entry's value. If two entries share a value, the last one wins. clsBien keeps the
            // displayed name next to the id sent in the query.
            foreach (var nguon in lstNguonKH)
            {
                if (cboNguonKhachHang.Text == nguon.value)
                {
                    NguonKH = nguon.id.ToString();
                    clsBien.NguonKH = nguon.value;
                }
            }

            NhomKhCha = "";
            NhomKHCon = "";
            // The parent group is resolved by gr_name against lstNhomKH, and its gr_id is sent as
            // groupParent.
            foreach (var item in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == item.gr_name)
                {
                    NhomKhCha = item.gr_id;
                    clsBien.NhomKhCha = item.gr_name;
                }
            }

            // The child group is resolved against lstNhomKHConMacDinh. The same list is used
            // further down to turn each row's group_id back into a name.
            foreach (var item in lstNhomKHConMacDinh)
            {
                if (cboNhomKhachHangCon.Text == item.gr_name)
                {
                    NhomKHCon = item.gr_id;
                    clsBien.NhomKHCon = item.gr_name;
                }
            }

            // The staff id is taken from the text before the first ")" and after the last "(" in
            // that part. For example, "Staff (15)" splits on ')' into "Staff (15" and "", and then
            // on '(' into "Staff " and "15", so idNVPT is "15". Text with no parentheses passes
            // through whole, which is how "Tất cả" reaches the check below.
            string[] NVPT = cboNhanVienPhuTrach.Text.Split(Convert.ToChar(")"));
            string NVPT1 = NVPT[0];
            string[] NVPT2 = NVPT1.Split(Convert.ToChar("("));
            string idNVPT = NVPT2[NVPT2.Length - 1];
            // "Tất cả" means no staff filter, so the empCharge parameter is sent empty.
            if (idNVPT == "Tất cả")
            {
                idNVPT = "";
                clsBien.NhanVienPT = "Tất cả";
            }

            // The creator combo is parsed by the same rule, and the result is sent as the creater
            // parameter. "Tất cả" again turns into an empty id.
            string[] NTKH = cboNhanVienTaoKhachHang.Text.Split(Convert.ToChar(")"));
            string NTKH1 = NTKH[0];
            string[] NTKH2 = NTKH1.Split(Convert.ToChar("("));
            string idNTKH = NTKH2[NTKH2.Length - 1];
            if (idNTKH == "Tất cả")
            {
                idNTKH = "";
                clsBien.NhanVienTao = "Tất cả";
            }

            // The selected status names come from clsBien.listTinhTrang, and each name is matched
            // against lstTT by stt_name to get its stt_id. The ids follow the order of lstTT, not
            // the order of selection. A name listed twice in clsBien.listTinhTrang adds its id
            // twice.
            List<string> listTT = new List<string>();
            foreach (var tt in lstTT)
            {
                foreach (var item in clsBien.listTinhTrang)
                {
                    if (item == tt.stt_name)
                    {
                        listTT.Add(tt.stt_id);
                    }
                }
            }

            // The ids are joined with commas and the trailing comma is removed. For example, "2"
            // and "5" give "2,5," and then "2,5". The Remove call sits under the Count check, so
            // it never runs on an empty string; Remove(-1) would throw. With no selected status,
            // strTT stays "" and the status parameter goes out empty.
            string strTT = "";
            if(listTT.Count > 0)
            {
                foreach (var item in listTT)
                {
                    strTT += item + ",";
                }
                strTT = strTT.Remove(strTT.Length - 1);
            }

            

            // The filter inputs are copied into clsBien exactly as they appear on screen. The
            // staff fields are assigned here, after the "Tất cả" assignments above, so they end up
            // holding the full combo text, such as "Staff (15)", rather than the parsed id.
            clsBien.Gio1 = textGio1.Text;
            clsBien.Gio2 = textGio2.Text;
            clsBien.Phut1 = textPhut1.Text;
            clsBien.Phut2 = textPhut2.Text;
            clsBien.DateTuNgay = dtpTuNgay.Text;
            clsBien.DateDenNgay = dtpDenNgay.Text;
            clsBien.NhanVienPT = cboNhanVienPhuTrach.Text;
            clsBien.NhanVienTao = cboNhanVienTaoKhachHang.Text;
            // The current page is stored as "1" first, and the highlight check below then sets it
            // from the page label.
            clsBien.Trang = "1";
            // The parent group name is pinned into clsBien only while chkGhimNhom is checked.
            // Otherwise the stored pin is cleared.
            if(chkGhimNhom.IsChecked == true)
            {
                clsBien.GhimNhomKHCha = cboNhomKhachHangCha.Text;
            }
            else
            {
                clsBien.GhimNhomKHCha = "";
            }

            // The page number comes from whichever page button carries the highlight brush. Page 1
            // was given that brush at the top of this handler, so this chain is expected to store
            // textPage1.Text, which is "1". That matches the page=1 hard-coded in every request
            // below.
            if (btnPage1.Background == Brushes.BlueViolet)
            {
                clsBien.Trang = textPage1.Text;
            }
            else if (btnPage2.Background == Brushes.BlueViolet)
            {
                clsBien.Trang = textPage2.Text;
            }
            else if (btnPage3.Background == Brushes.BlueViolet)
            {
                clsBien.Trang = textPage3.Text;
            }

            // Every step from here on can throw: building the request, the blocking wait, the
            // status check, deserializing, and translating rows. Each of these failures lands in
            // the single catch at the end.
            try
            {
            // The page-size text picks one of five branches. They differ only in the limit value
            // and the label stored in DuLieuToiDa. Text that matches none of the five sends no
            // request. The grid then gets the empty kh and the panel still closes.
            if (cboPhanTrang.Text == "10 bản ghi trên trang")
            {
                // A new HttpClient is created for this click and disposed when the using block
                // ends.
                using (var httpClient = new HttpClient())
                {
                    // Only the search box is escaped, with Uri.EscapeDataString; every other value
                    // is appended as it stands. Hours and minutes are joined as H:M. For example,
                    // textGio1 "08" and textPhut1 "30" give startHour=08:30. The dates are the
                    // date pickers' displayed text.
                    var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + strTT + "&source=" + NguonKH + "&groupParent=" + NhomKhCha + "&groupChild=" + NhomKHCon + "&empCharge=" + idNVPT + "&creater=" + idNTKH;

                    // The token is added as the raw Authorization header value. No scheme prefix
                    // is added here.
                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                    // Reading task.Result blocks the UI thread until the reply arrives.
                    // EnsureSuccessStatusCode throws for a non-success status. A transport failure
                    // surfaces from Result wrapped in an AggregateException, so the message shown
                    // may be the wrapper's general text.
                    var task = httpClient.GetAsync(url);
                    var response = JsonConvert.DeserializeObject<clsKhachHang.Root>(task.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                    // A null deserialization result skips all row handling. txtTongSoDong then
                    // keeps its old value, and kh stays empty.
                    if (response != null)
                    {
                        // The count shown is the response's total field. It is not the number of
                        // rows in data, which is at most the requested limit.
                        txtTongSoDong.Text = response.total.ToString();
                        foreach (var item in response.data)
                        {
                            // group_id is overwritten in place with the child group's name when an
                            // id matches. An id not found in lstNhomKHConMacDinh is left as the
                            // server sent it.
                            foreach (var nh in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == nh.gr_id)
                                {
                                    item.group_id = nh.gr_name;
                                }
                            }

                            // A status id becomes its stt_name. The "0" test sits inside the loop,
                            // so "0" turns into "Chưa cập nhật" only when lstTT has at least one
                            // entry. An id that matches no entry keeps its raw value.
                            foreach (var tt in lstTT)
                            {
                                if (item.status == tt.stt_id)
                                {
                                    item.status = tt.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            // The source field resoure follows the same rule against lstNguonKH,
                            // comparing it with each id's ToString form. "0" becomes the
                            // placeholder, and unknown ids stay raw.
                            foreach (var ng in lstNguonKH)
                            {
                                if (ng.id.ToString() == item.resoure)
                                {
                                    item.resoure = ng.value;
                                }
                                else if (item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                }
                            }

                            // Each row gets its own new option lists, rebuilt on every apply. The
                            // status list holds only entries whose status flag is 1, while the
                            // group and source lists take every entry.
                            item.DanhSachNguonKH = new List<string>();
                            item.DanhSachNhomKH = new List<string>();
                            item.DanhSachTinhTrang = new List<string>();
                            foreach (var tt in lstTT)
                            {
                                if (tt.status == 1)
                                {
                                    item.DanhSachTinhTrang.Add(tt.stt_name);
                                }
                            }

                            foreach (var nh in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(nh.gr_name);
                            }

                            foreach (var ng in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(ng.value);
                            }

                            // Each of the three staff fields is compared with every ep_id, and a
                            // match is replaced by ep_name. The fields are checked independently,
                            // so one employee can fill more than one field.
                            foreach (var nv in LstNV)
                            {
                                if (item.user_create_id == nv.ep_id)
                                {
                                    item.user_create_id = nv.ep_name;
                                }

                                if (item.user_handing_over_work == nv.ep_id)
                                {
                                    item.user_handing_over_work = nv.ep_name;
                                }

                                if (item.emp_id == nv.ep_id)
                                {
                                    item.emp_id = nv.ep_name;
                                }
                            }

                            // The placeholders are applied after the name mapping, so only values
                            // still "0" or null get "Chưa cập nhật". Any other unmatched id stays
                            // as a bare id.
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

                            // The row is added only after translation, so kh holds display text
                            // where the server sent ids.
                            kh.Add(item);
                        }
                    }

                }

                // The page-size label is stored only after the request and mapping finish. A
                // failure jumps to the catch first, leaving DuLieuToiDa unchanged.
                clsBien.DuLieuToiDa = "10 bản ghi trên trang";
            }
            else if (cboPhanTrang.Text == "20 bản ghi trên trang")
            {
                using (var httpClient = new HttpClient())
                {
                    // This branch does the same as the 10-row one, except that it asks for
                    // limit=20.
                    var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + strTT + "&source=" + NguonKH + "&groupParent=" + NhomKhCha + "&groupChild=" + NhomKHCon + "&empCharge=" + idNVPT + "&creater=" + idNTKH;
                    // Same raw-token header and blocking request as in the 10-row branch.
                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var task = httpClient.GetAsync(url);
                    var response = JsonConvert.DeserializeObject<clsKhachHang.Root>(task.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                    if (response != null)
                    {
                        txtTongSoDong.Text = response.total.ToString();
                        foreach (var item in response.data)
                        {
                            foreach (var nh in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == nh.gr_id)
                                {
                                    item.group_id = nh.gr_name;
                                }
                            }

                            foreach (var tt in lstTT)
                            {
                                if (item.status == tt.stt_id)
                                {
                                    item.status = tt.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var ng in lstNguonKH)
                            {
                                if (ng.id.ToString() == item.resoure)
                                {
                                    item.resoure = ng.value;
                                }
                                else if (item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                }
                            }

                            item.DanhSachNguonKH = new List<string>();
                            item.DanhSachNhomKH = new List<string>();
                            item.DanhSachTinhTrang = new List<string>();
                            foreach (var tt in lstTT)
                            {
                                if (tt.status == 1)
                                {
                                    item.DanhSachTinhTrang.Add(tt.stt_name);
                                }
                            }

                            foreach (var nh in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(nh.gr_name);
                            }

                            foreach (var ng in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(ng.value);
                            }

                            foreach (var nv in LstNV)
                            {
                                if (item.user_create_id == nv.ep_id)
                                {
                                    item.user_create_id = nv.ep_name;
                                }

                                if (item.user_handing_over_work == nv.ep_id)
                                {
                                    item.user_handing_over_work = nv.ep_name;
                                }

                                if (item.emp_id == nv.ep_id)
                                {
                                    item.emp_id = nv.ep_name;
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

                // This records the 20-row choice once the rows have been loaded.
                clsBien.DuLieuToiDa = "20 bản ghi trên trang";
            }
            else if(cboPhanTrang.Text == "30 bản ghi trên trang")
            {
                using (var httpClient = new HttpClient())
                {
                    // Same query as above, with limit=30.
                    var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + strTT + "&source=" + NguonKH + "&groupParent=" + NhomKhCha + "&groupChild=" + NhomKHCon + "&empCharge=" + idNVPT + "&creater=" + idNTKH;
                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var task = httpClient.GetAsync(url);
                    var response = JsonConvert.DeserializeObject<clsKhachHang.Root>(task.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                    if (response != null)
                    {
                        txtTongSoDong.Text = response.total.ToString();
                        foreach (var item in response.data)
                        {
                            foreach (var nh in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == nh.gr_id)
                                {
                                    item.group_id = nh.gr_name;
                                }
                            }

                            foreach (var tt in lstTT)
                            {
                                if (item.status == tt.stt_id)
                                {
                                    item.status = tt.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var ng in lstNguonKH)
                            {
                                if (ng.id.ToString() == item.resoure)
                                {
                                    item.resoure = ng.value;
                                }
                                else if (item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                }
                            }

                            item.DanhSachNguonKH = new List<string>();
                            item.DanhSachNhomKH = new List<string>();
                            item.DanhSachTinhTrang = new List<string>();
                            foreach (var tt in lstTT)
                            {
                                if (tt.status == 1)
                                {
                                    item.DanhSachTinhTrang.Add(tt.stt_name);
                                }
                            }

                            foreach (var nh in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(nh.gr_name);
                            }

                            foreach (var ng in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(ng.value);
                            }

                            foreach (var nv in LstNV)
                            {
                                if (item.user_create_id == nv.ep_id)
                                {
                                    item.user_create_id = nv.ep_name;
                                }

                                if (item.user_handing_over_work == nv.ep_id)
                                {
                                    item.user_handing_over_work = nv.ep_name;
                                }

                                if (item.emp_id == nv.ep_id)
                                {
                                    item.emp_id = nv.ep_name;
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

                // This records the 30-row choice after a successful load.
                clsBien.DuLieuToiDa = "30 bản ghi trên trang";
            }
            else if (cboPhanTrang.Text == "40 bản ghi trên trang")
            {
                using (var httpClient = new HttpClient())
                {
                    // Same query as above, with limit=40.
                    var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + strTT + "&source=" + NguonKH + "&groupParent=" + NhomKhCha + "&groupChild=" + NhomKHCon + "&empCharge=" + idNVPT + "&creater=" + idNTKH;

                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var task = httpClient.GetAsync(url);
                    var response = JsonConvert.DeserializeObject<clsKhachHang.Root>(task.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                    if (response != null)
                    {
                        txtTongSoDong.Text = response.total.ToString();
                        foreach (var item in response.data)
                        {
                            foreach (var nh in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == nh.gr_id)
                                {
                                    item.group_id = nh.gr_name;
                                }
                            }

                            foreach (var tt in lstTT)
                            {
                                if (item.status == tt.stt_id)
                                {
                                    item.status = tt.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var ng in lstNguonKH)
                            {
                                if (ng.id.ToString() == item.resoure)
                                {
                                    item.resoure = ng.value;
                                }
                                else if (item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                }
                            }

                            item.DanhSachNguonKH = new List<string>();
                            item.DanhSachNhomKH = new List<string>();
                            item.DanhSachTinhTrang = new List<string>();
                            foreach (var tt in lstTT)
                            {
                                if (tt.status == 1)
                                {
                                    item.DanhSachTinhTrang.Add(tt.stt_name);
                                }
                            }

                            foreach (var nh in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(nh.gr_name);
                            }

                            foreach (var ng in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(ng.value);
                            }

                            foreach (var nv in LstNV)
                            {
                                if (item.user_create_id == nv.ep_id)
                                {
                                    item.user_create_id = nv.ep_name;
                                }

                                if (item.user_handing_over_work == nv.ep_id)
                                {
                                    item.user_handing_over_work = nv.ep_name;
                                }

                                if (item.emp_id == nv.ep_id)
                                {
                                    item.emp_id = nv.ep_name;
                                }
                            }

                            if(item.user_create_id == "0" || item.user_create_id == null)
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

                // This records the 40-row choice after a successful load.
                clsBien.DuLieuToiDa = "40 bản ghi trên trang";
            }
            else if(cboPhanTrang.Text == "50 bản ghi trên trang")
            {
                using (var httpClient = new HttpClient())
                {
                    // Same query as above, with limit=50, the largest page size handled here.
                    var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + strTT + "&source=" + NguonKH + "&groupParent=" + NhomKhCha + "&groupChild=" + NhomKHCon + "&empCharge=" + idNVPT + "&creater=" + idNTKH;

                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var task = httpClient.GetAsync(url);
                    var response = JsonConvert.DeserializeObject<clsKhachHang.Root>(task.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                    if (response != null)
                    {
                        txtTongSoDong.Text = response.total.ToString();
                        foreach (var item in response.data)
                        {
                            foreach (var nh in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == nh.gr_id)
                                {
                                    item.group_id = nh.gr_name;
                                }
                            }

                            foreach (var tt in lstTT)
                            {
                                if (item.status == tt.stt_id)
                                {
                                    item.status = tt.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var ng in lstNguonKH)
                            {
                                if (ng.id.ToString() == item.resoure)
                                {
                                    item.resoure = ng.value;
                                }
                                else if(item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                }
                            }

                            item.DanhSachNguonKH = new List<string>();
                            item.DanhSachNhomKH = new List<string>();
                            item.DanhSachTinhTrang = new List<string>();
                            foreach (var tt in lstTT)
                            {
                                if (tt.status == 1)
                                {
                                    item.DanhSachTinhTrang.Add(tt.stt_name);
                                }
                            }

                            foreach (var nh in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(nh.gr_name);
                            }

                            foreach (var ng in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(ng.value);
                            }

                            foreach (var nv in LstNV)
                            {
                                if (item.user_create_id == nv.ep_id)
                                {
                                    item.user_create_id = nv.ep_name;
                                }

                                if (item.user_handing_over_work == nv.ep_id)
                                {
                                    item.user_handing_over_work = nv.ep_name;
                                }

                                if (item.emp_id == nv.ep_id)
                                {
                                    item.emp_id = nv.ep_name;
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

                // This records the 50-row choice after a successful load.
                clsBien.DuLieuToiDa = "50 bản ghi trên trang";
            }
            }
            catch (Exception ex)
            {
                // A failed request or an unreadable reply is shown, and the filter panel stays open.
                MessageBox.Show(ex.Message);
                // Returning skips the rebinding below. By this point kh has already been emptied,
                // the paging buttons reset and the clsBien filter values overwritten, even though
                // the grid still shows the earlier rows.
                return;
            }

            // ToList hands the grid a new list instance each time, so ItemsSource always changes
            // reference and the grid rebinds to the translated rows. After that the filter panel
            // is hidden and the horizontal scrollbar of Main.scrollMain is switched on.
            dgv.ItemsSource = kh.ToList();
            pnlBoLoc.Visibility = Visibility.Collapsed;
            Main.scrollMain.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Visible;
        }
    }
}
