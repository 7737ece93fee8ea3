/*
 * Fills dgv with one page of customers from the listCustomer service when the page-2 button is
 * clicked. The window's filter controls are first resolved into ids through the lookup tables
 * lstNguonKH, lstNhomKH, lstNhomKHConMacDinh and lstTT, plus the selection held in
 * clsBien.listTinhTrang. One blocking GET is then sent with a limit taken from the cboPhanTrang
 * text. Each returned row is rewritten in place so that group, status, source and staff codes
 * become names from those tables and LstNV, and the row is collected in lstKH2 before binding. The
 * tables must be filled before the click, because any code they lack stays raw on screen. The
 * handler always finishes by storing the textPage2 text in clsBien.Trang.
 */
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using Newtonsoft.Json;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    /// <summary>
    /// Interaction logic for frmCustomer.xaml
    /// </summary>
    public partial class frmCustomer : Window
    {
        /// <summary>
        /// Handles a click on the page-2 button. It turns the current filter controls into query
        /// values, picks the row limit from the page-size combo, asks the listCustomer service for
        /// one page, and replaces the codes in each returned row with readable names before binding
        /// the rows to dgv. Every request built here carries the same filter values; only the limit
        /// and the page number change between arms.
        /// </summary>
        private void btnPage2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The source id is declared before the lookup so the URL concatenation further down
            // always has a string to append, whichever branch runs.
            string idNguon = "";

            // The source id is found by matching the combo text against value. If several entries
            // share that value, the last one wins. If none matches, idNguon stays "" and the source
            // parameter goes out empty.
            foreach (var item in lstNguonKH)
            {
                // == on strings is an ordinal, case-sensitive match, so combo text that differs
                // from value only in case or surrounding spaces finds nothing. The loop has no
                // break and visits every entry on each click.
                if (cboNguonKhachHang.Text == item.value)
                {
                    // id is stored in its text form because every filter ends up concatenated into
                    // the query string.
                    idNguon = item.id.ToString();
                }
            }
            // The parent and child group ids are resolved independently. Nothing here checks that
            // the chosen child belongs to the chosen parent, so both go out exactly as picked in
            // their combos.
            string idNhomCha = "";
            string idNhomCon = "";
            // Parent groups are looked up in lstNhomKH by name. If none matches, idNhomCha stays
            // "" and groupParent is sent empty.
            foreach (var item in lstNhomKH)
            {
                // Exact text comparison with no break, so every entry of lstNhomKH is checked on
                // each click.
                if (cboNhomKhachHangCha.Text == item.gr_name)
                {
                    // gr_id is copied without conversion into the value sent as groupParent.
                    idNhomCha = item.gr_id;
                }
            }

            // Child groups are looked up in lstNhomKHConMacDinh by name, the same table used later
            // to turn row group ids into names. If none matches, idNhomCon stays "".
            foreach (var i in lstNhomKHConMacDinh)
            {
                // A name found only in lstNhomKH and not in lstNhomKHConMacDinh leaves the child
                // id empty, even when the same text is also a parent group name.
                if (cboNhomKhachHangCon.Text == i.gr_name)
                {
                    // The loop keeps running after a hit, so when two child entries share a name
                    // the later gr_id is the one sent.
                    idNhomCon = i.gr_id;
                }
            }
            // The staff value is the text inside the first pair of parentheses of the combo text.
            // For example, "Name (12)" splits on ")" into "Name (12" and "", and that splits on
            // "(" into "Name " and "12", giving "12". Text with no parentheses passes through
            // unchanged. Split always returns at least one element, so [0] and [Length - 1] stay
            // in range even for empty text. With "A (x) (12)" the result is "x", because
            // everything after the first ")" is dropped.
            string textNVPT = cboNhanVienPhuTrach.Text;
            // Convert.ToChar turns the one-character string into the char that Split takes. Split
            // keeps empty pieces, so text ending in ")" still leaves the part before it in the
            // first slot.
            string[] mangNVPT = textNVPT.Split(Convert.ToChar(")"));
            // Only the piece before the first ")" is kept, and text with no ")" comes through
            // whole.
            string chuoiNVPT = mangNVPT[0];
            // Splitting on "(" separates the display part from the id. Text that begins with "(",
            // such as "(12", splits into "" and "12".
            string[] mangIdNVPT = chuoiNVPT.Split(Convert.ToChar("("));
            // Nothing is trimmed, so "Name ( 12 )" gives " 12 " with both spaces, and that padded
            // text is what empCharge carries.
            string idNVPT = mangIdNVPT[mangIdNVPT.Length - 1];
            // The "Tất cả" entry is sent as an empty empCharge value.
            if (idNVPT == "Tất cả")
            {
                // Only the exact text "Tất cả" is cleared. Any other text with no parentheses,
                // such as a name typed by hand, is sent whole as empCharge.
                idNVPT = "";
            }
            // Same parsing as the staff-in-charge combo above, for the creator filter. "Tất cả"
            // again becomes an empty value.
            string textNVTao = cboNhanVienTaoKhachHang.Text;
            // The creator text is split into its own variables, so the staff-in-charge values
            // above stay as computed.
            string[] mangNVTao = textNVTao.Split(Convert.ToChar(")"));
            string chuoiNVTao = mangNVTao[0];
            string[] mangIdNVTao = chuoiNVTao.Split(Convert.ToChar("("));
            // For "Name (7)" this gives "7". For "Tất cả", which has no parentheses, it gives "Tất
            // cả" itself, which the check below clears.
            string idNVTao = mangIdNVTao[mangIdNVTao.Length - 1];
            // The match is case-sensitive, so "tất cả" written in lowercase would not be cleared
            // and would be sent as the creater value.
            if (idNVTao == "Tất cả")
            {
                idNVTao = "";
            }
            // The status names chosen in clsBien.listTinhTrang are mapped to ids through lstTT.
            // The ids come out in lstTT order, not selection order. A name listed twice in
            // clsBien.listTinhTrang adds its id twice. Two lstTT entries with the same name both
            // add their ids.
            List<string> DanhSachTT = new List<string>();
            // The outer loop walks lstTT and the inner one walks the selected names, so each lstTT
            // entry is compared with every selected name.
            foreach (var item in lstTT)
            {
                // clsBien.listTinhTrang is only read in this handler, and the selection it holds
                // is not changed here.
                foreach (var item2 in clsBien.listTinhTrang)
                {
                    // Names are compared exactly, so a selected name spelled in any way
                    // differently from stt_name adds no id.
                    if (item2 == item.stt_name)
                    {
                        // stt_id is added as text, ready to be joined into the status parameter.
                        DanhSachTT.Add(item.stt_id);
                    }
                }
            }
            // The ids are joined with commas and the trailing comma is removed. For example, "3"
            // and "5" give "3,5," and then "3,5". The Count check stops Remove(-1) from running on
            // an empty string, where it would throw ArgumentOutOfRangeException. With nothing
            // selected, status is sent as an empty value.
            string tinhTrang = "";
            if (DanhSachTT.Count > 0)
            {
                // Every id, the last one included, is followed by a comma, and the removal below
                // takes the final one off again.
                foreach (var item in DanhSachTT)
                {
                    // With a single id "7" this loop builds "7,", which the next step turns into
                    // "7".
                    tinhTrang = tinhTrang + item + ",";
                }
                // Remove(Length - 1) drops exactly one character, the comma written after the last
                // id.
                tinhTrang = tinhTrang.Remove(tinhTrang.Length - 1);
            }
            // A new list is created on every click. dgv is only rebound after a response has been
            // parsed and mapped. If the request fails, lstKH2 is left empty and dgv keeps the rows
            // it already had.
            lstKH2 = new List<clsKhachHang.KhachHang>();

            // The four navigation buttons are shown before the page-size check. They therefore
            // become visible even when the page-size text matches none of the five sizes and no
            // request is sent.
            btnDau.Visibility = Visibility.Visible;
            btnLui1.Visibility = Visibility.Visible;
            btnCuoi.Visibility = Visibility.Visible;
            btnLen1.Visibility = Visibility.Visible;

            // The page size is chosen by exact combo text, and only the five listed sizes send a
            // request. Any other text skips the request and the button highlighting, but
            // clsBien.Trang is still set at the end.
            if (cboPhanTrang.Text == "10 bản ghi trên trang")
            {
                // Both arms request the page shown on textPage2. This arm reads the label text,
                // and the else arm runs only when the label reads "2" and sends page=2. The arms
                // share the same filters and the same limit.
                if (textPage2.Text != "2")
                {
                    // Marks page 2 as the current page. The other two page buttons go back to
                    // white.
                    btnPage1.Background = System.Windows.Media.Brushes.White;
                    // The highlight is applied before the request, so page 2 shows as current even
                    // when the request then fails and dgv keeps its earlier rows.
                    btnPage2.Background = System.Windows.Media.Brushes.BlueViolet;
                    btnPage3.Background = System.Windows.Media.Brushes.White;
                    
                    // The try covers the request, the parsing and the whole row mapping. Any
                    // exception there stops the load at that point, is shown in a message box and
                    // is not rethrown.
                    try
                    {
                        // The using block disposes the client when the arm ends, also when an
                        // exception leaves it early.
                        using (HttpClient client = new HttpClient())
                        {
                            // The query sends the page from textPage2, a fixed limit of 10, and
                            // the search text. startHour and endHour are built from the hour and
                            // minute boxes, so "08" and "30" give "08:30". The dates are sent as
                            // the pickers display them. Filters with no value are still sent as
                            // empty parameters, for example "&source=".
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=10" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + (textGio2.Text + ":" + textPhut2.Text) + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;
                            // The token is added to this client's default headers. The client is
                            // new on every click, so the header appears once per request.
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            // GetAsync returns a task, and reading its Result on the next line
                            // blocks the UI thread until the service answers. A failure inside the
                            // task arrives as an AggregateException, so the catch receives that
                            // wrapper and not the inner exception.
                            var response = client.GetAsync(url);
                            // EnsureSuccessStatusCode throws HttpRequestException for any status
                            // outside 200 to 299. It is thrown directly, not wrapped, and no body
                            // is read or parsed after it.
                            var content = response.Result.EnsureSuccessStatusCode().Content;
                            // The whole body is read into one string, again by blocking on Result.
                            var data = content.ReadAsStringAsync().Result;
                            // JsonConvert.DeserializeObject returns null for an empty body, which
                            // the check below handles. Malformed JSON throws and ends up in the
                            // catch.
                            clsKhachHang.Root rp = JsonConvert.DeserializeObject<clsKhachHang.Root>(data);

                            // A null result skips both the total and the binding, so the window
                            // keeps showing whatever the previous load left.
                            if (rp != null)
                            {
                                // The total is shown before any row is processed. String
                                // concatenation turns a null total into empty text.
                                txtTongSoDong.Text = rp.total + "";

                                // Rows are mapped in the order the service returns them, and each
                                // deserialized object is changed in place. If data is null, this
                                // foreach throws once the total has already been shown, and dgv
                                // keeps its earlier rows.
                                foreach (var item in rp.data)
                                {
                                    // Only the child group table lstNhomKHConMacDinh is searched.
                                    // A group_id that is not in it stays as the raw id. On a match
                                    // the id in group_id is overwritten with the name.
                                    foreach (var item1 in lstNhomKHConMacDinh)
                                    {
                                        // This is plain string equality, so a row whose group_id
                                        // is null only matches an entry whose gr_id is also null.
                                        if (item.group_id == item1.gr_id)
                                        {
                                            // The loop keeps going after this write, so the new
                                            // name is compared with the remaining gr_id values. A
                                            // name equal to a later entry's id would be replaced
                                            // again by that entry's name.
                                            item.group_id = item1.gr_name;
                                        }
                                    }

                                    // Status codes become names by matching stt_id. A "0" code
                                    // gets the "Chưa cập nhật" placeholder as soon as one lstTT
                                    // entry fails to match. So an entry whose stt_id is "0" only
                                    // wins if it is the first entry in lstTT. The loop keeps going
                                    // after a hit, and the name just written is compared against
                                    // the remaining ids. When lstTT is empty the body never runs
                                    // and "0" stays as the raw code. A null status never matches
                                    // and stays null.
                                    foreach (var item1 in lstTT)
                                    {
                                        if (item.status == item1.stt_id)
                                        {
                                            // Worked case: with lstTT entries whose ids are "1"
                                            // and "2" and whose names are A and B, a row status of
                                            // "2" fails the first entry, matches the second and
                                            // becomes B.
                                            item.status = item1.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            // Worked case: with entries "1" then "0", a row status
                                            // of "0" fails against "1" and becomes "Chưa cập nhật"
                                            // right there, so the name of the "0" entry never
                                            // reaches the row.
                                            item.status = "Chưa cập nhật";
                                        }
                                    }

                                    // Source codes follow the same pattern as status. item2.id +
                                    // "" turns the id into text so it can be compared with the
                                    // text code in resoure. The "0" placeholder is only written
                                    // when lstNguonKH has at least one entry that does not match.
                                    // With an empty lstNguonKH a "0" code is shown as is.
                                    foreach (var item2 in lstNguonKH)
                                    {
                                        // For an entry with id 5, item2.id + "" gives "5" and
                                        // matches a resoure of "5". Equality is ordinal, so a
                                        // resoure of "05" would not match.
                                        if (item2.id + "" == item.resoure)
                                        {
                                            // After this write the loop continues, and the new
                                            // name is compared with the ids of the later entries.
                                            item.resoure = item2.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            // Once written, the value is no longer "0", so this
                                            // branch runs at most once per row.
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    // Each row gets three new lists, so no two rows share a list
                                    // instance. The lists are refilled from the current lookup
                                    // tables on every load.
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    // Only statuses flagged with status == 1 go into the row's own
                                    // DanhSachTinhTrang. The status name shown on the row was
                                    // looked up across all of lstTT. So a row can show a status
                                    // that is not in its own list.
                                    foreach (var item3 in lstTT)
                                    {
                                        // status is compared with the number 1, so entries with
                                        // any other value, 0 included, are left out.
                                        if (item3.status == 1)
                                        {
                                            // Names are added in lstTT order, one per flagged
                                            // entry, so a name that occurs twice in lstTT occurs
                                            // twice in the row's list.
                                            item.DanhSachTinhTrang.Add(item3.stt_name);
                                        }
                                    }
                                    // Every child group name and every source name is copied,
                                    // unfiltered and in lookup-table order.
                                    foreach (var item4 in lstNhomKHConMacDinh)
                                    {
                                        // Group names come from the same table the group lookup
                                        // used, so a row whose group was mapped finds its own name
                                        // in this list.
                                        item.DanhSachNhomKH.Add(item4.gr_name);
                                    }
                                    foreach (var item5 in lstNguonKH)
                                    {
                                        // value is the same text that the source lookup writes
                                        // into resoure, so a mapped source name is always among
                                        // these entries.
                                        item.DanhSachNguonKH.Add(item5.value);
                                    }
                                    // The three checks are independent ifs, not else-if, so one
                                    // employee can fill the creator, the handover user and the
                                    // person in charge on the same row. A field whose id matches
                                    // no ep_id keeps the raw id, unless the "0"/null rule below
                                    // replaces it.
                                    foreach (var item6 in LstNV)
                                    {
                                        // Each comparison reads the field's current value. Once a
                                        // field holds a name, the later entries compare their
                                        // ep_id with that name instead of the original id.
                                        if (item.user_create_id == item6.ep_id)
                                        {
                                            item.user_create_id = item6.ep_name;
                                        }
                                        if (item.user_handing_over_work == item6.ep_id)
                                        {
                                            item.user_handing_over_work = item6.ep_name;
                                        }
                                        if (item.emp_id == item6.ep_id)
                                        {
                                            // After this loop the three staff fields hold display
                                            // names wherever a match was found, not ids, so
                                            // anything that later reads these fields from the
                                            // bound rows gets names.
                                            item.emp_id = item6.ep_name;
                                        }

                                    }
                                    // These placeholder checks run after the employee lookup. A
                                    // "0" code still gets a real name if LstNV holds an employee
                                    // whose ep_id is "0". Unlike status and source, this step also
                                    // covers null. It applies even when LstNV is empty, because it
                                    // sits outside the loop.
                                    if (item.user_create_id == "0" || item.user_create_id == null)
                                    {
                                        item.user_create_id = "Chưa cập nhật";

                                    }

                                    // Once all three checks have run, none of the staff fields on
                                    // a row is null or "0", even when an employee's ep_name was
                                    // itself "0" or null.
                                    if (item.user_handing_over_work == "0" || item.user_handing_over_work == null)
                                    {
                                        item.user_handing_over_work = "Chưa cập nhật";

                                    }

                                    if (item.emp_id == "0" || item.emp_id == null)
                                    {
                                        item.emp_id = "Chưa cập nhật";

                                    }
                                    // A row is added only after all of its fields have been
                                    // mapped.
                                    lstKH2.Add(item);
                                }
                                // Assigning a new list reference makes the grid regenerate its
                                // rows. All rows are in lstKH2 before this assignment.
                                dgv.ItemsSource = lstKH2;
                            }
                        }
                    }
                    catch (Exception k)
                    {
                        // Only k.Message is shown. The handler then carries on to the final
                        // assignment of clsBien.Trang.
                        MessageBox.Show(k.Message);
                    }
                }
                else
                {
                    // The label already reads "2" here. The highlighting and the navigation
                    // buttons are set the same way as in the arm above.
                    btnPage1.Background = System.Windows.Media.Brushes.White;
                    // The same three brushes as in the other arm are set, so page 2 ends
                    // highlighted whichever arm runs.
                    btnPage2.Background = System.Windows.Media.Brushes.BlueViolet;
                    btnPage3.Background = System.Windows.Media.Brushes.White;

                    btnLui1.Visibility = Visibility.Visible;
                    btnDau.Visibility = Visibility.Visible;
                    btnLen1.Visibility = Visibility.Visible;
                    btnCuoi.Visibility = Visibility.Visible;
                    // From here the request, parsing and mapping do the same as in the first arm.
                    // Only the way the page value is written into the URL differs.
                    try
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            // page=2 is fixed here, which equals the label text because this arm
                            // only runs when the label reads "2".
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=2"  + "&limit=10" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + (textGio2.Text + ":" + textPhut2.Text) + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;
                            // dt.token is read at the moment of the click, so a token changed
                            // between clicks is used on the next request.
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            // This call blocks on Result as in the first arm, and the window does
                            // not respond while the service answers.
                            var response = client.GetAsync(url);
                            // A non-success status throws here and skips the entire mapping, and
                            // the catch at the end of this arm reports it.
                            var content = response.Result.EnsureSuccessStatusCode().Content;
                            var data = content.ReadAsStringAsync().Result;
                            // By default Json.NET matches JSON property names to clsKhachHang.Root
                            // without regard to case. Properties the JSON lacks keep their default
                            // values.
                            clsKhachHang.Root rp = JsonConvert.DeserializeObject<clsKhachHang.Root>(data);

                            if (rp != null)
                            {
                                // txtTongSoDong shows rp.total as the service reported it. It is
                                // not counted from the rows in rp.data.
                                txtTongSoDong.Text = rp.total + "";

                                // Same row mapping as in the arm above: group, status, source and
                                // staff codes become names, "0" becomes the placeholder, and the
                                // per-row lists are refilled.
                                foreach (var item in rp.data)
                                {
                                    foreach (var item1 in lstNhomKHConMacDinh)
                                    {
                                        // Worked case: a row with group_id "7" and an entry with
                                        // gr_id "7" and gr_name A ends with group_id A.
                                        if (item.group_id == item1.gr_id)
                                        {
                                            item.group_id = item1.gr_name;
                                        }
                                    }

                                    foreach (var item1 in lstTT)
                                    {
                                        // status is compared as text with stt_id, so a code of "3"
                                        // matches only the text "3", not "03" or " 3".
                                        if (item.status == item1.stt_id)
                                        {
                                            item.status = item1.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";
                                        }
                                    }

                                    foreach (var item2 in lstNguonKH)
                                    {
                                        if (item2.id + "" == item.resoure)
                                        {
                                            item.resoure = item2.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    // Each row in this arm also receives new lists, so rows from
                                    // the previous load keep their own lists untouched.
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var item3 in lstTT)
                                    {
                                        if (item3.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(item3.stt_name);
                                        }
                                    }
                                    foreach (var item4 in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(item4.gr_name);
                                    }
                                    foreach (var item5 in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(item5.value);
                                    }
                                    // LstNV is scanned once per row, and each entry is checked
                                    // against all three staff fields.
                                    foreach (var item6 in LstNV)
                                    {
                                        if (item.user_create_id == item6.ep_id)
                                        {
                                            item.user_create_id = item6.ep_name;
                                        }
                                        if (item.user_handing_over_work == item6.ep_id)
                                        {
                                            item.user_handing_over_work = item6.ep_name;
                                        }
                                        if (item.emp_id == item6.ep_id)
                                        {
                                            item.emp_id = item6.ep_name;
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
                                    // lstKH2 only receives rows whose mapping finished. If an
                                    // exception stops the loop, the rows already added stay in
                                    // lstKH2 but are never bound to dgv.
                                    lstKH2.Add(item);
                                }
                                // This replaces the grid's previous ItemsSource with this click's
                                // list, so the grid no longer refers to the list from the earlier
                                // load.
                                dgv.ItemsSource = lstKH2;
                            }
                        }
                    }
                    catch (Exception k)
                    {
                        // As in the first arm, the message is shown and the grid is left as it
                        // was.
                        MessageBox.Show(k.Message);
                    }
                }
            }
            else if (cboPhanTrang.Text == "20 bản ghi trên trang")
            {
                // The 20-row page size follows the same steps as the 10-row branch, with limit=20.
                if (textPage2.Text != "2")
                {
                    btnPage1.Background = System.Windows.Media.Brushes.White;
                    // The 20-row size highlights page 2 before its request is sent, in the same
                    // way as the 10-row size.
                    btnPage2.Background = System.Windows.Media.Brushes.BlueViolet;
                    btnPage3.Background = System.Windows.Media.Brushes.White;
                    
                    // Worked case: with textPage2 reading "4", this arm sends "&page=4&limit=20"
                    // along with the shared filters.
                    try
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            // The page comes from the label and the limit is 20. The filters are
                            // the same values used in every other arm.
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=20" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + (textGio2.Text + ":" + textPhut2.Text) + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;
                            // The token goes out as the raw Authorization value, and no scheme
                            // prefix is added to it in this code.
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            // Any status outside 200 to 299 ends this arm here, before rp.total is
                            // shown.
                            var content = response.Result.EnsureSuccessStatusCode().Content;
                            var data = content.ReadAsStringAsync().Result;
                            clsKhachHang.Root rp = JsonConvert.DeserializeObject<clsKhachHang.Root>(data);

                            if (rp != null)
                            {
                                txtTongSoDong.Text = rp.total + "";

                                // Each object in rp.data is itself added to lstKH2, so the grid
                                // displays the mutated deserialized objects rather than copies.
                                foreach (var item in rp.data)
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

                                    foreach (var item2 in lstNguonKH)
                                    {
                                        // Worked case: with lstNguonKH holding ids 1 and 2 and a
                                        // row resoure of "0", the first entry already writes the
                                        // placeholder. The second then compares "2" with that
                                        // placeholder and leaves it.
                                        if (item2.id + "" == item.resoure)
                                        {
                                            item.resoure = item2.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var item3 in lstTT)
                                    {
                                        if (item3.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(item3.stt_name);
                                        }
                                    }
                                    foreach (var item4 in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(item4.gr_name);
                                    }
                                    foreach (var item5 in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(item5.value);
                                    }
                                    foreach (var item6 in LstNV)
                                    {
                                        // The three staff fields are compared with every ep_id, so
                                        // one pass over LstNV costs three comparisons per employee
                                        // for each row.
                                        if (item.user_create_id == item6.ep_id)
                                        {
                                            item.user_create_id = item6.ep_name;
                                        }
                                        if (item.user_handing_over_work == item6.ep_id)
                                        {
                                            item.user_handing_over_work = item6.ep_name;
                                        }
                                        if (item.emp_id == item6.ep_id)
                                        {
                                            item.emp_id = item6.ep_name;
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
                                // Nothing here trims the list to 20, so the grid receives every
                                // row in rp.data.
                                dgv.ItemsSource = lstKH2;


                            }
                        }
                    }
                    catch (Exception k)
                    {
                        // The message box is the only reaction to a failure in this arm, and
                        // lstKH2 and dgv are not reset.
                        MessageBox.Show(k.Message);
                    }
                }
                else
                {
                    btnPage1.Background = System.Windows.Media.Brushes.White;
                    // Page 2 is highlighted before the fixed page=2 request is built.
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
                            // page=2 with limit=20. This arm runs only when the label reads "2".
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=2" + "&limit=20" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + (textGio2.Text + ":" + textPhut2.Text) + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            // The content is taken only after the status check passes, so an error
                            // body is never deserialized.
                            var content = response.Result.EnsureSuccessStatusCode().Content;
                            var data = content.ReadAsStringAsync().Result;
                            clsKhachHang.Root rp = JsonConvert.DeserializeObject<clsKhachHang.Root>(data);

                            if (rp != null)
                            {
                                txtTongSoDong.Text = rp.total + "";

                                foreach (var item in rp.data)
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
                                            // Worked case: with an entry "0" named Z first and an
                                            // entry "1" named Y second, a row status of "0"
                                            // matches the first entry and becomes Z. The second
                                            // entry then compares "Z" with "1" and leaves it.
                                            item.status = item1.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";
                                        }
                                    }

                                    foreach (var item2 in lstNguonKH)
                                    {
                                        if (item2.id + "" == item.resoure)
                                        {
                                            item.resoure = item2.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var item3 in lstTT)
                                    {
                                        if (item3.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(item3.stt_name);
                                        }
                                    }
                                    foreach (var item4 in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(item4.gr_name);
                                    }
                                    foreach (var item5 in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(item5.value);
                                    }
                                    foreach (var item6 in LstNV)
                                    {
                                        if (item.user_create_id == item6.ep_id)
                                        {
                                            // Worked case: with LstNV holding ep_id "9" named N, a
                                            // row whose user_create_id and emp_id are both "9"
                                            // shows N in both columns after one pass.
                                            item.user_create_id = item6.ep_name;
                                        }
                                        if (item.user_handing_over_work == item6.ep_id)
                                        {
                                            item.user_handing_over_work = item6.ep_name;
                                        }
                                        if (item.emp_id == item6.ep_id)
                                        {
                                            item.emp_id = item6.ep_name;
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
                                // As with the other sizes, the grid receives every row the service
                                // returned for this limit.
                                dgv.ItemsSource = lstKH2;


                            }
                        }
                    }
                    catch (Exception k)
                    {
                        MessageBox.Show(k.Message);
                    }
                }
            }
            else if (cboPhanTrang.Text == "30 bản ghi trên trang")
            {
                // The 30-row page size follows the same steps as the 10-row branch, with limit=30.
                if (textPage2.Text != "2")
                {
                    btnPage1.Background = System.Windows.Media.Brushes.White;
                    // Page 2 is marked before the 30-row request in the same way as for the
                    // smaller sizes.
                    btnPage2.Background = System.Windows.Media.Brushes.BlueViolet;
                    btnPage3.Background = System.Windows.Media.Brushes.White;
                    
                    // Worked case: with textPage2 reading "5", the query contains
                    // "&page=5&limit=30".
                    try
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            // The page comes from the label and the limit is 30.
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=30" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + (textGio2.Text + ":" + textPhut2.Text) + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;
                            // A new client is built for this arm, and the header is added to it
                            // once.
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            // Reading Result here waits for the response, and a connection failure
                            // surfaces from this call as an AggregateException.
                            var content = response.Result.EnsureSuccessStatusCode().Content;
                            var data = content.ReadAsStringAsync().Result;
                            clsKhachHang.Root rp = JsonConvert.DeserializeObject<clsKhachHang.Root>(data);

                            if (rp != null)
                            {
                                txtTongSoDong.Text = rp.total + "";

                                foreach (var item in rp.data)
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
                                        // Worked case: with lstTT ids "1", "2" and "3" and a row
                                        // status of "3", the first two entries fail without any
                                        // change because the status is not "0", and the third maps
                                        // it.
                                        if (item.status == item1.stt_id)
                                        {
                                            item.status = item1.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";
                                        }
                                    }

                                    foreach (var item2 in lstNguonKH)
                                    {
                                        if (item2.id + "" == item.resoure)
                                        {
                                            // Worked case: a resoure of "9" that matches no id in
                                            // lstNguonKH and is not "0" stays "9" on the grid.
                                            item.resoure = item2.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var item3 in lstTT)
                                    {
                                        if (item3.status == 1)
                                        {
                                            // Only names are copied into the row's list, and the
                                            // stt_id values are not kept there.
                                            item.DanhSachTinhTrang.Add(item3.stt_name);
                                        }
                                    }
                                    foreach (var item4 in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(item4.gr_name);
                                    }
                                    foreach (var item5 in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(item5.value);
                                    }
                                    foreach (var item6 in LstNV)
                                    {
                                        if (item.user_create_id == item6.ep_id)
                                        {
                                            item.user_create_id = item6.ep_name;
                                        }
                                        if (item.user_handing_over_work == item6.ep_id)
                                        {
                                            item.user_handing_over_work = item6.ep_name;
                                        }
                                        if (item.emp_id == item6.ep_id)
                                        {
                                            item.emp_id = item6.ep_name;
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
                    catch (Exception k)
                    {
                        MessageBox.Show(k.Message);
                    }
                }
                else
                {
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
                            // page=2 with limit=30. This arm runs only when the label reads "2".
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=2" + "&limit=30" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + (textGio2.Text + ":" + textPhut2.Text) + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            // With a non-success status, the exception comes from
                            // EnsureSuccessStatusCode on this line, and the message box shows its
                            // message.
                            var content = response.Result.EnsureSuccessStatusCode().Content;
                            var data = content.ReadAsStringAsync().Result;
                            clsKhachHang.Root rp = JsonConvert.DeserializeObject<clsKhachHang.Root>(data);

                            if (rp != null)
                            {
                                txtTongSoDong.Text = rp.total + "";

                                foreach (var item in rp.data)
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

                                    foreach (var item2 in lstNguonKH)
                                    {
                                        if (item2.id + "" == item.resoure)
                                        {
                                            item.resoure = item2.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var item3 in lstTT)
                                    {
                                        if (item3.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(item3.stt_name);
                                        }
                                    }
                                    foreach (var item4 in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(item4.gr_name);
                                    }
                                    foreach (var item5 in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(item5.value);
                                    }
                                    foreach (var item6 in LstNV)
                                    {
                                        if (item.user_create_id == item6.ep_id)
                                        {
                                            // Worked case: a user_create_id of "0", with no
                                            // employee whose ep_id is "0", passes through the loop
                                            // unchanged and becomes "Chưa cập nhật" just below.
                                            item.user_create_id = item6.ep_name;
                                        }
                                        if (item.user_handing_over_work == item6.ep_id)
                                        {
                                            item.user_handing_over_work = item6.ep_name;
                                        }
                                        if (item.emp_id == item6.ep_id)
                                        {
                                            item.emp_id = item6.ep_name;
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
                    catch (Exception k)
                    {
                        MessageBox.Show(k.Message);
                    }
                }
            }
            else if (cboPhanTrang.Text == "40 bản ghi trên trang")
            {
                // The 40-row page size follows the same steps as the 10-row branch, with limit=40.
                if (textPage2.Text != "2")
                {
                    btnPage1.Background = System.Windows.Media.Brushes.White;
                    btnPage2.Background = System.Windows.Media.Brushes.BlueViolet;
                    btnPage3.Background = System.Windows.Media.Brushes.White;
                    
                    // Worked case: with textPage2 reading "6", the query contains
                    // "&page=6&limit=40".
                    try
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            // The page comes from the label and the limit is 40.
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=40" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + (textGio2.Text + ":" + textPhut2.Text) + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            var content = response.Result.EnsureSuccessStatusCode().Content;
                            var data = content.ReadAsStringAsync().Result;
                            clsKhachHang.Root rp = JsonConvert.DeserializeObject<clsKhachHang.Root>(data);

                            if (rp != null)
                            {
                                txtTongSoDong.Text = rp.total + "";

                                foreach (var item in rp.data)
                                {
                                    foreach (var item1 in lstNhomKHConMacDinh)
                                    {
                                        if (item.group_id == item1.gr_id)
                                        {
                                            // Worked case: take two entries, one with gr_id "1"
                                            // named "2" and one with gr_id "2" named B. A row
                                            // group_id of "1" becomes "2" and then B, because each
                                            // new value is compared with the later ids.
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

                                    foreach (var item2 in lstNguonKH)
                                    {
                                        if (item2.id + "" == item.resoure)
                                        {
                                            item.resoure = item2.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var item3 in lstTT)
                                    {
                                        if (item3.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(item3.stt_name);
                                        }
                                    }
                                    foreach (var item4 in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(item4.gr_name);
                                    }
                                    foreach (var item5 in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(item5.value);
                                    }
                                    foreach (var item6 in LstNV)
                                    {
                                        if (item.user_create_id == item6.ep_id)
                                        {
                                            // If one employee's ep_name equals a later employee's
                                            // ep_id, a field mapped to the first name is mapped
                                            // again to the second employee's name.
                                            item.user_create_id = item6.ep_name;
                                        }
                                        if (item.user_handing_over_work == item6.ep_id)
                                        {
                                            item.user_handing_over_work = item6.ep_name;
                                        }
                                        if (item.emp_id == item6.ep_id)
                                        {
                                            item.emp_id = item6.ep_name;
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
                    catch (Exception k)
                    {
                        MessageBox.Show(k.Message);
                    }
                }
                else
                {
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
                            // page=2 with limit=40. This arm runs only when the label reads "2".
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=2" + "&limit=40" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + (textGio2.Text + ":" + textPhut2.Text) + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            var content = response.Result.EnsureSuccessStatusCode().Content;
                            var data = content.ReadAsStringAsync().Result;
                            clsKhachHang.Root rp = JsonConvert.DeserializeObject<clsKhachHang.Root>(data);

                            if (rp != null)
                            {
                                txtTongSoDong.Text = rp.total + "";

                                foreach (var item in rp.data)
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

                                    foreach (var item2 in lstNguonKH)
                                    {
                                        if (item2.id + "" == item.resoure)
                                        {
                                            item.resoure = item2.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var item3 in lstTT)
                                    {
                                        if (item3.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(item3.stt_name);
                                        }
                                    }
                                    foreach (var item4 in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(item4.gr_name);
                                    }
                                    foreach (var item5 in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(item5.value);
                                    }
                                    foreach (var item6 in LstNV)
                                    {
                                        if (item.user_create_id == item6.ep_id)
                                        {
                                            item.user_create_id = item6.ep_name;
                                        }
                                        if (item.user_handing_over_work == item6.ep_id)
                                        {
                                            item.user_handing_over_work = item6.ep_name;
                                        }
                                        if (item.emp_id == item6.ep_id)
                                        {
                                            item.emp_id = item6.ep_name;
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
                    catch (Exception k)
                    {
                        MessageBox.Show(k.Message);
                    }
                }
            }
            else if (cboPhanTrang.Text == "50 bản ghi trên trang")
            {
                // The 50-row page size follows the same steps as the 10-row branch, with limit=50.
                if (textPage2.Text != "2")
                {
                    btnPage1.Background = System.Windows.Media.Brushes.White;
                    btnPage2.Background = System.Windows.Media.Brushes.BlueViolet;
                    btnPage3.Background = System.Windows.Media.Brushes.White;
                    
                    // Worked case: with textPage2 reading "3", the query contains
                    // "&page=3&limit=50".
                    try
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            // The page comes from the label and the limit is 50.
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=50" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + (textGio2.Text + ":" + textPhut2.Text) + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            var content = response.Result.EnsureSuccessStatusCode().Content;
                            var data = content.ReadAsStringAsync().Result;
                            clsKhachHang.Root rp = JsonConvert.DeserializeObject<clsKhachHang.Root>(data);

                            if (rp != null)
                            {
                                txtTongSoDong.Text = rp.total + "";

                                foreach (var item in rp.data)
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

                                    foreach (var item2 in lstNguonKH)
                                    {
                                        if (item2.id + "" == item.resoure)
                                        {
                                            item.resoure = item2.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var item3 in lstTT)
                                    {
                                        if (item3.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(item3.stt_name);
                                        }
                                    }
                                    foreach (var item4 in lstNhomKHConMacDinh)
                                    {
                                        // With an empty lstNhomKHConMacDinh, DanhSachNhomKH stays
                                        // empty and every group_id keeps its raw value.
                                        item.DanhSachNhomKH.Add(item4.gr_name);
                                    }
                                    foreach (var item5 in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(item5.value);
                                    }
                                    foreach (var item6 in LstNV)
                                    {
                                        if (item.user_create_id == item6.ep_id)
                                        {
                                            item.user_create_id = item6.ep_name;
                                        }
                                        if (item.user_handing_over_work == item6.ep_id)
                                        {
                                            item.user_handing_over_work = item6.ep_name;
                                        }
                                        // Worked case: a row whose emp_id is null matches no entry
                                        // with a non-null ep_id, stays null through this loop, and
                                        // then becomes "Chưa cập nhật".
                                        if (item.emp_id == item6.ep_id)
                                        {
                                            item.emp_id = item6.ep_name;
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
                    catch (Exception k)
                    {
                        MessageBox.Show(k.Message);
                    }
                }
                else
                {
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
                            // page=2 with limit=50. This arm runs only when the label reads "2".
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=2" + "&limit=50" + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + (textGio2.Text + ":" + textPhut2.Text) + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            var content = response.Result.EnsureSuccessStatusCode().Content;
                            var data = content.ReadAsStringAsync().Result;
                            clsKhachHang.Root rp = JsonConvert.DeserializeObject<clsKhachHang.Root>(data);

                            if (rp != null)
                            {
                                txtTongSoDong.Text = rp.total + "";

                                foreach (var item in rp.data)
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

                                    foreach (var item2 in lstNguonKH)
                                    {
                                        if (item2.id + "" == item.resoure)
                                        {
                                            item.resoure = item2.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var item3 in lstTT)
                                    {
                                        // When no lstTT entry has status 1, every row's
                                        // DanhSachTinhTrang ends up empty but never null.
                                        if (item3.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(item3.stt_name);
                                        }
                                    }
                                    foreach (var item4 in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(item4.gr_name);
                                    }
                                    foreach (var item5 in lstNguonKH)
                                    {
                                        // With an empty lstNguonKH, each row still receives an
                                        // empty list rather than null.
                                        item.DanhSachNguonKH.Add(item5.value);
                                    }
                                    foreach (var item6 in LstNV)
                                    {
                                        if (item.user_create_id == item6.ep_id)
                                        {
                                            item.user_create_id = item6.ep_name;
                                        }
                                        if (item.user_handing_over_work == item6.ep_id)
                                        {
                                            item.user_handing_over_work = item6.ep_name;
                                        }
                                        if (item.emp_id == item6.ep_id)
                                        {
                                            item.emp_id = item6.ep_name;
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
                                    // Rows are added in the order they come from rp.data.
                                    lstKH2.Add(item);
                                }
                                dgv.ItemsSource = lstKH2;


                            }
                        }
                    }
                    catch (Exception k)
                    {
                        MessageBox.Show(k.Message);
                    }
                }
            }
            // This runs after every branch. It runs whether the request succeeded, failed, or was
            // skipped because no page size matched. clsBien.Trang always ends up holding the label
            // text.
            clsBien.Trang = textPage2.Text;
        }
    }
}
