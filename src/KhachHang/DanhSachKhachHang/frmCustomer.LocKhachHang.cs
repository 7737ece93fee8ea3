/*
 * Loads customers from the listCustomer endpoint into the dgv grid, either filtered by the values
 * saved in clsBien or with every saved filter reset first. LocKhachHang copies the saved values
 * into the filter controls. It resolves the chosen source, groups, staff and statuses to ids
 * through the form's lookup lists, sends a query for one of five page sizes, and then lays out the
 * page buttons. Both methods wait for the response and replace id fields in each returned row with
 * display names from those lookup lists. They give each row its own option lists and collect the
 * rows in the shared lst field before binding the grid. Filters and row fields resolve only
 * against what the lookup lists hold at call time, and each method stops dispatcherTimer and hides
 * LoadKH right after it binds the grid.
 */
using AppCRM.Properties;
using Microsoft.Win32;
using Newtonsoft.Json;
using QRCoder;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using static AppCRM.Views.KhachHang.TinhTrangKhachHang.clsTinhTrangKhachHang;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    /// <summary>
    /// Interaction logic for frmCustomer.xaml
    /// </summary>
    public partial class frmCustomer : Window
    {
        /// <summary>
        /// Takes no arguments and returns nothing. Every input comes from clsBien and from the
        /// lookup lists lstNguonKH, lstNhomKH, lstNhomKHConMacDinh, lstTT and LstNV, and every
        /// output goes to controls and the lst field. If a lookup list is empty, the matching
        /// filter is sent blank and the matching row field keeps its raw id. The calling thread
        /// waits on the request, so nothing else runs on it until the response has been read.
        /// </summary>
        private void LocKhachHang()
        {
            // The list is recreated so that rows from an earlier load do not accumulate across
            // filter runs.
            lst = new List<clsKhachHang.KhachHang>();
            // get filter
            textGio1.Text = clsBien.Gio1;
            textPhut1.Text = clsBien.Phut1;

            // Hours and minutes are kept as separate strings. The query joins each pair with a
            // colon and checks neither part, so Gio1 "8" and Phut1 "5" go out as startHour=8:5.
            textGio2.Text = clsBien.Gio2;
            textPhut2.Text = clsBien.Phut2;

            // The query reads dtpTuNgay.Text and dtpDenNgay.Text back from the pickers rather than
            // using these clsBien strings directly. The dates sent are whatever text the pickers
            // hold at that point.
            dtpTuNgay.Text = clsBien.DateTuNgay;
            dtpDenNgay.Text = clsBien.DateDenNgay;

            // An empty saved page size falls back to the 10-row label, which the branch below must
            // match exactly.
            if (clsBien.DuLieuToiDa == "")
            {
                cboPhanTrang.Text = "10 bản ghi trên trang";

            }
            else
            {
                // A saved value must equal one of the five labels tested below, character for
                // character. Any other text leads to no request at all.
                cboPhanTrang.Text = clsBien.DuLieuToiDa;

            }

            // The combos receive saved display texts, not ids. The lookups below turn the source
            // and group texts back into ids by exact match, and the staff texts are parsed for an
            // id in parentheses.
            cboNguonKhachHang.Text = clsBien.NguonKH;
            cboNhanVienPhuTrach.Text = clsBien.NhanVienPT;
            cboNhomKhachHangCha.Text = clsBien.NhomKhCha;
            cboNhomKhachHangCon.Text = clsBien.NhomKHCon;
            cboNhanVienTaoKhachHang.Text = clsBien.NhanVienTao;

            // Of all the values put into the query, only the search text is URL-escaped, so spaces
            // or an ampersand typed into the search cannot split the query string.
            tbSearch.Text = clsBien.TimKiem;

            string stt_id_nguonkh = "";
            // When several sources share a display value, the last match wins. No match leaves the
            // id empty, and an empty id sends no source filter.
            foreach (var item in lstNguonKH)
            {
                // This is ordinal string equality, so any difference in case, accents or spacing
                // between the combo text and item.value counts as no match.
                if (cboNguonKhachHang.Text == item.value)
                {
                    stt_id_nguonkh = item.id.ToString();
                }
            }

            // Both group ids start empty. A "Tất cả" or unmatched text therefore sends no group
            // filter, unless some list entry carries that exact name.
            string gr_id_nhomcha = "";
            string gr_id_nhomcon = "";
            // The parent group resolves against lstNhomKH, while the child group below resolves
            // against lstNhomKHConMacDinh. The two lists are separate.
            foreach (var item in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == item.gr_name)
                {
                    // gr_id is copied as it stands, with no ToString, unlike the numeric source id
                    // above.
                    gr_id_nhomcha = item.gr_id;
                }
            }
            foreach (var item in lstNhomKHConMacDinh)
            {
                // lstNhomKHConMacDinh is also the list used later to relabel each row's group_id
                // and fill its group options, so the child-group filter and the grid display share
                // one list.
                if (cboNhomKhachHangCon.Text == item.gr_name)
                {
                    gr_id_nhomcon = item.gr_id;
                }
            }

            // The staff combo text is expected to look like "Name (ID)". Cutting at ")" and then
            // taking the last piece after "(" gives the ID. For example, "An (57)" becomes "An
            // (57" and then "57". Text with no parentheses passes through whole, so the "Tất cả"
            // option arrives here unchanged.
            string[] empCharge = cboNhanVienPhuTrach.Text.Split(Convert.ToChar(")"));
            // Split returns at least one element, so index 0 exists even for empty text. An empty
            // combo gives "" here, and the staff filter stays blank.
            string empChargeFirst = empCharge[0];
            string[] empChargeParts = empChargeFirst.Split(Convert.ToChar("("));
            // Length - 1 is at least 0 for the same reason. A name that itself contains
            // parentheses changes the result: "An (B) (57)" is cut at the first ")" to "An (B",
            // and the ID comes out as "B".
            string empCharge_ID = empChargeParts[empChargeParts.Length - 1];
            // "Tất cả" means no staff filter, and an empty value leaves the empCharge parameter
            // blank in the query.
            if (empCharge_ID == "Tất cả")
            {
                empCharge_ID = "";
            }
            // This uses the same "Name (ID)" parsing as the staff-in-charge combo above, applied
            // to the creator combo.
            string[] creater = cboNhanVienTaoKhachHang.Text.Split(Convert.ToChar(")"));
            string createrFirst = creater[0];
            string[] createrParts = createrFirst.Split(Convert.ToChar("("));
            string creater_ID = createrParts[createrParts.Length - 1];
            // "Tất cả" means no creator filter, and an empty value leaves the creater parameter
            // blank.
            if (creater_ID == "Tất cả")
            {
                creater_ID = "";
            }

            // This maps each saved status name back to its stt_id. Names that match nothing in
            // lstTT are dropped, and a name listed twice in lstTT adds its id twice.
            List<string> listsIDTT = new List<string>();
            // The outer loop runs over lstTT, so ids come out in lstTT order, not in saved order.
            // For example, saved ["B","A"] with lstTT holding A=3 then B=7 yields 3 then 7.
            foreach (var item in lstTT)
            {
                foreach (var tt in clsBien.listTinhTrang)
                {
                    if (tt == item.stt_name)
                    {
                        // A status saved twice in clsBien.listTinhTrang also adds its id twice,
                        // because each saved entry is compared on its own.
                        listsIDTT.Add(item.stt_id);
                    }
                }
            }
            // The ids are joined with commas and the trailing comma is removed. For example, ids 3
            // and 7 give "3,"+"7," and then "3,7". With no ids the loop and Remove are skipped, so
            // the status parameter is sent empty rather than Remove being called with -1.
            string statuss = "";
            if (listsIDTT.Count > 0)
            {
                foreach (var item in listsIDTT)
                {
                    statuss += item + ",";
                }
                statuss = statuss.Remove(statuss.Length - 1);
            }

            // The page size is chosen by exact combo text. Text that matches none of the five
            // labels sends no request, so the grid is bound to the empty list created at the
            // start.
            if (cboPhanTrang.Text == "10 bản ghi trên trang")
            {
                // A new HttpClient is created for this request and disposed when the using block
                // ends, so no header carries over from one call to the next.
                using (var client = new HttpClient())
                {
                    // The query is built by plain concatenation, with the search text URL-escaped
                    // and the other combo and text box values inserted as they stand. The hours are
                    // sent as hour:minute, so empty hour and minute boxes send a lone ":".
                    var urlLoadKhachHang = AppCRM.Properties.Resources.URL + "listCustomer" + "?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + clsBien.Trang + "&limit=" + "10" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + statuss + "&source=" + stt_id_nguonkh + "&groupParent=" + gr_id_nhomcha + "&groupChild=" + gr_id_nhomcon + "&empCharge=" + empCharge_ID + "&creater=" + creater_ID;
                    // dt.token is used as the whole header value, and no scheme prefix is added
                    // here.
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    // A network failure comes out of .Result as an AggregateException, and a
                    // non-success status throws HttpRequestException from EnsureSuccessStatusCode.
                    // Either way the method ends here, leaving the grid, page buttons, filter
                    // panel and loading indicator as they were.
                    var responseTask = client.GetAsync(urlLoadKhachHang);
                    // .Result blocks the calling thread until the response body has been read. An
                    // empty or "null" body deserializes to null, and the null check below handles
                    // that case.
                    var customer = JsonConvert.DeserializeObject<clsKhachHang.Root>(responseTask.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);

                    // A null body skips all row handling. lst stays empty, txtTongSoDong keeps its
                    // previous value, and the grid is still bound below, to an empty list.
                    if (customer != null)
                    {
                        // The count shown comes from the response's total field, not from
                        // lst.Count, so it can differ from the number of rows on screen.
                        txtTongSoDong.Text = customer.total.ToString();
                        // Each row is relabeled in place and then added to lst. This step expects
                        // data to be present whenever the body itself is not null.
                        foreach (var item in customer.data)
                        {
                            // The id fields are overwritten with display names in place, so from
                            // here on group_id, status, resoure and the employee fields hold names
                            // rather than codes.
                            foreach (var item3 in lstNhomKHConMacDinh)
                            {
                                // group_id is compared with gr_id as strings. A row whose group
                                // matches no child group keeps its raw id in the grid.
                                if (item.group_id == item3.gr_id)
                                {
                                    item.group_id = item3.gr_name;
                                }
                            }
                            // A status of "0" is relabeled only while lstTT has at least one entry
                            // that does not match "0". If lstTT is empty, "0" stays as it is.
                            foreach (var item2 in lstTT)
                            {
                                if (item.status == item2.stt_id)
                                {
                                    item.status = item2.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            // The source ids are numeric, so they are compared through ToString
                            // against the string resoure field.
                            foreach (var item4 in lstNguonKH)
                            {
                                // A resoure value that matches no source and is not "0" keeps its
                                // raw id.
                                if (item4.id.ToString() == item.resoure)
                                {
                                    item.resoure = item4.value;
                                }
                                else if (item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                }
                            }

                            // These are per-row option lists, presumably for editable cells in the
                            // grid. Statuses include only entries with status == 1, while groups
                            // and sources include every entry.
                            item.DanhSachNguonKH = new List<string>();
                            // Each row gets new List instances, so no two rows share an option
                            // list even though the contents are the same for every row of one
                            // response.
                            item.DanhSachNhomKH = new List<string>();
                            item.DanhSachTinhTrang = new List<string>();

                            foreach (var tt in lstTT)
                            {
                                if (tt.status == 1)
                                {
                                    // Only statuses with status == 1 are offered, but the
                                    // relabeling above used every lstTT entry. A row can therefore
                                    // show a status name that is missing from its own option list.
                                    item.DanhSachTinhTrang.Add(tt.stt_name);
                                }
                            }
                            foreach (var item5 in lstNhomKHConMacDinh)
                            {
                                // Group options come only from the child-group list. Parent groups
                                // in lstNhomKH are not offered per row.
                                item.DanhSachNhomKH.Add(item5.gr_name);
                            }
                            foreach (var item1 in lstNguonKH)
                            {
                                // Source options hold every value in lstNguonKH, in list order.
                                item.DanhSachNguonKH.Add(item1.value);
                            }


                            // The three checks are independent, so a single employee can fill any
                            // combination of the creator, handover and in-charge fields.
                            foreach (var item3 in LstNV)
                            {
                                // Each field is compared with whatever it holds at that moment.
                                // Once a field has been replaced with ep_name, later employees in
                                // LstNV are compared against that name rather than the id.
                                if (item.user_create_id == item3.ep_id)
                                {
                                    item.user_create_id = item3.ep_name;
                                }
                                if (item.user_handing_over_work == item3.ep_id)
                                {
                                    item.user_handing_over_work = item3.ep_name;
                                }
                                if (item.emp_id == item3.ep_id)
                                {
                                    item.emp_id = item3.ep_name;
                                }
                            }
                            // This runs after the name lookup, so only null or "0" becomes the
                            // placeholder. An id with no matching employee stays as the raw id.
                            if (item.user_create_id == "0" || item.user_create_id == null)
                            {
                                // The same placeholder is used for status and source. In any of
                                // these columns, "Chưa cập nhật" means the server sent "0", or,
                                // for the three employee fields, also null.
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
                            // Because lst was reset at the start, it holds only rows from this
                            // response, each with every matched field already turned into a
                            // display name.
                            lst.Add(item);
                        }

                    }
                }
            }
            else if (cboPhanTrang.Text == "20 bản ghi trên trang")
            {
                // Identical to the 10-row branch apart from limit=20. All five branches repeat the
                // same request and row handling, so a change to the query or to the relabeling has
                // to be made in each of them.
                using (var client = new HttpClient())
                {
                    // Only the limit literal differs from the 10-row URL. page still comes from
                    // clsBien.Trang, so switching page size keeps the saved page number.
                    var urlLoadKhachHang = AppCRM.Properties.Resources.URL + "listCustomer" + "?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + clsBien.Trang + "&limit=" + "20" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + statuss + "&source=" + stt_id_nguonkh + "&groupParent=" + gr_id_nhomcha + "&groupChild=" + gr_id_nhomcon + "&empCharge=" + empCharge_ID + "&creater=" + creater_ID;
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var responseTask = client.GetAsync(urlLoadKhachHang);
                    // A failure here ends the method as in the 10-row branch. The grid, parent
                    // group combo, page buttons, filter panel and loading indicator are left
                    // untouched.
                    var customer = JsonConvert.DeserializeObject<clsKhachHang.Root>(responseTask.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);

                    if (customer != null)
                    {
                        txtTongSoDong.Text = customer.total.ToString();
                        foreach (var item in customer.data)
                        {
                            // As in the other branches, group relabeling uses only the child
                            // groups, and parent groups play no part in what the grid shows.
                            foreach (var item3 in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == item3.gr_id)
                                {
                                    item.group_id = item3.gr_name;
                                }
                            }
                            foreach (var item2 in lstTT)
                            {
                                if (item.status == item2.stt_id)
                                {
                                    item.status = item2.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var item4 in lstNguonKH)
                            {
                                if (item4.id.ToString() == item.resoure)
                                {
                                    item.resoure = item4.value;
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
                            foreach (var item5 in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(item5.gr_name);
                            }
                            foreach (var item1 in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(item1.value);
                            }

                            // The three employee fields are resolved against LstNV in a single
                            // pass per row, and each field is checked against every employee.
                            foreach (var item3 in LstNV)
                            {
                                if (item.user_create_id == item3.ep_id)
                                {
                                    item.user_create_id = item3.ep_name;
                                }
                                if (item.user_handing_over_work == item3.ep_id)
                                {
                                    item.user_handing_over_work = item3.ep_name;
                                }
                                if (item.emp_id == item3.ep_id)
                                {
                                    item.emp_id = item3.ep_name;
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
                            // Rows are added in the order the response lists them, and no sorting
                            // happens before binding.
                            lst.Add(item);
                        }

                    }
                }
            }
            else if (cboPhanTrang.Text == "30 bản ghi trên trang")
            {
                // Identical to the 10-row branch apart from limit=30.
                using (var client = new HttpClient())
                {
                    var urlLoadKhachHang = AppCRM.Properties.Resources.URL + "listCustomer" + "?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + clsBien.Trang + "&limit=" + "30" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + statuss + "&source=" + stt_id_nguonkh + "&groupParent=" + gr_id_nhomcha + "&groupChild=" + gr_id_nhomcon + "&empCharge=" + empCharge_ID + "&creater=" + creater_ID;
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var responseTask = client.GetAsync(urlLoadKhachHang);
                    // The status code is checked before the body is read, so an error response
                    // body is never passed to the deserializer.
                    var customer = JsonConvert.DeserializeObject<clsKhachHang.Root>(responseTask.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);

                    if (customer != null)
                    {
                        txtTongSoDong.Text = customer.total.ToString();
                        // The rows in customer.data are the same objects that lst and the grid
                        // later hold. The copy made by ToList below copies references, not rows.
                        foreach (var item in customer.data)
                        {
                            foreach (var item3 in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == item3.gr_id)
                                {
                                    item.group_id = item3.gr_name;
                                }
                            }
                            foreach (var item2 in lstTT)
                            {
                                if (item.status == item2.stt_id)
                                {
                                    item.status = item2.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var item4 in lstNguonKH)
                            {
                                if (item4.id.ToString() == item.resoure)
                                {
                                    item.resoure = item4.value;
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
                            foreach (var item5 in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(item5.gr_name);
                            }
                            foreach (var item1 in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(item1.value);
                            }


                            foreach (var item3 in LstNV)
                            {
                                if (item.user_create_id == item3.ep_id)
                                {
                                    item.user_create_id = item3.ep_name;
                                }
                                if (item.user_handing_over_work == item3.ep_id)
                                {
                                    item.user_handing_over_work = item3.ep_name;
                                }
                                if (item.emp_id == item3.ep_id)
                                {
                                    item.emp_id = item3.ep_name;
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
                            lst.Add(item);
                        }

                    }
                }
            }
            else if (cboPhanTrang.Text == "40 bản ghi trên trang")
            {
                // Identical to the 10-row branch apart from limit=40.
                using (var client = new HttpClient())
                {
                    // The hour and date texts are inserted without escaping, so a character such
                    // as '/' in a date goes into the query as typed.
                    var urlLoadKhachHang = AppCRM.Properties.Resources.URL + "listCustomer" + "?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + clsBien.Trang + "&limit=" + "40" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + statuss + "&source=" + stt_id_nguonkh + "&groupParent=" + gr_id_nhomcha + "&groupChild=" + gr_id_nhomcon + "&empCharge=" + empCharge_ID + "&creater=" + creater_ID;
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var responseTask = client.GetAsync(urlLoadKhachHang);
                    var customer = JsonConvert.DeserializeObject<clsKhachHang.Root>(responseTask.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);

                    if (customer != null)
                    {
                        txtTongSoDong.Text = customer.total.ToString();
                        foreach (var item in customer.data)
                        {
                            foreach (var item3 in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == item3.gr_id)
                                {
                                    item.group_id = item3.gr_name;
                                }
                            }
                            foreach (var item2 in lstTT)
                            {
                                if (item.status == item2.stt_id)
                                {
                                    item.status = item2.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var item4 in lstNguonKH)
                            {
                                if (item4.id.ToString() == item.resoure)
                                {
                                    item.resoure = item4.value;
                                }
                                else if (item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                }
                            }

                            // Option lists are rebuilt for each row on every load. A later change
                            // to lstTT, lstNhomKHConMacDinh or lstNguonKH shows up in the row
                            // lists only after the next load.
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
                            foreach (var item5 in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(item5.gr_name);
                            }
                            foreach (var item1 in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(item1.value);
                            }


                            foreach (var item3 in LstNV)
                            {
                                if (item.user_create_id == item3.ep_id)
                                {
                                    item.user_create_id = item3.ep_name;
                                }
                                if (item.user_handing_over_work == item3.ep_id)
                                {
                                    item.user_handing_over_work = item3.ep_name;
                                }
                                if (item.emp_id == item3.ep_id)
                                {
                                    item.emp_id = item3.ep_name;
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
                            lst.Add(item);
                        }

                    }
                }
            }
            else if (cboPhanTrang.Text == "50 bản ghi trên trang")
            {
                // Identical to the 10-row branch apart from limit=50, the largest of the five
                // sizes.
                using (var client = new HttpClient())
                {
                    // status carries the comma-joined ids built above, and the commas are inserted
                    // unescaped.
                    var urlLoadKhachHang = AppCRM.Properties.Resources.URL + "listCustomer" + "?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + clsBien.Trang + "&limit=" + "50" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + statuss + "&source=" + stt_id_nguonkh + "&groupParent=" + gr_id_nhomcha + "&groupChild=" + gr_id_nhomcon + "&empCharge=" + empCharge_ID + "&creater=" + creater_ID;
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var responseTask = client.GetAsync(urlLoadKhachHang);
                    var customer = JsonConvert.DeserializeObject<clsKhachHang.Root>(responseTask.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);

                    if (customer != null)
                    {
                        txtTongSoDong.Text = customer.total.ToString();
                        foreach (var item in customer.data)
                        {
                            foreach (var item3 in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == item3.gr_id)
                                {
                                    item.group_id = item3.gr_name;
                                }
                            }
                            foreach (var item2 in lstTT)
                            {
                                if (item.status == item2.stt_id)
                                {
                                    item.status = item2.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            foreach (var item4 in lstNguonKH)
                            {
                                if (item4.id.ToString() == item.resoure)
                                {
                                    item.resoure = item4.value;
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
                            foreach (var item5 in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(item5.gr_name);
                            }
                            foreach (var item1 in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(item1.value);
                            }


                            foreach (var item3 in LstNV)
                            {
                                if (item.user_create_id == item3.ep_id)
                                {
                                    item.user_create_id = item3.ep_name;
                                }
                                if (item.user_handing_over_work == item3.ep_id)
                                {
                                    item.user_handing_over_work = item3.ep_name;
                                }
                                if (item.emp_id == item3.ep_id)
                                {
                                    item.emp_id = item3.ep_name;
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
                            // Only one branch runs per call, so after it lst holds at most the
                            // rows of a single response.
                            lst.Add(item);
                        }

                    }
                }
            }


            // The grid receives a fresh copy of lst rather than lst itself.
            dgv.ItemsSource = lst.ToList();
            // The parent group combo is set again after the request, from the pinned value or "Tất
            // cả".
            if (clsBien.GhimNhomKHCha == "")
            {
                // This runs after the request. The parent id already sent came from
                // clsBien.NhomKhCha, not from GhimNhomKHCha, and the two values can differ.
                cboNhomKhachHangCha.Text = "Tất cả";
            }
            else
            {
                cboNhomKhachHangCha.Text = clsBien.GhimNhomKHCha;
            }
            // Three numbered page buttons are laid out around the current page. An empty total
            // page count skips this layout entirely.
            if (clsBien.TongSoTrang != "")
            {
                // On the last page the buttons show the final three pages with the last one
                // highlighted. For example, a total of 5 shows 3, 4, 5. A total below 3 shows 1,
                // 2, 3 with the last page on its own button.
                if (clsBien.Trang == clsBien.TongSoTrang)
                {
                    // int.Parse throws FormatException if TongSoTrang is not a whole number. The
                    // last-page test above compares strings, so "05" and "5" would not count as
                    // the same page.
                    textPage3.Text = Math.Max(3, int.Parse(clsBien.TongSoTrang)).ToString();
                    textPage2.Text = Math.Max(2, int.Parse(clsBien.TongSoTrang) - 1).ToString();
                    textPage1.Text = Math.Max(1, int.Parse(clsBien.TongSoTrang) - 2).ToString();
                    // For a total of 1 the buttons read 1, 2, 3, and only textPage1 equals Trang
                    // "1", so the highlight lands on the first button.
                    btnPage3.Background = textPage3.Text == clsBien.Trang ? Brushes.BlueViolet : Brushes.White;
                    btnPage2.Background = textPage2.Text == clsBien.Trang ? Brushes.BlueViolet : Brushes.White;
                    btnPage1.Background = textPage1.Text == clsBien.Trang ? Brushes.BlueViolet : Brushes.White;
                    // This branch is the only place in this method that sets btnLen1 and btnCuoi.
                    // The other branch leaves them as they were.
                    btnLen1.Visibility = Visibility.Hidden;
                    btnCuoi.Visibility = Visibility.Hidden;
                    btnDau.Visibility = Visibility.Visible;
                    btnLui1.Visibility = Visibility.Visible;
                }
                else
                {
                    // On any other page the current page sits in the middle button. For example,
                    // page 4 shows 3, 4, 5. Page 1 shows 1, 2, 3 with the first button
                    // highlighted. int.Parse throws if Trang is empty or not a number while
                    // TongSoTrang is set.
                    textPage3.Text = (Math.Max(2, int.Parse(clsBien.Trang)) + 1).ToString();
                    textPage2.Text = Math.Max(2, int.Parse(clsBien.Trang)).ToString();
                    textPage1.Text = (Math.Max(2, int.Parse(clsBien.Trang)) - 1).ToString();
                    // btnPage3 is set to white without a test because, for any Trang of 1 or more,
                    // the current page sits on the middle button or, for page 1, on the first.
                    btnPage3.Background = Brushes.White;
                    btnPage2.Background = textPage2.Text == clsBien.Trang ? Brushes.BlueViolet : Brushes.White;
                    btnPage1.Background = textPage1.Text == clsBien.Trang ? Brushes.BlueViolet : Brushes.White;
                    // The first-page and back buttons are shown only when page 1 is not already
                    // visible. They are never hidden on this branch.
                    if (textPage1.Text != "1")
                    {
                        // For page 2, textPage1 reads "1", so btnDau and btnLui1 keep their
                        // earlier visibility. From page 3 onward they are shown.
                        btnDau.Visibility = Visibility.Visible;
                        btnLui1.Visibility = Visibility.Visible;
                    }
                }
            }
            // exit filter
            pnlBoLoc.Visibility = Visibility.Hidden;
            // The loading indicator is stopped and hidden only at the end, after the grid has been
            // filled.
            dispatcherTimer.Stop();
            LoadKH.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// This resets every saved filter to its default: "Tất cả" for the combos and empty strings
        /// elsewhere. It then loads the list with no query parameters, so the page, limit and
        /// filters are left to the service's defaults.
        /// </summary>
        public void LoadDataKhachHang(AppCRM.Model.APIEntity.DataLogin_Company data)
        {
            // Clearing both hour and minute pairs means the next LocKhachHang call writes empty
            // boxes and sends a lone ":" as each hour.
            clsBien.Gio1 = "";
            clsBien.Phut1 = "";

            clsBien.Gio2 = "";
            clsBien.Phut2 = "";

            clsBien.DateTuNgay = "";
            clsBien.DateDenNgay = "";
            // LocKhachHang's staff parsing turns "Tất cả" into an empty id. For source and groups
            // it gives an empty id unless some list entry is itself named "Tất cả".
            clsBien.NguonKH = "Tất cả";
            clsBien.NhomKhCha = "Tất cả";
            clsBien.NhomKHCon = "Tất cả";
            clsBien.NhanVienPT = "Tất cả";
            clsBien.NhanVienTao = "Tất cả";
            // clsBien.listTinhTrang is not among the values reset here, so saved statuses survive
            // this reset and the next LocKhachHang call still sends them.
            clsBien.TimKiem = "";
            // thêm trang

            clsBien.Trang = "";
            // With DuLieuToiDa and Trang empty, the next LocKhachHang call picks the 10-row label
            // and sends page= with limit=10.
            clsBien.DuLieuToiDa = "";
            // An empty TongSoTrang makes the next LocKhachHang call skip the page-button layout
            // until it is set again.
            clsBien.TongSoTrang = "";

            clsBien.DanhSachKH = false;

            // lst is replaced before the request, so a failed request leaves lst empty while the
            // grid keeps showing its earlier rows.
            lst = new List<clsKhachHang.KhachHang>();
            List<string> lstTTKh = new List<string>();
            using (var client = new HttpClient())
            {
                // The clsBien values reset above play no part in this request. They take effect
                // only on the next LocKhachHang call.
                var url1 = AppCRM.Properties.Resources.URL + "listCustomer";
                // This uses the token from the passed login data, whereas LocKhachHang uses
                // dt.token.
                client.DefaultRequestHeaders.Add("Authorization", data.token);

                var responseTask = client.GetAsync(url1);
                // A network failure or error status throws here, as in LocKhachHang, and the
                // loading indicator stays visible.
                var customer = JsonConvert.DeserializeObject<clsKhachHang.Root>(responseTask.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);

                // When the body deserializes to null, the grid is not rebound and the loading
                // indicator stays visible.
                if (customer != null)
                {
                    // As in LocKhachHang, the count comes from the response's total field rather
                    // than from the rows added below.
                    txtTongSoDong.Text = customer.total.ToString();
                    foreach (var item in customer.data)
                    {
                        // A null cus_from is turned into an empty string before display.
                        if (item.cus_from == null)
                        {
                            // Only this method normalizes cus_from. LocKhachHang leaves it exactly
                            // as returned.
                            item.cus_from = "";
                        }

                        // Group relabeling uses the child-group list here too, so both load paths
                        // show the same group names.
                        foreach (var item1 in lstNhomKHConMacDinh)
                        {
                            if (item.group_id == item1.gr_id)
                            {
                                item.group_id = item1.gr_name;
                            }
                        }
                        // Unlike the filter path, "0" is tested on every pass rather than as an
                        // else. It still needs lstTT to be non-empty to be relabeled.
                        foreach (var item2 in lstTT)
                        {
                            if (item.status == item2.stt_id)
                            {
                                item.status = item2.stt_name;
                            }
                            if (item.status == "0")
                            {
                                item.status = "Chưa cập nhật";
                            }
                        }
                        // Source relabeling matches LocKhachHang, with "0" handled as an else, so
                        // it too needs at least one non-matching source to be relabeled.
                        foreach (var item3 in lstNguonKH)
                        {
                            if (item3.id.ToString() == item.resoure)
                            {
                                item.resoure = item3.value;
                            }
                            else if (item.resoure == "0")
                            {
                                item.resoure = "Chưa cập nhật";
                            }
                        }
                        // As in LocKhachHang, every row gets its own new option lists, filled from
                        // the lookup lists as they stand now.
                        item.DanhSachNguonKH = new List<string>();
                        item.DanhSachNhomKH = new List<string>();
                        item.DanhSachTinhTrang = new List<string>();

                        // Only statuses with status == 1 are offered here as well, the same rule
                        // the filter path uses.
                        foreach (var tt in lstTT)
                        {
                            if (tt.status == 1)
                            {
                                item.DanhSachTinhTrang.Add(tt.stt_name);
                            }
                        }
                        foreach (var item1 in lstNhomKHConMacDinh)
                        {
                            item.DanhSachNhomKH.Add(item1.gr_name);
                        }
                        foreach (var item2 in lstNguonKH)
                        {
                            item.DanhSachNguonKH.Add(item2.value);
                        }

                        // The employee lookup and the placeholders below run in the same order as
                        // in LocKhachHang, so unmatched non-zero ids stay visible as raw ids.
                        foreach (var item3 in LstNV)
                        {
                            if (item.user_create_id == item3.ep_id)
                            {
                                item.user_create_id = item3.ep_name;
                            }
                            if (item.user_handing_over_work == item3.ep_id)
                            {
                                item.user_handing_over_work = item3.ep_name;
                            }
                            if (item.emp_id == item3.ep_id)
                            {
                                item.emp_id = item3.ep_name;
                            }
                        }
                        if (item.cus_from == null)
                        {
                            item.cus_from = "";
                        }
                        // null or "0" in any of the three employee fields becomes the same
                        // placeholder used for status and source.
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
                        // Rows go into lst in response order, and each row is fully relabeled
                        // before it is added.
                        lst.Add(item);
                    }
                    // The grid is bound to lst itself here, not to a copy.
                    dgv.ItemsSource = lst;
                    // Unlike LocKhachHang, this path does not hide pnlBoLoc, lay out the page
                    // buttons or set the parent group combo. It only stops the timer and hides
                    // LoadKH.
                    dispatcherTimer.Stop();
                    // Because lst is bound directly and List<T> sends no change notices, rows
                    // added to lst later do not appear in the grid until ItemsSource is set again.
                    LoadKH.Visibility = Visibility.Hidden;
                }
            }
        }
    }
}
