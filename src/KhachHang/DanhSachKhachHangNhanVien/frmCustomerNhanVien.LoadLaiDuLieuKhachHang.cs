/*
 * Loads one page of customers into the grid for the employee view, using the filter controls as
 * search criteria and the listCustomer endpoint as the data source. Combo texts are first turned
 * into ids through the page's lookup lists (lstNguonKH, lstNhomKH, lstNhomKHConMacDinh, lstTT,
 * LstNV) and clsBien.listTinhTrang. Then one of fifteen request blocks runs, chosen by the
 * highlighted page button and the page-size text; the blocks differ only in page box and limit.
 * Each reply row has its codes swapped back to names from the same lists, gets its own choice
 * lists, and joins the shared kh collection before dgv is bound. The lookup lists and dt must be
 * filled before this runs, because empty lists leave every filter id empty and every code in the
 * reply raw.
 */
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using AppCRM.Model.APIEntity;
using Newtonsoft.Json;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien
{
    /// <summary>
    /// Interaction logic for frmCustomerNhanVien.xaml
    /// </summary>
    public partial class frmCustomerNhanVien : Page
    {
        /// <summary>
        /// Rebuilds one page of the customer grid from the filter controls. The page comes from
        /// whichever of the three page buttons is highlighted and the page size from cboPhanTrang.
        /// Each branch clears kh, fetches one page, turns its codes into names, fills kh, binds the
        /// grid and then collapses the filter panel.
        /// </summary>
        public void LoadLaiDuLieuKhachHang(DataLogin_Employee dataLogin)
        {
            string[] ngayBatDauSlipt = dtpTuNgay.Text.Split(Convert.ToChar("/"));
            string[] ngayKetThucSlipt = dtpDenNgay.Text.Split(Convert.ToChar("/"));

            // Finds the source id by matching the combo text against each entry's value. The loop
            // checks every entry without stopping, so when two entries share a value the last one
            // wins. No match, including an empty combo, leaves "" and an empty source parameter.
            string nguonKH = "";
            foreach (var item in lstNguonKH)
            {
                // The compare is exact, ordinal, case-sensitive text equality, so a combo text of
                // "Web " with a trailing space does not match an entry whose value is "Web".
                if (cboNguonKhachHang.Text == item.value)
                {
                    // The id is stored in its text form, so an entry with id 7 gives nguonKH "7",
                    // which goes into the source parameter as it stands.
                    nguonKH = item.id.ToString();
                }
            }

            // Parent and child group ids are looked up by display name in the same way as the
            // source: the last match wins and no match leaves "". The child lookup uses
            // lstNhomKHConMacDinh, the same list used below to turn a row's group code into a
            // name.
            string nhomId = "";
            // Both ids start as "" so that an unmatched or empty combo still sends the groupParent
            // and groupChild parameters, with nothing after the equals sign.
            string nhomIdCon = "";
            //Nhóm khách hàng (cha)
            foreach (var item in lstNhomKH)
            {
                // The combo's Text is read rather than a selected item, so a name typed by hand
                // that equals an entry's gr_name picks that group just as a selection would.
                if (cboNhomKhachHangCha.Text == item.gr_name)
                {
                    // gr_id is assigned with no conversion, so it is already text; a parent named
                    // "A" with gr_id "12" gives groupParent=12 in the query.
                    nhomId = item.gr_id;
                }
            }

            //Nhóm khách hàng (con)
            foreach (var item in lstNhomKHConMacDinh)
            {
                // The child lookup does not consult nhomId: any entry in lstNhomKHConMacDinh whose
                // name equals the combo text is taken, whichever parent was chosen, and the two
                // ids go out as separate parameters.
                if (cboNhomKhachHangCon.Text == item.gr_name)
                {
                    // For example, a child named "B" with gr_id "31" sets nhomIdCon to "31",
                    // giving groupChild=31 in the query.
                    nhomIdCon = item.gr_id;
                }
            }

            // The responsible-employee combo text carries the id in its first pair of parentheses.
            // The text is split on ")" and the first piece kept, then that piece is split on "("
            // and the last piece kept. For example, "Sales (42)" becomes "Sales (42" and then
            // "42". Text without parentheses passes through whole, so "Tất cả" reaches the check
            // below and an empty box gives "". If the label has its own parentheses before the id,
            // as in "A (B) (42)", the result is "B", so the id must be the first parenthesised
            // part.
            string[] employeeSlipt = cboNhanVienPhuTrach.Text.Split(Convert.ToChar(")"));
            // Element 0 keeps everything before the first ")", so anything after it is dropped;
            // "Sales (42) x" splits into "Sales (42" and " x", and only "Sales (42" goes on.
            string ArrEmployee = employeeSlipt[0];
            // Splitting on "(" separates label and id, so "Sales (42" gives "Sales " and "42".
            // Spaces inside the parentheses survive: "Sales ( 42 )" ends as " 42 " and is sent
            // with its spaces.
            string[] emp_Slipt = ArrEmployee.Split(Convert.ToChar("("));
            // Length - 1 is never out of range, because String.Split always returns at least one
            // element, even for an empty string.
            string emp_id = emp_Slipt[emp_Slipt.Length - 1];
            // "Tất cả" is the all option, so it is turned into an empty empCharge value. Any other
            // text without parentheses, such as a typed name, goes out unchanged in place of an
            // id.
            if (emp_id == "Tất cả")
            {
                // Only text that reduces to exactly "Tất cả" is cleared. "X (Tất cả)" reduces to
                // "Tất cả" through the two splits, so it is cleared too.
                emp_id = "";
            }

            // Same parsing as for the responsible employee, applied to the creator combo; the
            // result feeds the creater parameter.
            string[] creatorSlipt = cboNhanVienTaoKhachHang.Text.Split(Convert.ToChar(")"));
            // The creator combo is read on its own, apart from the employee combo, so the same
            // employee can appear as both empCharge and creater in one query.
            string ArrCreator = creatorSlipt[0];
            string[] creator_Slipt = ArrCreator.Split(Convert.ToChar("("));
            // Worked through: "B (15)" splits on ")" into "B (15" and "", keeps "B (15", splits on
            // "(" into "B " and "15", and takes "15".
            string creator = creator_Slipt[creator_Slipt.Length - 1];
            // Same all-option rule: "Tất cả" becomes an empty creater value.
            if (creator == "Tất cả")
            {
                // After this line creator holds one of three things: the text from the first
                // parentheses, the whole combo text when there are none, or "".
                creator = "";
            }

            // Collects the ids of the statuses whose names appear in clsBien.listTinhTrang. Ids
            // come out in lstTT order, not in selection order. For example, with lstTT holding
            // A="2" and B="5" and the selection [B, A], the result is ["2","5"]. A name listed
            // twice in the selection adds its id twice, and a name with no entry in lstTT is
            // dropped.
            List<string> LstTinhTrang = new List<string>();
            // The outer loop walks lstTT and the inner one walks the selection, so the work is the
            // product of their sizes; 10 statuses and 3 selected names make 30 comparisons.
            foreach (var item in lstTT)
            {
                // clsBien.listTinhTrang is only read here, so this method leaves the selection it
                // holds as it was.
                foreach (string chuoi in clsBien.listTinhTrang)
                {
                    // The selection must hold stt_name text exactly as it appears in lstTT; an id
                    // placed in the selection matches nothing and is dropped.
                    if (chuoi == item.stt_name)
                    {
                        // stt_id is added as text; these are the values joined below into the
                        // status parameter.
                        LstTinhTrang.Add(item.stt_id);
                    }
                }
            }

            // Joins the ids with commas: ["2","5"] gives "2,5," and then "2,5" once the trailing
            // comma is cut. With nothing selected the value stays "" and the status parameter goes
            // out empty.
            string tinhTrangKhachHang = "";
            if (LstTinhTrang.Count > 0)
            {
                foreach (var item in LstTinhTrang)
                {
                    // Each pass appends one id and a comma, building the string left to right, so
                    // the ids keep the lstTT order described above.
                    tinhTrangKhachHang += item + ",";
                }
                // The Count guard above is needed here, because Remove(-1) on an empty string
                // throws ArgumentOutOfRangeException.
                tinhTrangKhachHang = tinhTrangKhachHang.Remove(tinhTrangKhachHang.Length - 1);
            }

            // Brush does not overload ==, so this compares references. A page button counts as
            // current only if its Background is the shared Brushes.BlueViolet instance itself, not
            // a new brush of the same colour. The three checks run in order: if more than one
            // button matches, page 1 wins. If none matches, nothing is fetched, the grid is
            // untouched and the filter panel stays open.
            if (btnPage1.Background == Brushes.BlueViolet)
            {
                // The page size is chosen by the exact combo text. The five branches differ only
                // in the limit value, from 10 to 50. Text that matches none of them sends no
                // request, but the two lines after the branches still rebind the grid to kh as it
                // stands and collapse the filter panel.
                if (cboPhanTrang.Text == "10 bản ghi trên trang")
                {
                    // kh is emptied before the request, so a failed or null reply leaves it empty
                    // rather than still holding the previous page.
                    kh.Clear();
                    // The using block disposes the client when the block ends, also when .Result
                    // or the JSON parse throws, so no client outlives its one request.
                    using (HttpClient client = new HttpClient())
                    {
                        // The search text is URL-escaped, every other filter goes into the query
                        // string as it stands, and every parameter is sent even when empty. Each hour is built from two boxes, so
                        // textGio1 "08" and textPhut1 "30" give startHour=08:30. Dates go as the
                        // picker's displayed text. The page number is read from textPage1, the box
                        // for the first page button. The parameter names, including creater, are
                        // exactly what the request sends, so renaming one changes the request.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage1.Text + "&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        // Each request gets a new HttpClient, so this Add never stacks a second
                        // Authorization value. The token comes from dt, not from the data
                        // parameter, and is sent without a scheme prefix.
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        // The call blocks on .Result, so the page's UI thread waits until the
                        // reply arrives. A network failure surfaces as an AggregateException from
                        // .Result and leaves the method, with kh already cleared.
                        var response = client.GetAsync(url);
                        // The HTTP status code is not checked; whatever body comes back goes to
                        // the JSON parser.
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // JsonConvert returns null for an empty body or a literal null, and that
                        // skips the whole update. kh then stays empty and txtTongSoDong keeps the
                        // previous total. A body that is not valid JSON throws instead.
                        if (data != null)
                        {
                            // total is the count the server reports for the whole filtered set,
                            // not the number of rows on this page.
                            txtTongSoDong.Text = data.total.ToString();
                            // Rows are walked in reply order and each is changed in place before
                            // it is added, so kh keeps the server's order. If data.data is null,
                            // the foreach throws NullReferenceException after txtTongSoDong has
                            // already been set.
                            foreach (var item in data.data)
                            {
                                // Replaces the group code with its name in place. Only child
                                // groups are looked up, so a parent-group code or any code without
                                // an entry stays as the raw code. The loop does not stop at a
                                // match, so after the swap the name is still compared against the
                                // remaining ids.
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    // The compare uses the row's current group_id; group_id "4"
                                    // with an entry whose gr_id is "4" and gr_name "G" turns the
                                    // cell into "G".
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                // Replaces the status code with its name. The "0" placeholder is
                                // set only inside this loop. With an empty lstTT a "0" status
                                // stays "0", and an unknown non-zero code always stays as the
                                // code. If lstTT has an entry with id "0", the first branch takes
                                // it and the placeholder is never used.
                                foreach (var item2 in lstTT)
                                {
                                    // Worked case: with lstTT ids "1" and "3" and status "3", the
                                    // first pass neither matches nor sees "0", and the second pass
                                    // swaps in the name of entry "3".
                                    if (item.status == item2.stt_id)
                                    {
                                        item.status = item2.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        // Once the placeholder is set, status no longer equals
                                        // "0", so the remaining passes compare the placeholder
                                        // against the ids and leave it in place.
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                // Applies the status rule to the source. id is turned into a
                                // string for the compare, so resoure "3" matches id 3. Unmatched
                                // codes stay raw, and "0" is replaced only when lstNguonKH has at
                                // least one entry.
                                foreach (var item3 in lstNguonKH)
                                {
                                    // The match is on exact text, so a code that differs from the
                                    // id's text form by spaces or leading zeros does not match and
                                    // stays raw.
                                    if (item3.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item3.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        // The placeholder replaces "0" at the first entry that
                                        // does not match it, which is the first entry unless that
                                        // entry's id is 0.
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                // Each row gets its own three lists, so a change to one row's list
                                // leaves every other row alone. The lists are rebuilt from the
                                // same lookups for every row, so all rows offer the same choices.
                                item.DanhSachNguonKH = new List<string>();
                                // These three assignments replace whatever the reply put in the
                                // list properties, so the choices come only from the lookup lists
                                // loaded on this page.
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    // Only statuses whose status flag is 1 are offered as choices.
                                    // The group and source choices below take every entry.
                                    if (source.status == 1)
                                    {
                                        // Choices keep lstTT order. A status whose flag is not 1
                                        // can still be a row's current value through the mapping
                                        // above, while not being offered in that row's list.
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    // Offers child groups only, matching the lookup used for
                                    // group_id above.
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    // Source choices use value, the same text the resoure mapping
                                    // writes into the row, so a row whose source was mapped always
                                    // finds its current source among the choices.
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // All three fields are checked against every employee in a
                                    // single pass. A row whose creator and handler share id "9"
                                    // gets the ep_name of entry "9" in both fields.
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    // The handler field uses the same exact text compare as the
                                    // creator field; an id with no entry in LstNV stays as the id.
                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    // item.emp_id is the row's own field, not the local emp_id
                                    // built from the combo earlier; the local value is not touched
                                    // in this loop.
                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
                                    }
                                }

                                // Unlike status and source, the three employee fields also treat
                                // null as unset, and they get the placeholder even when LstNV is
                                // empty.
                                if (item.user_create_id == "0" || item.user_create_id == null)
                                {
                                    // Because this check follows the lookup, an LstNV entry whose
                                    // ep_id is "0" would name the field first and the placeholder
                                    // would not apply. A null field goes through the loop
                                    // unmatched, unless an entry has a null ep_id, and is caught
                                    // here.
                                    item.user_create_id = "Chưa cập nhật";
                                }

                                if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                {
                                    item.user_handing_over_work = "Chưa cập nhật";
                                }

                                // After these three checks none of the employee fields is null or
                                // "0": each holds a name, an unknown id kept as text, or the
                                // placeholder.
                                if (item.emp_id == "0"|| item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }


                                // The row is added after every replacement, so kh holds display
                                // names rather than codes. Any later reader of these fields in kh
                                // gets text, not ids.
                                kh.Add(item);
                            }
                            // This binds the grid to kh itself. The ToList assignment after the
                            // branches then replaces the binding with a copy.
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "20 bản ghi trên trang")
                {
                    // Same steps as the 10-row branch above; only the limit differs.
                    kh.Clear();
                    // A fresh client per request, so the header added below lives only as long as
                    // this block.
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=20. The page still comes from textPage1, and every other parameter
                        // matches the 10-row query.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage1.Text + "&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        // The token is read from dt at this moment, so a token that dt holds later
                        // is picked up on the next call and not before.
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        // GetAsync starts the request and returns a task; nothing waits on it
                        // until .Result on the next line, so sending and blocking happen back to
                        // back.
                        var response = client.GetAsync(url);
                        // Same blocking read and null handling as the 10-row branch: a null reply
                        // leaves kh empty and the total unchanged.
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        if (data != null)
                        {
                            // The total is written before any row is processed, so it already
                            // shows the new count even if mapping a row throws later.
                            txtTongSoDong.Text = data.total.ToString();
                            // kh was cleared above, so after this loop it holds only the rows of
                            // this 20-row page.
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    // Only child groups are looked up here, as in the 10-row
                                    // branch; a 20-row reply runs this compare 20 times the size
                                    // of lstNhomKHConMacDinh.
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                // Same status rule: "0" is replaced only when lstTT is not empty.
                                foreach (var item2 in lstTT)
                                {
                                    // If two entries share a stt_id, the first swaps in its name
                                    // and the second then compares its id against that name, which
                                    // does not match, so the first entry's name is kept.
                                    if (item.status == item2.stt_id)
                                    {
                                        item.status = item2.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                // The id's text form must match resoure character for character;
                                // no trimming or number parsing is done.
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

                                // Three new lists per row, so a full 20-row page builds 60 lists.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    // With lstTT empty, every row's status list stays empty and
                                    // its status code stays as sent.
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    // Group choices come from lstNhomKHConMacDinh only, so the
                                    // parent groups in lstNhomKH never appear in a row's list.
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    // With lstNguonKH empty, the source list stays empty and the
                                    // source code is not replaced, not even "0".
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // Same single-pass employee mapping, run before the
                                    // placeholder checks.
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    // A handler id is mapped only when it equals an ep_id exactly;
                                    // a handler absent from LstNV keeps the raw id.
                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    // As in the 10-row branch, this is the row's emp_id field,
                                    // compared with ep_id; the combo-derived local is not read
                                    // here.
                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
                                    }
                                }

                                // Null and "0" both end as the placeholder, so in the grid a
                                // creator with no value and one recorded as "0" look the same.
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

                                // Each row joins kh only after every swap, so kh never holds a
                                // half-mapped row.
                                kh.Add(item);
                            }
                            // This binding to kh is replaced by the ToList snapshot after the
                            // branches, and nothing between the two assignments reads dgv.
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "30 bản ghi trên trang")
                {
                    // Same steps as the 10-row branch; only the limit differs.
                    kh.Clear();
                    // The response body is read inside this block, so the content is fully read
                    // into a string before the client is disposed.
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=30, with the page from textPage1.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage1.Text + "&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        // Only the Authorization header is added; the request otherwise carries
                        // the client's default headers.
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        // response holds the task, not the reply; response.Result on the next line
                        // is the reply itself.
                        var response = client.GetAsync(url);
                        // A null reply skips the fill and leaves kh empty.
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        if (data != null)
                        {
                            // The grid shows the rows in data.data while this box shows total, so
                            // a page of 30 rows next to a total of 95 is the normal state.
                            txtTongSoDong.Text = data.total.ToString();
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    // A row whose group_id is null stays null, because a null
                                    // never equals a text gr_id; only an entry with a null gr_id
                                    // would match it.
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                foreach (var item2 in lstTT)
                                {
                                    // Status and stt_id are compared as text, so "03" and "3" are
                                    // different codes here and do not match.
                                    if (item.status == item2.stt_id)
                                    {
                                        item.status = item2.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                foreach (var item3 in lstNguonKH)
                                {
                                    // item3.id is converted on every pass, so a 30-row page with 8
                                    // sources makes 240 conversions.
                                    if (item3.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item3.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                // These lists are built after the three code-to-name swaps and do
                                // not depend on the row's own values.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    // The flag compare is numeric, against 1 only; any other flag
                                    // value, including 0, keeps the status out of the choices.
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // If two LstNV entries share an ep_id, the first renames the
                                    // field and the second no longer matches, so the first entry's
                                    // name is shown.
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
                                    }
                                }

                                // The creator placeholder check runs once per row, after LstNV has
                                // been walked to the end.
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


                                // The row goes into kh with its fields in display form.
                                kh.Add(item);
                            }
                            // kh is bound here and then again as a copy after the branches, so the
                            // grid's final source is the copy.
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "40 bản ghi trên trang")
                {
                    // Same steps as the 10-row branch; only the limit differs.
                    kh.Clear();
                    // Clearing first means a throw anywhere below, during the request or the
                    // mapping, leaves kh empty or partly filled for this page.
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=40, with the page from textPage1.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage1.Text + "&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        // The header value is checked when it is added; a token that is not a
                        // valid header value makes Add throw FormatException before any request is
                        // sent, with kh already cleared.
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = client.GetAsync(url);
                        // Same blocking read; the status code is not checked here either.
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // Everything from the total to the rebind depends on this check; a null
                        // reply skips all of it.
                        if (data != null)
                        {
                            // total goes in through ToString, so the box shows the number exactly
                            // as the reply holds it, with no formatting.
                            txtTongSoDong.Text = data.total.ToString();
                            // A 40-row page runs the mapping loops below 40 times, each walking
                            // every lookup list once or twice.
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    // The group compare is exact text; a group code with no child
                                    // entry shows in the grid as the raw code.
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                foreach (var item2 in lstTT)
                                {
                                    // stt_id is the status id as text, the same value used above
                                    // to build the status filter.
                                    if (item.status == item2.stt_id)
                                    {
                                        item.status = item2.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                foreach (var item3 in lstNguonKH)
                                {
                                    // The source id is taken as text, the same form used to build
                                    // nguonKH above, so the filter and the mapping agree on ids.
                                    if (item3.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item3.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                // The property assignments give each row lists that no other row
                                // shares.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    // A status offered as a choice must have the flag set to 1 at
                                    // the moment this runs; lstTT is read as it stands on this
                                    // call.
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    // Group names are added in lstNhomKHConMacDinh order, so every
                                    // row shows its choices in the same order.
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    // value is the source text shown in the combo filter as well,
                                    // so the same names appear there and in each row.
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // The creator field is renamed the moment it matches; later
                                    // entries compare their ep_id against that name.
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    // An unmatched responsible-employee id stays as the raw id
                                    // after this loop.
                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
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

                                // The responsible-employee placeholder check mirrors the creator
                                // and handler checks above it.
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }


                                // kh grows by one row per reply row; nothing here filters rows
                                // out.
                                kh.Add(item);
                            }
                            // The binding here is to kh itself, before the snapshot assignment
                            // that follows the branches.
                            dgv.ItemsSource = kh;
                        }
                    }

                }
                else if (cboPhanTrang.Text == "50 bản ghi trên trang")
                {
                    // Same steps as the 10-row branch; only the limit differs.
                    kh.Clear();
                    // One client per branch run; the largest page size still opens just one
                    // connection for the whole page.
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=50, the largest size the combo offers here, with the page from
                        // textPage1.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage1.Text + "&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        // The same token is sent for every page size; only the limit in the query
                        // differs between these branches.
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        // The task starts here and is waited on by .Result on the next line, which
                        // holds up the calling thread for a 50-row reply as for any other size.
                        var response = client.GetAsync(url);
                        // A null reply skips the fill and leaves kh empty.
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // A reply that parses to an object is processed even if its total or data
                        // hold default values.
                        if (data != null)
                        {
                            // The box is set from the reply on every non-null result, so a total
                            // of 0 shows as "0".
                            txtTongSoDong.Text = data.total.ToString();
                            // A 50-row page is the largest the combo offers here, so this loop
                            // runs at most as many times as the server puts in data.data.
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        // The cell text becomes gr_name, so later reads of
                                        // group_id in kh see a name rather than an id.
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                foreach (var item2 in lstTT)
                                {
                                    if (item.status == item2.stt_id)
                                    {
                                        // Once a status is named, the else-if below is not reached
                                        // on that pass, because the if already matched.
                                        item.status = item2.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                foreach (var item3 in lstNguonKH)
                                {
                                    if (item3.id.ToString() == item.resoure)
                                    {
                                        // The row's resoure becomes the display value; a code that
                                        // matched nothing keeps its raw text.
                                        item.resoure = item3.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                // Every row gets the same choices, rebuilt from the lookup lists
                                // for each of up to 50 rows.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    // Only statuses with flag 1 are offered, as in the other
                                    // branches.
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    // Source choices are added in lstNguonKH order.
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // The three employee compares run against each LstNV entry in
                                    // turn, in list order.
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
                                    }
                                }

                                // The creator placeholder is applied after the lookup loop, as in
                                // the other branches.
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


                                // kh receives the fully mapped row.
                                kh.Add(item);
                            }
                            // kh is bound here and replaced by the copy after the branches.
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                 // ToList hands the grid a new list object, so the grid rebinds even though
                 // ItemsSource already held kh. Assigning the same reference again would not count
                 // as a change. From here on the grid shows a snapshot, and later edits to kh stay
                 // hidden until the next rebind.
                 dgv.ItemsSource = kh.ToList();
                // The filter panel is collapsed on every run of this branch, even when no page
                // size matched or the reply came back null.
                pnlBoLoc.Visibility = Visibility.Collapsed;
            }
            else if (btnPage2.Background == Brushes.BlueViolet)
            {
                // Page-2 branch: the same as the page-1 branch, except that the page number is
                // read from textPage2.
                if (cboPhanTrang.Text == "10 bản ghi trên trang")
                {
                    // Clearing before the request keeps rows of a page shown earlier from mixing
                    // with this page's rows.
                    kh.Clear();
                    // One client per request, disposed when this block ends.
                    using (HttpClient client = new HttpClient())
                    {
                        // The page comes from textPage2, so "7" in that box gives page=7; the
                        // other filters match the page-1 query.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        // The header uses the same dt.token as the page-1 branches, so changing
                        // pages does not change the credentials sent.
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        // The request for page 2 goes out here; the .Result below waits for it.
                        var response = client.GetAsync(url);
                        // Same blocking read and null handling as the page-1 branches.
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // A null reply skips the whole fill, so the page-2 view shows no rows and
                        // the old total.
                        if (data != null)
                        {
                            // The total covers every matching customer, so it is the same for page
                            // 1 and page 2 under the same filters.
                            txtTongSoDong.Text = data.total.ToString();
                            // Rows of page 2 are mapped in reply order, with the same lookups as
                            // page 1.
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    // Group codes are looked up among child groups only, the same
                                    // as on page 1.
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                // Same status rule: "0" is replaced only when lstTT is not empty,
                                // and unknown codes stay raw.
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

                                foreach (var item3 in lstNguonKH)
                                {
                                    // A source code is matched against each id's text form;
                                    // unmatched codes stay raw.
                                    if (item3.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item3.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                // Each row of page 2 gets three new lists, like the rows of page
                                // 1.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    // Only statuses with flag 1 are offered as choices.
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // Creator, handler and responsible employee are renamed in one
                                    // pass over LstNV.
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
                                    }
                                }

                                // A null or "0" creator becomes the placeholder after the lookup
                                // pass.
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

                                // The row is added to kh only after all swaps.
                                kh.Add(item);
                            }
                            // The direct binding to kh is replaced by the snapshot after the
                            // branches.
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "20 bản ghi trên trang")
                {
                    // kh is emptied before the 20-row request for page 2.
                    kh.Clear();
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=20 with the page from textPage2.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        // The token header is the only one added to this client.
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = client.GetAsync(url);
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // Null replies skip the fill and leave kh empty.
                        if (data != null)
                        {
                            txtTongSoDong.Text = data.total.ToString();
                            // Up to 20 rows are walked, in reply order.
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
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

                                // Source mapping treats "0" like the status mapping does: it is
                                // replaced only when lstNguonKH has entries.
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

                                // New lists per row: up to 60 for a 20-row page.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // An unmatched creator id keeps its raw value after this loop
                                    // and gets the placeholder only when it is null or "0".
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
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

                                // kh receives each mapped page-2 row.
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "30 bản ghi trên trang")
                {
                    // kh is emptied before the 30-row request for page 2.
                    kh.Clear();
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=30 with the page from textPage2.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        // The header is set once on this new client.
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = client.GetAsync(url);
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // Processing runs only for a non-null reply.
                        if (data != null)
                        {
                            txtTongSoDong.Text = data.total.ToString();
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                // Status codes are swapped for names from lstTT; "0" becomes the
                                // placeholder when no entry matches it.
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

                                // Each row's lists are replaced with new, empty ones before being
                                // filled.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // The employee swaps run in the same order as on page 1.
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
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


                                // The mapped row is added to kh.
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "40 bản ghi trên trang")
                {
                    // kh is emptied before the 40-row request for page 2.
                    kh.Clear();
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=40 with the page from textPage2.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = client.GetAsync(url);
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // With a null reply the rest of the block is skipped.
                        if (data != null)
                        {
                            // The box shows total as text, with no formatting.
                            txtTongSoDong.Text = data.total.ToString();
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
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

                                // Source codes are mapped by comparing each id's text form.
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

                                // The three choice lists are rebuilt for each row.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // The creator, handler and responsible-employee swaps run
                                    // against each LstNV entry.
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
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


                                // The mapped row joins kh.
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "50 bản ghi trên trang")
                {
                    // kh is emptied before the 50-row request for page 2.
                    kh.Clear();
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=50 with the page from textPage2.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = client.GetAsync(url);
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // Processing depends on a non-null reply, as in the other branches.
                        if (data != null)
                        {
                            txtTongSoDong.Text = data.total.ToString();
                            // Up to 50 rows are mapped here, with the same steps as every other
                            // page size.
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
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

                                // New lists per row, built from the lookup lists.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // Employee ids are swapped for names when they match an ep_id
                                    // exactly.
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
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

                                // kh receives the mapped row.
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                // Same snapshot rebinding as in the page-1 branch, so the grid ends up bound to a
                // copy of kh.
                dgv.ItemsSource = kh.ToList();
                // Collapsed whether or not any rows were loaded.
                pnlBoLoc.Visibility = Visibility.Collapsed;
            }
            else if (btnPage3.Background == Brushes.BlueViolet)
            {
                // Page-3 branch: the same as the page-1 branch, except that the page number is
                // read from textPage3.
                if (cboPhanTrang.Text == "10 bản ghi trên trang")
                {
                    // kh is emptied before the request for page 3.
                    kh.Clear();
                    // One client per request, disposed at the end of the block.
                    using (HttpClient client = new HttpClient())
                    {
                        // The page comes from textPage3; the other filters match the page-1 query.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage3.Text + "&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        // The same token header is sent as on pages 1 and 2.
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        // The page-3 request goes out here, and the .Result below waits for it.
                        var response = client.GetAsync(url);
                        // Same blocking read and null handling as the other branches.
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // A null reply skips the fill, leaving kh empty and the previous total on
                        // screen.
                        if (data != null)
                        {
                            // The total is the same for every page under the same filters, so page
                            // 3 shows the same count as pages 1 and 2.
                            txtTongSoDong.Text = data.total.ToString();
                            // Rows of page 3 are mapped in reply order.
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    // Group codes are matched against child groups only.
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
                                    }
                                }

                                foreach (var item2 in lstTT)
                                {
                                    // Status swap: a matching stt_id gives the name, and "0" gives
                                    // the placeholder when no entry matches it.
                                    if (item.status == item2.stt_id)
                                    {
                                        item.status = item2.stt_name;
                                    }
                                    else if (item.status == "0")
                                    {
                                        item.status = "Chưa cập nhật";
                                    }
                                }

                                foreach (var item3 in lstNguonKH)
                                {
                                    // Source swap, compared by each id's text form.
                                    if (item3.id.ToString() == item.resoure)
                                    {
                                        item.resoure = item3.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }

                                // Three new lists per row.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // The employee lookup runs once over LstNV for each row.
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
                                    }
                                }

                                // Placeholder checks for null or "0" follow the lookup.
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

                                // kh receives the mapped page-3 row.
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "20 bản ghi trên trang")
                {
                    // kh is emptied before the 20-row request for page 3.
                    kh.Clear();
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=20 with the page from textPage3.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage3.Text + "&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        // The token header is the only header added.
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = client.GetAsync(url);
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // Null replies leave kh empty.
                        if (data != null)
                        {
                            txtTongSoDong.Text = data.total.ToString();
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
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

                                // The lists are rebuilt from the lookups for each row.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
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

                                // Each mapped row is added to kh.
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "30 bản ghi trên trang")
                {
                    // kh is emptied before the 30-row request for page 3.
                    kh.Clear();
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=30 with the page from textPage3.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage3.Text + "&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = client.GetAsync(url);
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // The update runs only for a non-null reply.
                        if (data != null)
                        {
                            txtTongSoDong.Text = data.total.ToString();
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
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

                                // New lists per row.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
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


                                // kh receives the mapped row.
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "40 bản ghi trên trang")
                {
                    // kh is emptied before the 40-row request for page 3.
                    kh.Clear();
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=40 with the page from textPage3.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage3.Text + "&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = client.GetAsync(url);
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // A null reply skips the fill.
                        if (data != null)
                        {
                            txtTongSoDong.Text = data.total.ToString();
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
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

                                // The three choice lists are built again for each row.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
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


                                // The mapped row is added to kh.
                                kh.Add(item);
                            }
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                else if (cboPhanTrang.Text == "50 bản ghi trên trang")
                {
                    // kh is emptied before the 50-row request for page 3.
                    kh.Clear();
                    using (HttpClient client = new HttpClient())
                    {
                        // limit=50 with the page from textPage3.
                        string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage3.Text + "&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrangKhachHang + "&source=" + nguonKH + "&groupParent=" + nhomId + "&groupChild=" + nhomIdCon + "&empCharge=" + emp_id + "&creater=" + creator;
                        client.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response = client.GetAsync(url);
                        clsKhachHang.Root data = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                        // The fill runs only for a non-null reply, as everywhere else in this
                        // method.
                        if (data != null)
                        {
                            txtTongSoDong.Text = data.total.ToString();
                            // Up to 50 rows of page 3 are mapped, in reply order.
                            foreach (var item in data.data)
                            {
                                foreach (var item1 in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == item1.gr_id)
                                    {
                                        item.group_id = item1.gr_name;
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

                                // Each row gets its own new lists.
                                item.DanhSachNguonKH = new List<string>();
                                item.DanhSachNhomKH = new List<string>();
                                item.DanhSachTinhTrang = new List<string>();


                                //Tinh trang khach hang
                                foreach (var source in lstTT)
                                {
                                    if (source.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(source.stt_name);
                                    }
                                }

                                //Nhom khach hang
                                foreach (var group in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(group.gr_name);
                                }

                                //Nguon khach hang
                                foreach (var source in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(source.value);
                                }

                                //convert ID nhan vien thanh tên nhân viên
                                foreach (var emp in LstNV)
                                {
                                    // Employee ids are replaced by names on an exact match with
                                    // ep_id.
                                    if (item.user_create_id == emp.ep_id)
                                    {
                                        item.user_create_id = emp.ep_name;
                                    }

                                    if (item.user_handing_over_work == emp.ep_id)
                                    {
                                        item.user_handing_over_work = emp.ep_name;
                                    }

                                    if (item.emp_id == emp.ep_id)
                                    {
                                        item.emp_id = emp.ep_name;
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

                                // The responsible-employee placeholder check is the last change
                                // made to a row before it is added.
                                if (item.emp_id == "0" || item.emp_id == null)
                                {
                                    item.emp_id = "Chưa cập nhật";
                                }

                                // kh receives the final mapped row of page 3.
                                kh.Add(item);
                            }
                            // kh is bound directly and then replaced by the snapshot after the
                            // branches.
                            dgv.ItemsSource = kh;
                        }
                    }
                }
                // Same snapshot rebinding as in the other two page branches.
                dgv.ItemsSource = kh.ToList();
                // Collapsed whether or not any rows were loaded.
                pnlBoLoc.Visibility = Visibility.Collapsed;
            }
        }
    }
}
