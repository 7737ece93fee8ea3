/*
 * Reloads the customer grid when the rows-per-page choice changes. The handler first turns the
 * filter controls and clsBien.listTinhTrang into ids. It then lets whichever of btnPage1, btnPage2
 * and btnPage3 is highlighted decide the page number, sends one listCustomer GET with the token,
 * and maps each returned row's ids to display names before binding the rows to dgv. The page-3
 * case also rewrites the three page labels and the TongSoTrang field from the total shown before
 * the request. The chosen size label is kept in clsBien.DuLieuToiDa, and a last check moves the
 * highlight when fewer than three pages exist.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using AppCRM.Properties;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using Newtonsoft.Json;
using RestSharp;
using SocketIOClient;
using System.Net.Http;
using System.Net.Http.Headers;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    public partial class frmCustomer : Window
    {
        #region Load danh sách khách hàng combobox 10 20 30 40 50 bản ghi trên trang
        /// <summary>
        /// Reloads the current page of customers after the rows-per-page choice changes. All filter
        /// values are read once at the top and shared by every branch. The page actually fetched
        /// depends on which of btnPage1, btnPage2 and btnPage3 is highlighted. The handler returns
        /// only after the response has been read and mapped, because it waits on .Result.
        /// </summary>
        private void cboPhanTrang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // sender is expected to be the page-size ComboBox. Any other sender makes comboxItem
            // null, and the next line throws outside any try.
            var comboxItem = sender as ComboBox;
            // A null result, from an empty selection or a non-string item, matches none of the
            // five labels below. In that case nothing is reloaded or stored, and only the closing
            // TongSoTrang check runs.
            var soBanGhi = comboxItem.SelectedItem as string;
            // Source filter. It keeps the id of the lstNguonKH entry whose value equals the
            // combobox text. It stays empty when nothing matches. The loop does not stop at the
            // first hit, so if two entries share a value the last one wins.
            string idNguon = "";
            // Matching uses exact, case-sensitive string equality, so a value that differs only by
            // case or spacing counts as no match.
            foreach (var item in lstNguonKH)
            {
                if (cboNguonKhachHang.Text == item.value)
                {
                    // The id is turned into text so it can go straight into the query string. An
                    // id of 7 becomes "7".
                    idNguon = item.id.ToString();
                }
            }
            // Parent and child group filters work alike. Each keeps the gr_id of the last entry
            // whose gr_name equals the combobox text, or stays empty when none does.
            string idNhomCha = "";
            // Both group ids start empty and go out as empty groupParent and groupChild values
            // when no name matches.
            string idNhomCon = "";
            // Parent names are looked up in lstNhomKH, a different list from the one used for
            // child names below.
            foreach (var item in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == item.gr_name)
                {
                    idNhomCha = item.gr_id;
                }
            }
            // The child lookup uses lstNhomKHConMacDinh, the same list later used to turn each
            // row's group_id into a name. Filter and display therefore agree on which child groups
            // exist.
            foreach (var item in lstNhomKHConMacDinh)
            {
                if (cboNhomKhachHangCon.Text == item.gr_name)
                {
                    idNhomCon = item.gr_id;
                }
            }
            // The staff text is read as name (id). Splitting on ')' and keeping the first piece
            // drops the closing bracket and everything after it. The last piece after '(' is then
            // the id. Example: "Staff (25)" gives "Staff (25" and then "25". If the name holds
            // brackets before the id, the first ')' wins: "A (b) (25)" gives "b".
            var mangNVPT = cboNhanVienPhuTrach.Text.Split(Convert.ToChar(")"));
            // String.Split always returns at least one element, so index 0 exists even for empty
            // text. An empty combobox text therefore ends as an empty id.
            var chuoiNVPT = mangNVPT[0];
            // Only the part before the first ')' is split again, so text after the id cannot
            // change the result.
            var mangIdNVPT = chuoiNVPT.Split(Convert.ToChar("("));
            // With no '(' in the text the array has a single element and the whole text becomes
            // the id, which is why the no-filter label needs the check below.
            var idNVPT = mangIdNVPT[mangIdNVPT.Length - 1];
            // Text without brackets, such as the "Tất cả" entry, passes through the split
            // unchanged. It is then replaced by an empty value, so empCharge goes out blank.
            if (idNVPT == "Tất cả")
            {
                idNVPT = "";
            }
            // Creator filter, parsed the same way as the staff in charge and sent as the creater
            // parameter.
            var mangNVTao = cboNhanVienTaoKhachHang.Text.Split(Convert.ToChar(")"));
            // Same split rule as for the staff in charge: "Creator (12)" yields "Creator (12" and
            // then "12".
            var chuoiNVTao = mangNVTao[0];
            var mangIdNVTao = chuoiNVTao.Split(Convert.ToChar("("));
            // An empty creator box gives an empty id here without needing the check below.
            var idNVTao = mangIdNVTao[mangIdNVTao.Length - 1];
            // "Tất cả" again means no creator filter: the parameter is sent blank.
            if (idNVTao == "Tất cả")
            {
                idNVTao = "";
            }
            // Status filter. For each status in lstTT whose name appears in clsBien.listTinhTrang,
            // its stt_id is collected. Order follows lstTT, and a name listed twice in
            // listTinhTrang adds the same id twice.
            List<string> dstt = new List<string>();
            // Makes lstTT.Count times listTinhTrang.Count comparisons. With either list empty,
            // dstt stays empty and no status filter is sent.
            foreach (var item in lstTT)
            {
                foreach (var item2 in clsBien.listTinhTrang)
                {
                    if (item2 == item.stt_name)
                    {
                        dstt.Add(item.stt_id);
                    }
                }
            }
            // Ids are joined with commas and the trailing comma is then cut: ids 2 and 5 give
            // "2,5". The Count check matters because Remove(Length - 1) on a zero-length string
            // would throw. With no matching status the parameter goes out empty.
            string taochuoidstt = "";
            if (dstt.Count > 0)
            {
                foreach (var item in dstt)
                {
                    taochuoidstt += item + ",";
                }
                taochuoidstt = taochuoidstt.Remove(taochuoidstt.Length - 1);
            }
            // SelectedItem must be a plain string equal to one of the five labels exactly. If the
            // items were ComboBoxItem objects, the as-cast would give null and no branch would
            // run. Each branch repeats the same three page cases with only the limit changed.
            if (soBanGhi == "10 bản ghi trên trang")
            {

                // lstKH2 is replaced before any request, so rows from the previous page are never
                // mixed with the new ones. The grid keeps pointing at the old list until a load
                // succeeds and reassigns ItemsSource.
                lstKH2 = new List<clsKhachHang.KhachHang>();
                // Brush == compares references, so this test holds only when the background was
                // set from the shared Brushes.BlueViolet object, as every assignment in this
                // handler does. The highlighted button decides which page is reloaded. If none of
                // the three is highlighted, no request is sent; only the list reset above and the
                // DuLieuToiDa update below take effect.
                if (btnPage1.Background == Brushes.BlueViolet)
                {
                    // btnDau and btnLui1 are hidden while page 1 is the current page. The other
                    // two page buttons are reset to white so only btnPage1 stays highlighted.
                    btnDau.Visibility = Visibility.Hidden;
                    // btnLen1 and btnCuoi are left as they were in this case.
                    btnLui1.Visibility = Visibility.Hidden;
                    // Assigning the shared Brushes.BlueViolet object again keeps the reference
                    // test true the next time the page size changes.
                    btnPage1.Background = Brushes.BlueViolet;
                    btnPage2.Background = Brushes.White;
                    btnPage3.Background = Brushes.White;
                    // The colour and visibility changes above sit outside the try, so they stay
                    // even if the load fails.
                    try
                    {
                        // The client lives only for this request and is disposed when the block
                        // ends, including when an exception leaves it.
                        using (HttpClient client = new HttpClient())
                        {
                            // Page is fixed at 1 and limit matches the chosen size of 10.
                            // startHour and endHour join the hour and minute boxes with a colon.
                            // The status, source, group and staff values are the ones computed at
                            // the top of the handler.
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status="+ taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                            // A new client is made for each request, so the header is added
                            // exactly once. The token is sent as the full header value, with no
                            // scheme prefix added here.
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            // GetAsync is not awaited. Reading .Result below blocks this thread
                            // until the response and its body arrive. A network failure surfaces
                            // there as an AggregateException, which the catch at the end of this
                            // case handles.
                            var response = client.GetAsync(url);

                            // An error HTTP status code throws into the catch. If Json.NET
                            // returns null, the guard below skips every update and the grid keeps
                            // its earlier rows.
                            clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            // Json.NET returns null for an empty body or the JSON literal null, so
                            // such a reply changes nothing on screen.
                            if (returnValues != null)
                            {
                                // This total is what the page-3 cases later divide to count pages,
                                // so it must stay a plain integer string.
                                txtTongSoDong.Text = returnValues.total.ToString();
                               

                                // Each row's ids are replaced in place by display names before the
                                // row joins lstKH2, so the grid binds to names. The objects
                                // changed are the ones from the response.
                                foreach (var item in returnValues.data)
                                {
                                    // Only child groups from lstNhomKHConMacDinh are looked up. A
                                    // group_id not found there stays as the raw id, and no
                                    // placeholder is set for groups.
                                    foreach (var item2 in lstNhomKHConMacDinh)
                                    {
                                        // Example: a row with group_id "12" and a child group with
                                        // gr_id "12" and gr_name "Retail" ends with group_id
                                        // "Retail". After the swap, later entries are compared
                                        // with "Retail" instead of "12".
                                        if (item.group_id == item2.gr_id)
                                        {
                                            item.group_id = item2.gr_name;
                                        }
                                    }
                                    // The "0" test sits inside the loop, so it runs only when
                                    // lstTT has at least one entry; with an empty lstTT a "0"
                                    // status stays "0". The field is changed while the loop runs,
                                    // so later entries compare against the new name, not the
                                    // original id.
                                    foreach (var itemtt in lstTT)
                                    {
                                        // Both sides are strings, so the ids must match character
                                        // for character: "05" does not match "5".
                                        if (item.status == itemtt.stt_id)
                                        {
                                            item.status = itemtt.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            // Example: with status "0" and lstTT holding ids "3"
                                            // and "4", the first pass sets the placeholder, and
                                            // neither id can match it afterwards.
                                            item.status = "Chưa cập nhật";

                                        }
                                    }
                                    // Source works like status. The id is compared as text with
                                    // resoure, for example 7 with "7". "0" becomes the placeholder
                                    // only when lstNguonKH has at least one entry.
                                    foreach (var items in lstNguonKH)
                                    {
                                        // items.id is an int and is turned into text for the
                                        // compare: id 4 matches resoure "4" but not "04".
                                        if (items.id.ToString() == item.resoure)
                                        {
                                            item.resoure = items.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            // Once replaced, later passes compare ids with the
                                            // placeholder text, which no integer's ToString can
                                            // equal.
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    // Each row gets its own fresh lists, so changing one row's
                                    // choices never touches another row. All rows are filled from
                                    // the same shared lists.
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    // Only statuses whose status flag is 1 are offered as choices,
                                    // while the mapping above used every entry of lstTT.
                                    foreach (var itemtt in lstTT)
                                    {
                                        // The flag is compared with the integer 1, so any other
                                        // value, including 0, keeps that status out of the
                                        // choices. The same status can still appear as a row's
                                        // mapped name.
                                        if (itemtt.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                        }
                                    }
                                    // Every child group and every source value is offered, with no
                                    // filtering.
                                    foreach (var itemss in lstNhomKHConMacDinh)
                                    {
                                        // Names are added in list order, so every row offers the
                                        // child groups in the same sequence as
                                        // lstNhomKHConMacDinh.
                                        item.DanhSachNhomKH.Add(itemss.gr_name);
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(items.value);
                                    }
                                    // All three staff fields are resolved in one pass over LstNV.
                                    // Each field is tested on its own, so one employee can fill
                                    // several fields of the same row.
                                    foreach (var itemnv in LstNV)
                                    {
                                        // Example: a row whose user_create_id and emp_id are both
                                        // "9" gets the same employee's ep_name in both fields
                                        // during this one pass.
                                        if (item.user_create_id == itemnv.ep_id)
                                        {
                                            item.user_create_id = itemnv.ep_name;
                                        }
                                        if (item.user_handing_over_work == itemnv.ep_id)
                                        {
                                            item.user_handing_over_work = itemnv.ep_name;
                                        }
                                        if (item.emp_id == itemnv.ep_id)
                                        {
                                            item.emp_id = itemnv.ep_name;
                                        }
                                    }
                                    // These placeholders run after the LstNV lookup, so they apply
                                    // even when LstNV is empty. A raw id that is neither "0", null
                                    // nor found in LstNV is shown as the id itself.
                                    if (item.user_create_id == "0" || item.user_create_id == null)
                                    {
                                        // null is tested as well as "0" because a key missing from
                                        // the reply leaves the string property null after parsing.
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




                                    // The row is added only after all its fields are mapped, so
                                    // the list never holds a half-mapped row that the grid could
                                    // show.
                                    lstKH2.Add(item);
                                }

                                // A new list object is assigned, so the grid rebinds. Adding rows
                                // to the list already bound would not refresh it, since List<T>
                                // raises no change events. This line is reached only when the
                                // whole page mapped without an exception.
                                dgv.ItemsSource = lstKH2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the call, the parsing or the mapping ends here and is
                        // shown to the user. By then txtTongSoDong may already hold the new
                        // total, while the grid keeps its earlier ItemsSource because line 205 was
                        // never reached.
                        MessageBox.Show(ex.Message);
                    }
                }
                else if (btnPage2.Background == Brushes.BlueViolet)
                {
                    // A label other than 2 means the three buttons have been shifted away from the
                    // start. The page number is then taken from the label text itself instead of a
                    // fixed value.
                    if (textPage2.Text != "2")
                    {
                        // The highlight moves to btnPage2 before the request, so it stays there
                        // even if the load fails.
                        btnPage1.Background = Brushes.White;
                        btnPage2.Background = Brushes.BlueViolet;
                        btnPage3.Background = Brushes.White;
                        try
                        {
                            // The page number is the text of textPage2 as it stands. Labels 8, 9
                            // and 10 with btnPage2 highlighted request page=9 at 10 rows.
                            using (HttpClient client = new HttpClient())
                            {
                                // Page number comes from textPage2, with limit=10 and the same
                                // filters as the other cases.
                                string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                                // The header is set on this short-lived client just before the
                                // only call it makes.
                                client.DefaultRequestHeaders.Add("Authorization", dt.token);
                                // By default GetAsync completes only after the whole body has been
                                // buffered, so the ReadAsStringAsync below reads content that is
                                // already in memory.
                                var response = client.GetAsync(url);

                                // Parsing waits on .Result twice, once for the response and once
                                // for the body. Both run on the calling thread.
                                clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                                // A null parse skips the total, the rows and the rebinding, while
                                // the button colours set above remain.
                                if (returnValues != null)
                                {
                                    // The shown total is updated before the rows are mapped. If
                                    // the mapping throws, the new total stays next to the old
                                    // rows.
                                    txtTongSoDong.Text = returnValues.total.ToString();
                                    // A reply without a data array makes this foreach throw. The
                                    // catch then reports it, with the total already updated.
                                    foreach (var item in returnValues.data)
                                    {
                                        // Group names come from the child list only, the same list
                                        // that fills the DanhSachNhomKH choices below.
                                        foreach (var item2 in lstNhomKHConMacDinh)
                                        {
                                            if (item.group_id == item2.gr_id)
                                            {
                                                item.group_id = item2.gr_name;
                                            }
                                        }
                                        // Status mapping as in the page-1 case. A status not
                                        // present in lstTT and not "0" is shown as the raw id.
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (item.status == itemtt.stt_id)
                                            {
                                                item.status = itemtt.stt_name;
                                            }
                                            else if (item.status == "0")
                                            {
                                                item.status = "Chưa cập nhật";

                                            }
                                        }
                                        // Source mapping. Here too, "0" becomes the placeholder
                                        // only while lstNguonKH has entries.
                                        foreach (var items in lstNguonKH)
                                        {
                                            if (items.id.ToString() == item.resoure)
                                            {
                                                item.resoure = items.value;
                                            }
                                            else if (item.resoure == "0")
                                            {
                                                item.resoure = "Chưa cập nhật";
                                            }
                                        }
                                        // Fresh choice lists per row, built the same way as for
                                        // page 1.
                                        item.DanhSachNguonKH = new List<string>();
                                        item.DanhSachNhomKH = new List<string>();
                                        item.DanhSachTinhTrang = new List<string>();
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (itemtt.status == 1)
                                            {
                                                item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                            }
                                        }
                                        foreach (var itemss in lstNhomKHConMacDinh)
                                        {
                                            item.DanhSachNhomKH.Add(itemss.gr_name);
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            item.DanhSachNguonKH.Add(items.value);
                                        }
                                        foreach (var itemnv in LstNV)
                                        {
                                            if (item.user_create_id == itemnv.ep_id)
                                            {
                                                item.user_create_id = itemnv.ep_name;
                                            }
                                            if (item.user_handing_over_work == itemnv.ep_id)
                                            {
                                                item.user_handing_over_work = itemnv.ep_name;
                                            }
                                            if (item.emp_id == itemnv.ep_id)
                                            {
                                                item.emp_id = itemnv.ep_name;
                                            }
                                        }
                                        // Placeholders for the three staff fields, applied after
                                        // the LstNV lookup so they hold even with an empty LstNV.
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
                                        // lstKH2 was emptied at the top of the branch, so it ends
                                        // holding only this page's rows.
                                        lstKH2.Add(item);
                                    }

                                    // Rebinds the grid to the new list only after every row is
                                    // mapped.
                                    dgv.ItemsSource = lstKH2;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The failure is shown. The button colours set above stay even
                            // though no new rows arrived.
                            MessageBox.Show(ex.Message);
                        }
                    }
                    else
                    {
                        // Label 2 means the buttons still show 1, 2 and 3, so page 2 is requested
                        // directly. In this 10-row branch btnLui1, btnDau, btnLen1 and btnCuoi are
                        // all made visible. The other page sizes leave their visibility as it was.
                        btnPage1.Background = Brushes.White;
                        btnPage2.Background = Brushes.BlueViolet;
                        btnPage3.Background = Brushes.White;
                        btnLui1.Visibility = Visibility.Visible;
                        btnDau.Visibility = Visibility.Visible;
                        btnLen1.Visibility = Visibility.Visible;
                        btnCuoi.Visibility = Visibility.Visible;
                        try
                        {
                            using (HttpClient client = new HttpClient())
                            {
                                // Page is fixed at 2 because the label confirmed the buttons are
                                // not shifted.
                                string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=2&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                                client.DefaultRequestHeaders.Add("Authorization", dt.token);
                                var response = client.GetAsync(url);

                                // An HTTP error status such as 404 or 500 makes
                                // EnsureSuccessStatusCode throw HttpRequestException before any
                                // body is parsed.
                                clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                                if (returnValues != null)
                                {
                                    // This total feeds the page count the next time page 3 is
                                    // chosen.
                                    txtTongSoDong.Text = returnValues.total.ToString();
                                    // Rows are mapped and appended in the order of the reply, so
                                    // the grid keeps the server's order.
                                    foreach (var item in returnValues.data)
                                    {
                                        foreach (var item2 in lstNhomKHConMacDinh)
                                        {
                                            if (item.group_id == item2.gr_id)
                                            {
                                                item.group_id = item2.gr_name;
                                            }
                                        }
                                        // A "0" status becomes the placeholder as soon as any
                                        // lstTT entry is visited without a match.
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (item.status == itemtt.stt_id)
                                            {
                                                item.status = itemtt.stt_name;
                                            }
                                            else if(item.status=="0")
                                            {
                                                item.status = "Chưa cập nhật";

                                            }
                                        }
                                        // Source ids are matched against lstNguonKH, the same list
                                        // whose values fed the source filter at the top of the
                                        // handler.
                                        foreach (var items in lstNguonKH)
                                        {
                                            if (items.id.ToString() == item.resoure)
                                            {
                                                item.resoure = items.value;
                                            }
                                            else if(item.resoure=="0")
                                            {
                                                item.resoure = "Chưa cập nhật";
                                            }
                                        }
                                        item.DanhSachNguonKH = new List<string>();
                                        item.DanhSachNhomKH = new List<string>();
                                        item.DanhSachTinhTrang = new List<string>();
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (itemtt.status == 1)
                                            {
                                                item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                            }
                                        }
                                        foreach (var itemss in lstNhomKHConMacDinh)
                                        {
                                            item.DanhSachNhomKH.Add(itemss.gr_name);
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            item.DanhSachNguonKH.Add(items.value);
                                        }
                                        foreach (var itemnv in LstNV)
                                        {
                                            if (item.user_create_id == itemnv.ep_id)
                                            {
                                                item.user_create_id = itemnv.ep_name;
                                            }
                                            if (item.user_handing_over_work == itemnv.ep_id)
                                            {
                                                item.user_handing_over_work = itemnv.ep_name;
                                            }
                                            if (item.emp_id == itemnv.ep_id)
                                            {
                                                item.emp_id = itemnv.ep_name;
                                            }
                                        }
                                        // Unknown, "0" or null staff ids get the placeholder text.
                                        // Ids found in LstNV are already names by this point.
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

                                    // Same rebinding rule: a new list instance makes the grid
                                    // refresh.
                                    dgv.ItemsSource = lstKH2;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // On failure, the nav buttons made visible above stay visible.
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
                else if (btnPage3.Background == Brushes.BlueViolet)
                {
                    // This runs before the request, so it divides the total from the previous
                    // load, not the one about to arrive. Pages round up: 95 rows at 10 per page
                    // give 9 full pages plus a remainder of 5, so 10 pages. int.Parse sits outside
                    // the try block, so txtTongSoDong must already hold a plain integer or the
                    // exception leaves this handler. A total of 0 still gives 1 page.
                    TongSoTrang = int.Parse(txtTongSoDong.Text) / 10;


                    // Example at 10 per page: a total of 40 divides to 4 with remainder 0 and
                    // stays 4. A total of 41 gives 4 with remainder 1 and becomes 5.
                    if (int.Parse(txtTongSoDong.Text) % 10 != 0 || TongSoTrang == 0)
                    {
                        TongSoTrang = TongSoTrang + 1;
                    }
                    // The three page labels become the last three pages, ending at the new total.
                    // With 95 rows at 10 per page they read 8, 9 and 10. With 15 rows they read 1,
                    // 2 and 3, and the end of this handler highlights the last page's own button.
                    textPage3.Text = Math.Max(3, TongSoTrang).ToString();
                    // Example: TongSoTrang 4 gives labels 2, 3 and 4. TongSoTrang 1 gives 1, 2 and
                    // 3, because each label has its own floor.
                    textPage2.Text = Math.Max(2, TongSoTrang - 1).ToString();
                    textPage1.Text = Math.Max(1, TongSoTrang - 2).ToString();
                    // TongSoTrang is a field, not a local, so the value computed above outlives
                    // this handler and is read again by the check at its end.
                    try
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            // Page 3 is taken to mean the last page, so the request asks for page
                            // TongSoTrang under the new limit rather than the number the button
                            // showed before. Placeholders {2}:{3} and {5}:{6} join each hour box
                            // and minute box into one hour value. Example: 08 and 30 give 08:30.
                            string url=Properties.Resources.URL + string.Format("listCustomer?search={0}&page={1}&limit=10&startHour={2}:{3}&startDate={4}&endHour={5}:{6}&endDate={7}&status={8}&source={9}&groupParent={10}&groupChild={11}&empCharge={12}&creater={13}", Uri.EscapeDataString(tbSearch.Text),TongSoTrang, textGio1.Text, textPhut1.Text, dtpTuNgay.Text, textGio2.Text, textPhut2.Text, dtpDenNgay.Text, taochuoidstt, idNguon, idNhomCha, idNhomCon, idNVPT, idNVTao) ;

                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            // string.Format writes the int TongSoTrang into {1} as plain digits,
                            // so 10 pages produce page=10.
                            var response = client.GetAsync(url);

                            clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (returnValues != null)
                            {
                                // The labels above were worked out from the earlier total. This
                                // replaces it with the total from this response.
                                txtTongSoDong.Text = returnValues.total.ToString();
                                foreach (var item in returnValues.data)
                                {
                                    foreach (var item2 in lstNhomKHConMacDinh)
                                    {
                                        if (item.group_id == item2.gr_id)
                                        {
                                            item.group_id = item2.gr_name;
                                        }
                                    }
                                    // Status names replace ids in place, with the same empty-lstTT
                                    // limit on the "0" placeholder.
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (item.status == itemtt.stt_id)
                                        {
                                            item.status = itemtt.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";

                                        }
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        if (items.id.ToString() == item.resoure)
                                        {
                                            item.resoure = items.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    // Choice lists are rebuilt for each row on the last page as
                                    // well.
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (itemtt.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                        }
                                    }
                                    foreach (var itemss in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(itemss.gr_name);
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(items.value);
                                    }
                                    foreach (var itemnv in LstNV)
                                    {
                                        if (item.user_create_id == itemnv.ep_id)
                                        {
                                            item.user_create_id = itemnv.ep_name;
                                        }
                                        if (item.user_handing_over_work == itemnv.ep_id)
                                        {
                                            item.user_handing_over_work = itemnv.ep_name;
                                        }
                                        if (item.emp_id == itemnv.ep_id)
                                        {
                                            item.emp_id = itemnv.ep_name;
                                        }
                                    }
                                    // Placeholders apply after the lookup, as in the other page
                                    // cases.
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

                                // The last page is shown only once every row on it has been
                                // mapped.
                                dgv.ItemsSource = lstKH2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure here leaves the relabelled buttons showing the new page
                        // numbers over the old rows.
                        MessageBox.Show(ex.Message);
                    }
                }
                // The chosen size is stored after the page cases and outside every try. It is
                // recorded even when the reload failed or no page button was highlighted.
                clsBien.DuLieuToiDa = "10 bản ghi trên trang";
            }
            else if (soBanGhi == "20 bản ghi trên trang")
            {
                // Same flow as the 10-row case, with limit=20 in every request.
                lstKH2 = new List<clsKhachHang.KhachHang>();
                // The highlighted button is read before any colour changes, so the case chosen is
                // the page the user was on.
                if (btnPage1.Background == Brushes.BlueViolet)
                {
                    btnPage1.Background = Brushes.BlueViolet;
                    btnPage2.Background = Brushes.White;
                    btnPage3.Background = Brushes.White;
                    // btnLui1 and btnDau are hidden while page 1 is current, as with the other
                    // sizes.
                    btnLui1.Visibility = Visibility.Hidden;
                    // btnLen1 and btnCuoi are not changed in this case either.
                    btnDau.Visibility = Visibility.Hidden;
                    try
                    {
                        // Each case builds its own client, so nothing is shared between reloads.
                        using (HttpClient client = new HttpClient())
                        {
                            // Page 1 at 20 rows, with the filters computed at the top.
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);

                            // Example: a reply with total 45 and a data array sets the shown total
                            // to 45. The number of rows returned is not compared with limit=20.
                            clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (returnValues != null)
                            {
                                // The total from the server; the page-3 case divides it by 20.
                                txtTongSoDong.Text = returnValues.total.ToString();
                                foreach (var item in returnValues.data)
                                {
                                    // Group ids become child-group names. Unmatched ids stay raw.
                                    foreach (var item2 in lstNhomKHConMacDinh)
                                    {
                                        // A null group_id matches only an entry whose gr_id is
                                        // also null. Otherwise it stays null, because groups get
                                        // no placeholder.
                                        if (item.group_id == item2.gr_id)
                                        {
                                            item.group_id = item2.gr_name;
                                        }
                                    }
                                    // Status ids become names; "0" gets the placeholder only when
                                    // lstTT is not empty.
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (item.status == itemtt.stt_id)
                                        {
                                            item.status = itemtt.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";

                                        }
                                    }
                                    // With an empty lstNguonKH this loop never runs, so resoure
                                    // keeps the raw id, even "0".
                                    foreach (var items in lstNguonKH)
                                    {
                                        if (items.id.ToString() == item.resoure)
                                        {
                                            item.resoure = items.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    // Three new lists per row: a page of 20 rows creates 60 lists,
                                    // all filled from the same shared lookups.
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    // Example: lstTT entries with flags 1, 0 and 1 give each row a
                                    // two-item status choice list.
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (itemtt.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                        }
                                    }
                                    foreach (var itemss in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(itemss.gr_name);
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(items.value);
                                    }
                                    // Each of the three fields is compared with every employee.
                                    // With 20 rows and 50 employees that comes to 3000
                                    // comparisons.
                                    foreach (var itemnv in LstNV)
                                    {
                                        if (item.user_create_id == itemnv.ep_id)
                                        {
                                            item.user_create_id = itemnv.ep_name;
                                        }
                                        if (item.user_handing_over_work == itemnv.ep_id)
                                        {
                                            item.user_handing_over_work = itemnv.ep_name;
                                        }
                                        if (item.emp_id == itemnv.ep_id)
                                        {
                                            item.emp_id = itemnv.ep_name;
                                        }
                                    }
                                    // Staff placeholders run after the lookup so an empty LstNV
                                    // still yields readable text.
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

                                // A new list is bound so the grid refreshes.
                                dgv.ItemsSource = lstKH2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // MessageBox.Show waits for the user to close it before the handler goes
                        // on to store the 20-row label.
                        MessageBox.Show(ex.Message);
                    }
                }
                else if (btnPage2.Background == Brushes.BlueViolet)
                {
                    // Shifted labels: the page number is read from textPage2.
                    if (textPage2.Text != "2")
                    {
                        btnPage1.Background = Brushes.White;
                        btnPage2.Background = Brushes.BlueViolet;
                        btnPage3.Background = Brushes.White;
                        try
                        {
                            // Example: labels 4, 5 and 6 with btnPage2 highlighted request page=5
                            // at 20 rows.
                            using (HttpClient client = new HttpClient())
                            {
                                // Page taken from the label, limit=20.
                                string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                                client.DefaultRequestHeaders.Add("Authorization", dt.token);
                                var response = client.GetAsync(url);

                                clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                                if (returnValues != null)
                                {
                                    txtTongSoDong.Text = returnValues.total.ToString();
                                    // Rows are appended to lstKH2, which this branch emptied
                                    // before choosing a page case.
                                    foreach (var item in returnValues.data)
                                    {
                                        foreach (var item2 in lstNhomKHConMacDinh)
                                        {
                                            if (item.group_id == item2.gr_id)
                                            {
                                                item.group_id = item2.gr_name;
                                            }
                                        }
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (item.status == itemtt.stt_id)
                                            {
                                                item.status = itemtt.stt_name;
                                            }
                                            else if (item.status == "0")
                                            {
                                                item.status = "Chưa cập nhật";

                                            }
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            if (items.id.ToString() == item.resoure)
                                            {
                                                item.resoure = items.value;
                                            }
                                            else if (item.resoure == "0")
                                            {
                                                item.resoure = "Chưa cập nhật";
                                            }
                                        }
                                        item.DanhSachNguonKH = new List<string>();
                                        item.DanhSachNhomKH = new List<string>();
                                        item.DanhSachTinhTrang = new List<string>();
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (itemtt.status == 1)
                                            {
                                                item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                            }
                                        }
                                        foreach (var itemss in lstNhomKHConMacDinh)
                                        {
                                            item.DanhSachNhomKH.Add(itemss.gr_name);
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            item.DanhSachNguonKH.Add(items.value);
                                        }
                                        foreach (var itemnv in LstNV)
                                        {
                                            if (item.user_create_id == itemnv.ep_id)
                                            {
                                                item.user_create_id = itemnv.ep_name;
                                            }
                                            if (item.user_handing_over_work == itemnv.ep_id)
                                            {
                                                item.user_handing_over_work = itemnv.ep_name;
                                            }
                                            if (item.emp_id == itemnv.ep_id)
                                            {
                                                item.emp_id = itemnv.ep_name;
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

                                    // When the reply holds an empty data array, lstKH2 stays empty
                                    // and binding it clears the grid, while the total still
                                    // updates.
                                    dgv.ItemsSource = lstKH2;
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
                        // Label 2 case: page 2 is requested directly. Visibility of btnLui1,
                        // btnDau, btnLen1 and btnCuoi is left unchanged here.
                        btnPage1.Background = Brushes.White;
                        btnPage2.Background = Brushes.BlueViolet;
                        btnPage3.Background = Brushes.White;
                        try
                        {
                            using (HttpClient client = new HttpClient())
                            {
                                // Page is fixed at 2 with limit=20.
                                string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=2&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                                client.DefaultRequestHeaders.Add("Authorization", dt.token);
                                var response = client.GetAsync(url);

                                // A network failure arrives from .Result wrapped in
                                // AggregateException, so the text shown is the wrapper's message
                                // rather than the inner error's.
                                clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                                if (returnValues != null)
                                {
                                    txtTongSoDong.Text = returnValues.total.ToString();
                                    // Each row object is changed in place, so the KhachHang
                                    // instances bound to the grid hold names, not the ids the
                                    // server sent.
                                    foreach (var item in returnValues.data)
                                    {
                                        foreach (var item2 in lstNhomKHConMacDinh)
                                        {
                                            if (item.group_id == item2.gr_id)
                                            {
                                                item.group_id = item2.gr_name;
                                            }
                                        }
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (item.status == itemtt.stt_id)
                                            {
                                                item.status = itemtt.stt_name;
                                            }
                                            else if (item.status == "0")
                                            {
                                                item.status = "Chưa cập nhật";

                                            }
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            if (items.id.ToString() == item.resoure)
                                            {
                                                item.resoure = items.value;
                                            }
                                            else if (item.resoure == "0")
                                            {
                                                item.resoure = "Chưa cập nhật";
                                            }
                                        }
                                        item.DanhSachNguonKH = new List<string>();
                                        item.DanhSachNhomKH = new List<string>();
                                        item.DanhSachTinhTrang = new List<string>();
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (itemtt.status == 1)
                                            {
                                                item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                            }
                                        }
                                        foreach (var itemss in lstNhomKHConMacDinh)
                                        {
                                            item.DanhSachNhomKH.Add(itemss.gr_name);
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            item.DanhSachNguonKH.Add(items.value);
                                        }
                                        foreach (var itemnv in LstNV)
                                        {
                                            if (item.user_create_id == itemnv.ep_id)
                                            {
                                                item.user_create_id = itemnv.ep_name;
                                            }
                                            if (item.user_handing_over_work == itemnv.ep_id)
                                            {
                                                item.user_handing_over_work = itemnv.ep_name;
                                            }
                                            if (item.emp_id == itemnv.ep_id)
                                            {
                                                item.emp_id = itemnv.ep_name;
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
                }
                else if (btnPage3.Background == Brushes.BlueViolet)
                {
                    // The page count uses the previous total at 20 per page. 95 rows give 4 full
                    // pages plus 15, so 5 pages. int.Parse runs outside the try, so the total text
                    // must be numeric.
                    TongSoTrang = int.Parse(txtTongSoDong.Text) / 20;


                    // Example at 20 per page: a total of 40 gives 2 with no remainder and stays 2.
                    // A total of 41 gives 2 with remainder 1 and becomes 3.
                    if (int.Parse(txtTongSoDong.Text) % 20 != 0 || TongSoTrang == 0)
                    {
                        TongSoTrang = TongSoTrang + 1;
                    }
                    // Labels become the last three pages: 3, 4 and 5 for 95 rows.
                    textPage3.Text = Math.Max(3, TongSoTrang).ToString();
                    // For 2 pages the floors keep the labels at 1, 2 and 3, and the check at the
                    // end of the handler moves the highlight to btnPage2.
                    textPage2.Text = Math.Max(2, TongSoTrang - 1).ToString();
                    textPage1.Text = Math.Max(1, TongSoTrang - 2).ToString();
                    // Only the request and the mapping are inside the try. The page count and the
                    // labels above are already changed whatever happens next.
                    try
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            // Last page under limit=20, numbered from the count above.
                            string url = Properties.Resources.URL + string.Format("listCustomer?search={0}&page={1}&limit=20&startHour={2}:{3}&startDate={4}&endHour={5}:{6}&endDate={7}&status={8}&source={9}&groupParent={10}&groupChild={11}&empCharge={12}&creater={13}", Uri.EscapeDataString(tbSearch.Text),TongSoTrang, textGio1.Text, textPhut1.Text, dtpTuNgay.Text, textGio2.Text, textPhut2.Text, dtpDenNgay.Text, taochuoidstt, idNguon, idNhomCha, idNhomCon, idNVPT, idNVTao);

                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);

                            // With 3 pages the request is page=3&limit=20. The reply's own total
                            // then replaces the one the count came from.
                            clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (returnValues != null)
                            {
                                txtTongSoDong.Text = returnValues.total.ToString();
                                foreach (var item in returnValues.data)
                                {
                                    foreach (var item2 in lstNhomKHConMacDinh)
                                    {
                                        if (item.group_id == item2.gr_id)
                                        {
                                            item.group_id = item2.gr_name;
                                        }
                                    }
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (item.status == itemtt.stt_id)
                                        {
                                            item.status = itemtt.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";

                                        }
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        if (items.id.ToString() == item.resoure)
                                        {
                                            item.resoure = items.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (itemtt.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                        }
                                    }
                                    foreach (var itemss in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(itemss.gr_name);
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(items.value);
                                    }
                                    foreach (var itemnv in LstNV)
                                    {
                                        if (item.user_create_id == itemnv.ep_id)
                                        {
                                            item.user_create_id = itemnv.ep_name;
                                        }
                                        if (item.user_handing_over_work == itemnv.ep_id)
                                        {
                                            item.user_handing_over_work = itemnv.ep_name;
                                        }
                                        if (item.emp_id == itemnv.ep_id)
                                        {
                                            item.emp_id = itemnv.ep_name;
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
                // Stored after the page case has finished, so the 20-row choice is kept in the
                // shared clsBien state even after a failed request.
                clsBien.DuLieuToiDa = "20 bản ghi trên trang";
            }
            else if (soBanGhi == "30 bản ghi trên trang")
            {
                // Same flow with limit=30.
                lstKH2 = new List<clsKhachHang.KhachHang>();
                if (btnPage1.Background == Brushes.BlueViolet)
                {
                    // btnPage1 keeps the highlight and the other two are cleared, so exactly one
                    // button stays BlueViolet.
                    btnPage1.Background = Brushes.BlueViolet;
                    btnPage2.Background = Brushes.White;
                    btnPage3.Background = Brushes.White;
                    // btnDau and btnLui1 are hidden on page 1.
                    btnDau.Visibility = Visibility.Hidden;
                    btnLui1.Visibility = Visibility.Hidden;
                    // Everything from the request to the rebinding is guarded. A failure anywhere
                    // in it skips the rest and goes to the message.
                    try
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            // Page 1 at 30 rows.
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);

                            // The reply's total is read into an int. A total that is not a number
                            // makes Json.NET throw, and the catch shows that error.
                            clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (returnValues != null)
                            {
                                // This total is divided by 30 when page 3 is next chosen.
                                txtTongSoDong.Text = returnValues.total.ToString();
                                foreach (var item in returnValues.data)
                                {
                                    // Child-group names replace ids. Parent groups are never
                                    // looked up for rows.
                                    foreach (var item2 in lstNhomKHConMacDinh)
                                    {
                                        if (item.group_id == item2.gr_id)
                                        {
                                            item.group_id = item2.gr_name;
                                        }
                                    }
                                    // Status mapping; the "0" placeholder depends on lstTT having
                                    // entries.
                                    foreach (var itemtt in lstTT)
                                    {
                                        // Each status entry is tried in order, and the field may
                                        // change part-way, so the result depends on lstTT order
                                        // only when ids repeat.
                                        if (item.status == itemtt.stt_id)
                                        {
                                            item.status = itemtt.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";

                                        }
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        if (items.id.ToString() == item.resoure)
                                        {
                                            item.resoure = items.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    // Only statuses flagged 1 go into the choices, even though
                                    // every status was used for mapping just above.
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (itemtt.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                        }
                                    }
                                    foreach (var itemss in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(itemss.gr_name);
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(items.value);
                                    }
                                    // The three staff fields are checked independently in one
                                    // pass, so the order of LstNV matters only if ep_id values
                                    // repeat.
                                    foreach (var itemnv in LstNV)
                                    {
                                        if (item.user_create_id == itemnv.ep_id)
                                        {
                                            item.user_create_id = itemnv.ep_name;
                                        }
                                        if (item.user_handing_over_work == itemnv.ep_id)
                                        {
                                            item.user_handing_over_work = itemnv.ep_name;
                                        }
                                        if (item.emp_id == itemnv.ep_id)
                                        {
                                            item.emp_id = itemnv.ep_name;
                                        }
                                    }
                                    // Placeholders for staff fields that stayed "0" or null.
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
                                    // The row is complete at this point: ids mapped, choice lists
                                    // filled and staff placeholders set.
                                    lstKH2.Add(item);
                                }

                                // Rebind to the new list so the grid shows the new page.
                                dgv.ItemsSource = lstKH2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // After the message, the 30-row label is still stored below, so the size
                        // choice changes even though the grid does not.
                        MessageBox.Show(ex.Message);
                    }
                }
                else if (btnPage2.Background == Brushes.BlueViolet)
                {
                    // Shifted labels: the page number comes from textPage2.
                    if (textPage2.Text != "2")
                    {
                        btnPage1.Background = Brushes.White;
                        btnPage2.Background = Brushes.BlueViolet;
                        btnPage3.Background = Brushes.White;
                        try
                        {
                            // Example: labels 6, 7 and 8 with btnPage2 highlighted request page=7
                            // at 30 rows.
                            using (HttpClient client = new HttpClient())
                            {
                                // Page from the label, limit=30.
                                string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                                client.DefaultRequestHeaders.Add("Authorization", dt.token);
                                var response = client.GetAsync(url);

                                clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                                if (returnValues != null)
                                {
                                    // The new total is written before any row is mapped, so it is
                                    // visible even when the mapping later fails.
                                    txtTongSoDong.Text = returnValues.total.ToString();
                                    foreach (var item in returnValues.data)
                                    {
                                        foreach (var item2 in lstNhomKHConMacDinh)
                                        {
                                            if (item.group_id == item2.gr_id)
                                            {
                                                item.group_id = item2.gr_name;
                                            }
                                        }
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (item.status == itemtt.stt_id)
                                            {
                                                item.status = itemtt.stt_name;
                                            }
                                            else if (item.status == "0")
                                            {
                                                item.status = "Chưa cập nhật";

                                            }
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            if (items.id.ToString() == item.resoure)
                                            {
                                                item.resoure = items.value;
                                            }
                                            else if (item.resoure == "0")
                                            {
                                                item.resoure = "Chưa cập nhật";
                                            }
                                        }
                                        item.DanhSachNguonKH = new List<string>();
                                        item.DanhSachNhomKH = new List<string>();
                                        item.DanhSachTinhTrang = new List<string>();
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (itemtt.status == 1)
                                            {
                                                item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                            }
                                        }
                                        foreach (var itemss in lstNhomKHConMacDinh)
                                        {
                                            item.DanhSachNhomKH.Add(itemss.gr_name);
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            item.DanhSachNguonKH.Add(items.value);
                                        }
                                        foreach (var itemnv in LstNV)
                                        {
                                            if (item.user_create_id == itemnv.ep_id)
                                            {
                                                item.user_create_id = itemnv.ep_name;
                                            }
                                            if (item.user_handing_over_work == itemnv.ep_id)
                                            {
                                                item.user_handing_over_work = itemnv.ep_name;
                                            }
                                            if (item.emp_id == itemnv.ep_id)
                                            {
                                                item.emp_id = itemnv.ep_name;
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

                                    // The new list instance replaces ItemsSource only after every
                                    // row of the page has been mapped.
                                    dgv.ItemsSource = lstKH2;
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
                        // Label 2 case at 30 rows. Page 2 is requested directly and the visibility
                        // of the side buttons is left as it was.
                        btnPage1.Background = Brushes.White;
                        btnPage2.Background = Brushes.BlueViolet;
                        btnPage3.Background = Brushes.White;
                        try
                        {
                            // Page 2 is fixed here because the label test found textPage2 showing
                            // 2.
                            using (HttpClient client = new HttpClient())
                            {
                                // Page fixed at 2, limit=30.
                                string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=2&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                                client.DefaultRequestHeaders.Add("Authorization", dt.token);
                                var response = client.GetAsync(url);

                                // Both .Result calls run on the UI thread, so the window stays
                                // frozen until the reply has been read in full.
                                clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                                if (returnValues != null)
                                {
                                    txtTongSoDong.Text = returnValues.total.ToString();
                                    foreach (var item in returnValues.data)
                                    {
                                        foreach (var item2 in lstNhomKHConMacDinh)
                                        {
                                            if (item.group_id == item2.gr_id)
                                            {
                                                item.group_id = item2.gr_name;
                                            }
                                        }
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (item.status == itemtt.stt_id)
                                            {
                                                item.status = itemtt.stt_name;
                                            }
                                            else if (item.status == "0")
                                            {
                                                item.status = "Chưa cập nhật";

                                            }
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            if (items.id.ToString() == item.resoure)
                                            {
                                                item.resoure = items.value;
                                            }
                                            else if (item.resoure == "0")
                                            {
                                                item.resoure = "Chưa cập nhật";
                                            }
                                        }
                                        item.DanhSachNguonKH = new List<string>();
                                        item.DanhSachNhomKH = new List<string>();
                                        item.DanhSachTinhTrang = new List<string>();
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (itemtt.status == 1)
                                            {
                                                item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                            }
                                        }
                                        foreach (var itemss in lstNhomKHConMacDinh)
                                        {
                                            item.DanhSachNhomKH.Add(itemss.gr_name);
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            item.DanhSachNguonKH.Add(items.value);
                                        }
                                        foreach (var itemnv in LstNV)
                                        {
                                            if (item.user_create_id == itemnv.ep_id)
                                            {
                                                item.user_create_id = itemnv.ep_name;
                                            }
                                            if (item.user_handing_over_work == itemnv.ep_id)
                                            {
                                                item.user_handing_over_work = itemnv.ep_name;
                                            }
                                            if (item.emp_id == itemnv.ep_id)
                                            {
                                                item.emp_id = itemnv.ep_name;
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
                }
                else if (btnPage3.Background == Brushes.BlueViolet)
                {
                    // Page count from the previous total at 30 per page. 95 rows give 3 full pages
                    // plus 5, so 4 pages. The parse is outside the try.
                    TongSoTrang = int.Parse(txtTongSoDong.Text) / 30;


                    // Example at 30 per page: a total of 90 gives 3 with no remainder and stays 3.
                    // A total of 91 gives 3 with remainder 1 and becomes 4.
                    if (int.Parse(txtTongSoDong.Text) % 30 != 0 || TongSoTrang == 0)
                    {
                        TongSoTrang = TongSoTrang + 1;
                    }
                    // Labels become 2, 3 and 4 for 95 rows.
                    textPage3.Text = Math.Max(3, TongSoTrang).ToString();
                    // With exactly 3 pages the labels read 1, 2 and 3, and btnPage3 keeps the
                    // highlight because TongSoTrang is not below 3.
                    textPage2.Text = Math.Max(2, TongSoTrang - 1).ToString();
                    textPage1.Text = Math.Max(1, TongSoTrang - 2).ToString();
                    try
                    {
                        // {1} takes TongSoTrang, so 4 pages produce page=4&limit=30.
                        using (HttpClient client = new HttpClient())
                        {
                            // Last page under limit=30.
                            string url =Properties.Resources.URL + string.Format("listCustomer?search={0}&page={1}&limit=30&startHour={2}:{3}&startDate={4}&endHour={5}:{6}&endDate={7}&status={8}&source={9}&groupParent={10}&groupChild={11}&empCharge={12}&creater={13}", Uri.EscapeDataString(tbSearch.Text),TongSoTrang, textGio1.Text, textPhut1.Text, dtpTuNgay.Text, textGio2.Text, textPhut2.Text, dtpDenNgay.Text, taochuoidstt, idNguon, idNhomCha, idNhomCon, idNVPT, idNVTao);

                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);

                            // EnsureSuccessStatusCode returns the same response, which lets the
                            // body read follow in one chain.
                            clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (returnValues != null)
                            {
                                // Replaces the total that the labels were derived from.
                                txtTongSoDong.Text = returnValues.total.ToString();
                                foreach (var item in returnValues.data)
                                {
                                    foreach (var item2 in lstNhomKHConMacDinh)
                                    {
                                        if (item.group_id == item2.gr_id)
                                        {
                                            item.group_id = item2.gr_name;
                                        }
                                    }
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (item.status == itemtt.stt_id)
                                        {
                                            item.status = itemtt.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";

                                        }
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        if (items.id.ToString() == item.resoure)
                                        {
                                            item.resoure = items.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (itemtt.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                        }
                                    }
                                    foreach (var itemss in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(itemss.gr_name);
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(items.value);
                                    }
                                    foreach (var itemnv in LstNV)
                                    {
                                        if (item.user_create_id == itemnv.ep_id)
                                        {
                                            item.user_create_id = itemnv.ep_name;
                                        }
                                        if (item.user_handing_over_work == itemnv.ep_id)
                                        {
                                            item.user_handing_over_work = itemnv.ep_name;
                                        }
                                        if (item.emp_id == itemnv.ep_id)
                                        {
                                            item.emp_id = itemnv.ep_name;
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

                                // The grid shows the last page only after all of its rows have
                                // been mapped.
                                dgv.ItemsSource = lstKH2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                // The size label is stored even if the reload failed.
                clsBien.DuLieuToiDa = "30 bản ghi trên trang";
            }
            else if (soBanGhi == "40 bản ghi trên trang")
            {
                // Same flow with limit=40.
                lstKH2 = new List<clsKhachHang.KhachHang>();
                // Which page is reloaded at 40 rows depends only on the button colours, not on the
                // label texts.
                if (btnPage1.Background == Brushes.BlueViolet)
                {
                    btnPage1.Background = Brushes.BlueViolet;
                    btnPage2.Background = Brushes.White;
                    btnPage3.Background = Brushes.White;
                    // btnLui1 and btnDau are hidden on page 1.
                    btnLui1.Visibility = Visibility.Hidden;
                    // The other two navigation buttons keep their earlier visibility.
                    btnDau.Visibility = Visibility.Hidden;
                    try
                    {
                        // The same filters computed at the top go out with page=1&limit=40.
                        using (HttpClient client = new HttpClient())
                        {
                            // Page 1 at 40 rows.
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);

                            // The body is read only after EnsureSuccessStatusCode has passed, so
                            // an error page is never handed to Json.NET.
                            clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (returnValues != null)
                            {
                                // This total is divided by 40 in the page-3 case.
                                txtTongSoDong.Text = returnValues.total.ToString();
                                // The rows are the objects Json.NET just created, so changing them
                                // affects nothing outside this reply.
                                foreach (var item in returnValues.data)
                                {
                                    foreach (var item2 in lstNhomKHConMacDinh)
                                    {
                                        if (item.group_id == item2.gr_id)
                                        {
                                            item.group_id = item2.gr_name;
                                        }
                                    }
                                    // Status mapping; the "0" placeholder needs a non-empty lstTT.
                                    foreach (var itemtt in lstTT)
                                    {
                                        // A status that equals no stt_id and is not "0" stays the
                                        // raw id for the grid.
                                        if (item.status == itemtt.stt_id)
                                        {
                                            item.status = itemtt.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";

                                        }
                                    }
                                    // Sources are matched by turning each integer id into text; id
                                    // 12 matches resoure "12".
                                    foreach (var items in lstNguonKH)
                                    {
                                        if (items.id.ToString() == item.resoure)
                                        {
                                            item.resoure = items.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    // Statuses with flag 1 are the only ones offered as choices
                                    // for the row.
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (itemtt.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                        }
                                    }
                                    foreach (var itemss in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(itemss.gr_name);
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(items.value);
                                    }
                                    // An employee id found in LstNV is replaced by ep_name before
                                    // the placeholder checks below run.
                                    foreach (var itemnv in LstNV)
                                    {
                                        if (item.user_create_id == itemnv.ep_id)
                                        {
                                            item.user_create_id = itemnv.ep_name;
                                        }
                                        if (item.user_handing_over_work == itemnv.ep_id)
                                        {
                                            item.user_handing_over_work = itemnv.ep_name;
                                        }
                                        if (item.emp_id == itemnv.ep_id)
                                        {
                                            item.emp_id = itemnv.ep_name;
                                        }
                                    }
                                    // Staff placeholders after the lookup.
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

                                // The rebind happens only when the whole page mapped without an
                                // exception.
                                dgv.ItemsSource = lstKH2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error text is shown and the grid keeps whatever rows it had before
                        // this change.
                        MessageBox.Show(ex.Message);
                    }
                }
                else if (btnPage2.Background == Brushes.BlueViolet)
                {
                    // Shifted labels: the page number comes from textPage2.
                    if (textPage2.Text != "2")
                    {
                        btnPage1.Background = Brushes.White;
                        btnPage2.Background = Brushes.BlueViolet;
                        btnPage3.Background = Brushes.White;
                        try
                        {
                            // Example: labels 3, 4 and 5 with btnPage2 highlighted request page=4
                            // at 40 rows.
                            using (HttpClient client = new HttpClient())
                            {
                                // Page from the label, limit=40.
                                string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                                client.DefaultRequestHeaders.Add("Authorization", dt.token);
                                var response = client.GetAsync(url);

                                // A reply that is not valid JSON makes Json.NET throw here, and
                                // the catch below shows that message.
                                clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                                if (returnValues != null)
                                {
                                    txtTongSoDong.Text = returnValues.total.ToString();
                                    foreach (var item in returnValues.data)
                                    {
                                        foreach (var item2 in lstNhomKHConMacDinh)
                                        {
                                            if (item.group_id == item2.gr_id)
                                            {
                                                item.group_id = item2.gr_name;
                                            }
                                        }
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (item.status == itemtt.stt_id)
                                            {
                                                item.status = itemtt.stt_name;
                                            }
                                            else if (item.status == "0")
                                            {
                                                item.status = "Chưa cập nhật";

                                            }
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            if (items.id.ToString() == item.resoure)
                                            {
                                                item.resoure = items.value;
                                            }
                                            else if (item.resoure == "0")
                                            {
                                                item.resoure = "Chưa cập nhật";
                                            }
                                        }
                                        item.DanhSachNguonKH = new List<string>();
                                        item.DanhSachNhomKH = new List<string>();
                                        item.DanhSachTinhTrang = new List<string>();
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (itemtt.status == 1)
                                            {
                                                item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                            }
                                        }
                                        foreach (var itemss in lstNhomKHConMacDinh)
                                        {
                                            item.DanhSachNhomKH.Add(itemss.gr_name);
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            item.DanhSachNguonKH.Add(items.value);
                                        }
                                        foreach (var itemnv in LstNV)
                                        {
                                            if (item.user_create_id == itemnv.ep_id)
                                            {
                                                item.user_create_id = itemnv.ep_name;
                                            }
                                            if (item.user_handing_over_work == itemnv.ep_id)
                                            {
                                                item.user_handing_over_work = itemnv.ep_name;
                                            }
                                            if (item.emp_id == itemnv.ep_id)
                                            {
                                                item.emp_id = itemnv.ep_name;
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

                                    // Binding a new list object is what makes the grid refresh to
                                    // this page.
                                    dgv.ItemsSource = lstKH2;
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
                        // Label 2 case at 40 rows; the side buttons keep their visibility.
                        btnPage1.Background = Brushes.White;
                        btnPage2.Background = Brushes.BlueViolet;
                        btnPage3.Background = Brushes.White;
                        try
                        {
                            // The page is fixed at 2 because textPage2 still reads 2.
                            using (HttpClient client = new HttpClient())
                            {
                                // Page fixed at 2, limit=40.
                                string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=2&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                                client.DefaultRequestHeaders.Add("Authorization", dt.token);
                                var response = client.GetAsync(url);

                                // The response and the body are awaited through .Result, one after
                                // the other.
                                clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                                if (returnValues != null)
                                {
                                    txtTongSoDong.Text = returnValues.total.ToString();
                                    foreach (var item in returnValues.data)
                                    {
                                        foreach (var item2 in lstNhomKHConMacDinh)
                                        {
                                            if (item.group_id == item2.gr_id)
                                            {
                                                item.group_id = item2.gr_name;
                                            }
                                        }
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (item.status == itemtt.stt_id)
                                            {
                                                item.status = itemtt.stt_name;
                                            }
                                            else if (item.status == "0")
                                            {
                                                item.status = "Chưa cập nhật";

                                            }
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            if (items.id.ToString() == item.resoure)
                                            {
                                                item.resoure = items.value;
                                            }
                                            else if (item.resoure == "0")
                                            {
                                                item.resoure = "Chưa cập nhật";
                                            }
                                        }
                                        item.DanhSachNguonKH = new List<string>();
                                        item.DanhSachNhomKH = new List<string>();
                                        item.DanhSachTinhTrang = new List<string>();
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (itemtt.status == 1)
                                            {
                                                item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                            }
                                        }
                                        foreach (var itemss in lstNhomKHConMacDinh)
                                        {
                                            item.DanhSachNhomKH.Add(itemss.gr_name);
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            item.DanhSachNguonKH.Add(items.value);
                                        }
                                        foreach (var itemnv in LstNV)
                                        {
                                            if (item.user_create_id == itemnv.ep_id)
                                            {
                                                item.user_create_id = itemnv.ep_name;
                                            }
                                            if (item.user_handing_over_work == itemnv.ep_id)
                                            {
                                                item.user_handing_over_work = itemnv.ep_name;
                                            }
                                            if (item.emp_id == itemnv.ep_id)
                                            {
                                                item.emp_id = itemnv.ep_name;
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
                                    // The grid switches to the new rows only at this point.
                                    dgv.ItemsSource = lstKH2;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
                else if (btnPage3.Background == Brushes.BlueViolet)
                {
                    // Page count from the previous total at 40 per page. 95 rows give 2 full pages
                    // plus 15, so 3 pages. The parse is outside the try.
                    TongSoTrang = int.Parse(txtTongSoDong.Text) / 40;


                    // Example at 40 per page: a total of 80 gives 2 with no remainder and stays 2.
                    // A total of 81 gives 2 with remainder 1 and becomes 3.
                    if (int.Parse(txtTongSoDong.Text) % 40 != 0 || TongSoTrang == 0)
                    {
                        TongSoTrang = TongSoTrang + 1;
                    }
                    // Labels become 1, 2 and 3 for 95 rows.
                    textPage3.Text = Math.Max(3, TongSoTrang).ToString();
                    // For 81 rows the labels read 1, 2 and 3, and btnPage3, already highlighted,
                    // keeps the highlight because TongSoTrang is 3.
                    textPage2.Text = Math.Max(2, TongSoTrang - 1).ToString();
                    textPage1.Text = Math.Max(1, TongSoTrang - 2).ToString();
                    try
                    {
                        // Example: 3 pages produce page=3&limit=40 in the request.
                        using (HttpClient client = new HttpClient())
                        {
                            // Last page under limit=40.
                            string url = Properties.Resources.URL + string.Format("listCustomer?search={0}&page={1}&limit=40&startHour={2}:{3}&startDate={4}&endHour={5}:{6}&endDate={7}&status={8}&source={9}&groupParent={10}&groupChild={11}&empCharge={12}&creater={13}", Uri.EscapeDataString(tbSearch.Text), TongSoTrang, textGio1.Text, textPhut1.Text, dtpTuNgay.Text, textGio2.Text, textPhut2.Text, dtpDenNgay.Text, taochuoidstt, idNguon, idNhomCha, idNhomCon, idNVPT, idNVTao);

                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);

                            // A missing total key leaves the int at 0, so the shown total becomes
                            // "0".
                            clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (returnValues != null)
                            {
                                txtTongSoDong.Text = returnValues.total.ToString();
                                foreach (var item in returnValues.data)
                                {
                                    foreach (var item2 in lstNhomKHConMacDinh)
                                    {
                                        if (item.group_id == item2.gr_id)
                                        {
                                            item.group_id = item2.gr_name;
                                        }
                                    }
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (item.status == itemtt.stt_id)
                                        {
                                            item.status = itemtt.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";

                                        }
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        if (items.id.ToString() == item.resoure)
                                        {
                                            item.resoure = items.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (itemtt.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                        }
                                    }
                                    foreach (var itemss in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(itemss.gr_name);
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(items.value);
                                    }
                                    foreach (var itemnv in LstNV)
                                    {
                                        if (item.user_create_id == itemnv.ep_id)
                                        {
                                            item.user_create_id = itemnv.ep_name;
                                        }
                                        if (item.user_handing_over_work == itemnv.ep_id)
                                        {
                                            item.user_handing_over_work = itemnv.ep_name;
                                        }
                                        if (item.emp_id == itemnv.ep_id)
                                        {
                                            item.emp_id = itemnv.ep_name;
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

                                // As in the other cases, ItemsSource changes only after every row
                                // on the page is mapped.
                                dgv.ItemsSource = lstKH2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                // The size label is stored whatever the outcome of the reload.
                clsBien.DuLieuToiDa = "40 bản ghi trên trang";
            }
            else if (soBanGhi == "50 bản ghi trên trang")
            {
                // Same flow with limit=50.
                lstKH2 = new List<clsKhachHang.KhachHang>();
                // The 50-row case follows the same three-way test on the page button colours.
                if (btnPage1.Background == Brushes.BlueViolet)
                {
                    btnPage1.Background = Brushes.BlueViolet;
                    btnPage2.Background = Brushes.White;
                    btnPage3.Background = Brushes.White;
                    // btnDau and btnLui1 are hidden on page 1.
                    btnDau.Visibility = Visibility.Hidden;
                    // btnLen1 and btnCuoi keep their earlier visibility.
                    btnLui1.Visibility = Visibility.Hidden;
                    try
                    {
                        // The request uses page=1&limit=50 with the filter values computed at the
                        // top.
                        using (HttpClient client = new HttpClient())
                        {
                            // Page 1 at 50 rows.
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);

                            // An unsuccessful HTTP status throws before parsing, and the catch
                            // shows the message.
                            clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (returnValues != null)
                            {
                                // This total is divided by 50 in the page-3 case.
                                txtTongSoDong.Text = returnValues.total.ToString();
                                // Every row is mapped in place before it is added to lstKH2.
                                foreach (var item in returnValues.data)
                                {
                                    foreach (var item2 in lstNhomKHConMacDinh)
                                    {
                                        if (item.group_id == item2.gr_id)
                                        {
                                            item.group_id = item2.gr_name;
                                        }
                                    }
                                    // Status mapping; the "0" placeholder needs a non-empty lstTT.
                                    foreach (var itemtt in lstTT)
                                    {
                                        // A status already replaced by a name is not matched again
                                        // by later ids.
                                        if (item.status == itemtt.stt_id)
                                        {
                                            item.status = itemtt.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";

                                        }
                                    }
                                    // Only an exact text match of the id works; a resoure of " 4"
                                    // with a space stays unmatched.
                                    foreach (var items in lstNguonKH)
                                    {
                                        if (items.id.ToString() == item.resoure)
                                        {
                                            item.resoure = items.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    // Choices come only from statuses flagged 1.
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (itemtt.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                        }
                                    }
                                    foreach (var itemss in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(itemss.gr_name);
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(items.value);
                                    }
                                    // All three staff ids are resolved against LstNV in a single
                                    // loop.
                                    foreach (var itemnv in LstNV)
                                    {
                                        if (item.user_create_id == itemnv.ep_id)
                                        {
                                            item.user_create_id = itemnv.ep_name;
                                        }
                                        if (item.user_handing_over_work == itemnv.ep_id)
                                        {
                                            item.user_handing_over_work = itemnv.ep_name;
                                        }
                                        if (item.emp_id == itemnv.ep_id)
                                        {
                                            item.emp_id = itemnv.ep_name;
                                        }
                                    }
                                    // Staff placeholders after the lookup.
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

                                // The new list instance makes the grid show the 50 rows mapped
                                // above.
                                dgv.ItemsSource = lstKH2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The message is shown, and the handler still goes on to store the 50-row
                        // label.
                        MessageBox.Show(ex.Message);
                    }
                }
                else if (btnPage2.Background == Brushes.BlueViolet)
                {
                    // Shifted labels: the page number comes from textPage2.
                    if (textPage2.Text != "2")
                    {
                        btnPage1.Background = Brushes.White;
                        btnPage2.Background = Brushes.BlueViolet;
                        btnPage3.Background = Brushes.White;
                        try
                        {
                            // Example: labels 10, 11 and 12 with btnPage2 highlighted request
                            // page=11 at 50 rows.
                            using (HttpClient client = new HttpClient())
                            {
                                // Page from the label, limit=50.
                                string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                                client.DefaultRequestHeaders.Add("Authorization", dt.token);
                                var response = client.GetAsync(url);

                                // The parse waits for the response and then for its body, both
                                // through .Result.
                                clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                                if (returnValues != null)
                                {
                                    txtTongSoDong.Text = returnValues.total.ToString();
                                    foreach (var item in returnValues.data)
                                    {
                                        foreach (var item2 in lstNhomKHConMacDinh)
                                        {
                                            if (item.group_id == item2.gr_id)
                                            {
                                                item.group_id = item2.gr_name;
                                            }
                                        }
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (item.status == itemtt.stt_id)
                                            {
                                                item.status = itemtt.stt_name;
                                            }
                                            else if (item.status == "0")
                                            {
                                                item.status = "Chưa cập nhật";

                                            }
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            if (items.id.ToString() == item.resoure)
                                            {
                                                item.resoure = items.value;
                                            }
                                            else if (item.resoure == "0")
                                            {
                                                item.resoure = "Chưa cập nhật";
                                            }
                                        }
                                        item.DanhSachNguonKH = new List<string>();
                                        item.DanhSachNhomKH = new List<string>();
                                        item.DanhSachTinhTrang = new List<string>();
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (itemtt.status == 1)
                                            {
                                                item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                            }
                                        }
                                        foreach (var itemss in lstNhomKHConMacDinh)
                                        {
                                            item.DanhSachNhomKH.Add(itemss.gr_name);
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            item.DanhSachNguonKH.Add(items.value);
                                        }
                                        foreach (var itemnv in LstNV)
                                        {
                                            if (item.user_create_id == itemnv.ep_id)
                                            {
                                                item.user_create_id = itemnv.ep_name;
                                            }
                                            if (item.user_handing_over_work == itemnv.ep_id)
                                            {
                                                item.user_handing_over_work = itemnv.ep_name;
                                            }
                                            if (item.emp_id == itemnv.ep_id)
                                            {
                                                item.emp_id = itemnv.ep_name;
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

                                    // Rebinding takes place only after every row on the shifted
                                    // page has been mapped.
                                    dgv.ItemsSource = lstKH2;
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
                        // Label 2 case at 50 rows; the side buttons keep their visibility.
                        btnPage1.Background = Brushes.White;
                        btnPage2.Background = Brushes.BlueViolet;
                        btnPage3.Background = Brushes.White;
                        try
                        {
                            // The page is fixed at 2 because the labels still read 1, 2 and 3.
                            using (HttpClient client = new HttpClient())
                            {
                                // Page fixed at 2, limit=50.
                                string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=2&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + taochuoidstt + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + idNVPT + "&creater=" + idNVTao;

                                client.DefaultRequestHeaders.Add("Authorization", dt.token);
                                var response = client.GetAsync(url);

                                // A failed status code or a parse error goes straight to the
                                // catch, leaving the grid unchanged.
                                clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                                if (returnValues != null)
                                {
                                    txtTongSoDong.Text = returnValues.total.ToString();
                                    foreach (var item in returnValues.data)
                                    {
                                        foreach (var item2 in lstNhomKHConMacDinh)
                                        {
                                            if (item.group_id == item2.gr_id)
                                            {
                                                item.group_id = item2.gr_name;
                                            }
                                        }
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (item.status == itemtt.stt_id)
                                            {
                                                item.status = itemtt.stt_name;
                                            }
                                            else if (item.status == "0")
                                            {
                                                item.status = "Chưa cập nhật";

                                            }
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            if (items.id.ToString() == item.resoure)
                                            {
                                                item.resoure = items.value;
                                            }
                                            else if (item.resoure == "0")
                                            {
                                                item.resoure = "Chưa cập nhật";
                                            }
                                        }
                                        item.DanhSachNguonKH = new List<string>();
                                        item.DanhSachNhomKH = new List<string>();
                                        item.DanhSachTinhTrang = new List<string>();
                                        foreach (var itemtt in lstTT)
                                        {
                                            if (itemtt.status == 1)
                                            {
                                                item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                            }
                                        }
                                        foreach (var itemss in lstNhomKHConMacDinh)
                                        {
                                            item.DanhSachNhomKH.Add(itemss.gr_name);
                                        }
                                        foreach (var items in lstNguonKH)
                                        {
                                            item.DanhSachNguonKH.Add(items.value);
                                        }
                                        foreach (var itemnv in LstNV)
                                        {
                                            if (item.user_create_id == itemnv.ep_id)
                                            {
                                                item.user_create_id = itemnv.ep_name;
                                            }
                                            if (item.user_handing_over_work == itemnv.ep_id)
                                            {
                                                item.user_handing_over_work = itemnv.ep_name;
                                            }
                                            if (item.emp_id == itemnv.ep_id)
                                            {
                                                item.emp_id = itemnv.ep_name;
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

                                    // The grid shows page 2 at 50 rows only from this point.
                                    dgv.ItemsSource = lstKH2;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
                else if (btnPage3.Background == Brushes.BlueViolet)
                {
                    // Page count from the previous total at 50 per page. 95 rows give 1 full page
                    // plus 45, so 2 pages. The parse is outside the try.
                    TongSoTrang = int.Parse(txtTongSoDong.Text) / 50;


                    // Example at 50 per page: a total of 100 gives 2 and stays 2, 101 becomes 3,
                    // and 1000 gives 20.
                    if (int.Parse(txtTongSoDong.Text) % 50 != 0 || TongSoTrang == 0)
                    {
                        TongSoTrang = TongSoTrang + 1;
                    }
                    // With only 2 pages the labels stay 1, 2 and 3; 95 rows show this case.
                    textPage3.Text = Math.Max(3, TongSoTrang).ToString();
                    // For 1000 rows the labels read 18, 19 and 20.
                    textPage2.Text = Math.Max(2, TongSoTrang - 1).ToString();
                    textPage1.Text = Math.Max(1, TongSoTrang - 2).ToString();
                    try
                    {
                        // Example: 20 pages produce page=20&limit=50 in the request.
                        using (HttpClient client = new HttpClient())
                        {
                            // Last page under limit=50.
                            string url = Properties.Resources.URL + string.Format("listCustomer?search={0}&page={1}&limit=50&startHour={2}:{3}&startDate={4}&endHour={5}:{6}&endDate={7}&status={8}&source={9}&groupParent={10}&groupChild={11}&empCharge={12}&creater={13}", Uri.EscapeDataString(tbSearch.Text),TongSoTrang, textGio1.Text, textPhut1.Text, dtpTuNgay.Text, textGio2.Text, textPhut2.Text, dtpDenNgay.Text, taochuoidstt, idNguon, idNhomCha, idNhomCon, idNVPT, idNVTao);

                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);

                            // Parsing runs only after the status check has passed.
                            clsKhachHang.Root returnValues = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (returnValues != null)
                            {
                                // Replaces the total that the labels were derived from.
                                txtTongSoDong.Text = returnValues.total.ToString();
                                foreach (var item in returnValues.data)
                                {
                                    foreach (var item2 in lstNhomKHConMacDinh)
                                    {
                                        if (item.group_id == item2.gr_id)
                                        {
                                            item.group_id = item2.gr_name;
                                        }
                                    }
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (item.status == itemtt.stt_id)
                                        {
                                            item.status = itemtt.stt_name;
                                        }
                                        else if (item.status == "0")
                                        {
                                            item.status = "Chưa cập nhật";

                                        }
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        if (items.id.ToString() == item.resoure)
                                        {
                                            item.resoure = items.value;
                                        }
                                        else if (item.resoure == "0")
                                        {
                                            item.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    item.DanhSachNguonKH = new List<string>();
                                    item.DanhSachNhomKH = new List<string>();
                                    item.DanhSachTinhTrang = new List<string>();
                                    foreach (var itemtt in lstTT)
                                    {
                                        if (itemtt.status == 1)
                                        {
                                            item.DanhSachTinhTrang.Add(itemtt.stt_name);
                                        }
                                    }
                                    foreach (var itemss in lstNhomKHConMacDinh)
                                    {
                                        item.DanhSachNhomKH.Add(itemss.gr_name);
                                    }
                                    foreach (var items in lstNguonKH)
                                    {
                                        item.DanhSachNguonKH.Add(items.value);
                                    }
                                    foreach (var itemnv in LstNV)
                                    {
                                        if (item.user_create_id == itemnv.ep_id)
                                        {
                                            item.user_create_id = itemnv.ep_name;
                                        }
                                        if (item.user_handing_over_work == itemnv.ep_id)
                                        {
                                            item.user_handing_over_work = itemnv.ep_name;
                                        }
                                        if (item.emp_id == itemnv.ep_id)
                                        {
                                            item.emp_id = itemnv.ep_name;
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

                                // The grid shows the last page once all of its rows are mapped.
                                dgv.ItemsSource = lstKH2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                // The size label is stored even when the reload failed or no page button was
                // highlighted.
                clsBien.DuLieuToiDa = "50 bản ghi trên trang";
            }
            // Under three pages the labels stay 1 to 3, so the last page is on its own button.
            if (btnPage3.Background == Brushes.BlueViolet && TongSoTrang < 3)
            {
                // Example: a page-3 case at 10 per page with 12 rows sets TongSoTrang to 2, so
                // btnPage2 takes the highlight; with 0 rows it is 1 and btnPage1 does. If no size
                // label matched, the field still holds its value from an earlier call.
                btnPage3.Background = Brushes.White;
                (TongSoTrang == 2 ? btnPage2 : btnPage1).Background = Brushes.BlueViolet;
            }
        }
        #endregion
    }
}
