/*
 * Fetches one page of the customer list from the listCustomer service while moving the
 * three-button page window one step back, then turns the returned ids into display names before
 * binding the rows to dgv. LoadDLTrang1 first reads every filter control and maps the chosen names
 * to ids through lstNguonKH, lstNhomKH, lstNhomKHConMacDinh, lstTT and clsBien.listTinhTrang, so
 * these lists must be filled before it runs. It then sends one blocking GET carrying dt.token,
 * parses the body into clsKhachHang.Root, and rewrites each row through the same lookup lists plus
 * LstNV before collecting it in lstKHTrang1. The page boxes, button colours and visibility,
 * txtTongSoDong and clsBien.Trang are shared window state that this call changes and that later
 * calls read back.
 */
using AppCRM.Properties;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using Microsoft.Win32;
using Newtonsoft.Json;
using QRCoder;
using RestSharp;
using SocketIOClient;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Shell;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    /// <summary>
    /// Interaction logic for frmCustomer.xaml
    /// </summary>
    public partial class frmCustomer : Window
    {
        /// <summary>
        /// Loads one page of customers into dgv after stepping the three-number page window back by
        /// one. If the window already starts at 1, it reloads page 1 instead. Every filter is read
        /// from the current control texts, ids in each row are replaced with display names, and the
        /// page size comes from the cboPhanTrang text.
        /// </summary>
        private void LoadDLTrang1()
        {
            // The source id comes from the last lstNguonKH entry whose value equals the box text.
            // When nothing matches, it stays empty and is sent as an empty parameter.
            string idNguon = "";
            // foreach throws NullReferenceException when lstNguonKH is null, and this loop runs
            // before any try, so that error leaves the method before any control has changed. The
            // loop has no break, so every entry is tested even after a hit.
            foreach (clsNguonKhachHang.Datum o in lstNguonKH)
            {
                // The == test on strings is ordinal and case-sensitive, so a box text that differs
                // from o.value only in case, spacing or Unicode accent form finds no entry.
                if (cboNguonKhachHang.Text == o.value)
                {
                    // The query carries the text that ToString gives for o.id.
                    idNguon = o.id.ToString();
                }
            }
            // The group ids follow the same rule as the source id: the last name match wins,
            // and they stay empty when no name matches.
            string idNhomCha = "";
            string idNhomCon = "";
            // A null lstNhomKH throws here, still outside any try. The parent combo text is
            // compared with gr_name using the same exact, case-sensitive test as the source box.
            foreach (clsNhomKhachHangMacDinh.Datum nhomCha in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == nhomCha.gr_name)
                {
                    // gr_id is assigned straight to a string, so it is sent as it is, with no
                    // conversion.
                    idNhomCha = nhomCha.gr_id;
                }
            }

            // The child group is looked up by name in lstNhomKHConMacDinh, separately from the
            // parent group, so either one can be empty on its own.
            foreach (clsNhomKHConMacDinh.Datum nhomCon in lstNhomKHConMacDinh)
            {
                // An empty child combo text matches an entry whose gr_name is also empty, if one
                // exists; otherwise idNhomCon stays empty.
                if (cboNhomKhachHangCon.Text == nhomCon.gr_name)
                {
                    idNhomCon = nhomCon.gr_id;
                }
            }
            // Keeps the text between the last "(" and the first ")". For example, "Name (123)"
            // splits on ")" into "Name (123" and "". The first part then splits on "(" into "Name
            // " and "123", so the result is "123". Text with no brackets, such as "Tất cả", comes
            // back whole, and the check below turns it into an empty filter. Text with a ")" but
            // no "(" keeps everything before the ")".
            var mangNVPT = cboNhanVienPhuTrach.Text.Split(System.Convert.ToChar(")"));
            // Split always returns at least one element, so index 0 exists even for an empty box,
            // and an empty box gives an empty strNVPT.
            var chuoiNVPT = mangNVPT[0];
            var mangIdNVPT = chuoiNVPT.Split(System.Convert.ToChar("("));
            // After Split, Length is at least 1, so Length - 1 never drops below 0.
            var strNVPT = mangIdNVPT[mangIdNVPT.Length - 1];
            // Picking "Tất cả" sends empCharge empty, the same as when no staff member is chosen.
            if (strNVPT == "Tất cả")
            {
                // Only this exact text is cleared. Any other text without brackets, such as a bare
                // name, is sent as empCharge unchanged.
                strNVPT = "";
            }
            // Uses the same bracket parsing as the staff-in-charge box. "Name (45)" gives "45",
            // and "Tất cả" gives an empty creator filter.
            var mangNVTao = cboNhanVienTaoKhachHang.Text.Split(System.Convert.ToChar(")"));
            // Convert.ToChar accepts only one-character strings, which both ")" and "(" are.
            var chuoiNVTao = mangNVTao[0];
            var mangIdNVTao = chuoiNVTao.Split(System.Convert.ToChar("("));
            // strNVTao is derived on its own, so the creator and staff-in-charge filters can
            // differ and either one can be empty without the other.
            var strNVTao = mangIdNVTao[mangIdNVTao.Length - 1];
            // Picking "Tất cả" sends creater empty.
            if (strNVTao == "Tất cả")
            {
                // As with empCharge, any other bracket-free text is sent as creater unchanged.
                strNVTao = "";
            }


            // Builds the status filter by mapping the names in clsBien.listTinhTrang to ids
            // through lstTT. The outer loop walks lstTT, so ids come out in lstTT order, not
            // selection order. A name listed twice, or a name shared by two lstTT entries, adds an
            // id more than once. Names with no lstTT entry are dropped.
            List<string> TT = new List<string>() { };

            // Both lists are read outside any try, so a null lstTT or clsBien.listTinhTrang throws
            // out of the method before any control changes. For example, with listTinhTrang
            // ["B","A"] and lstTT holding A with id "1" and then B with id "2", TT becomes
            // ["1","2"].
            foreach (clsTinhTrangKhachHang.Datum o in lstTT)
            {
                foreach (string tenTT in clsBien.listTinhTrang)
                {
                    // Only the name is compared. The entry's status field is not checked here,
                    // unlike in the per-row choice list built later, so any lstTT entry can be
                    // sent as a filter.
                    if (tenTT == o.stt_name)
                    {
                        TT.Add(o.stt_id);
                    }
                }
            }
            // Joins the status ids with commas. For example, ["3","7"] builds "3,7," and removing
            // the last character gives "3,7". The Count guard matters: on an empty string,
            // Remove(-1) would throw ArgumentOutOfRangeException. With no statuses selected,
            // status is sent empty.
            string tinhTrang = "";
            if (TT.Count > 0)
            {
                foreach (string d in TT)
                {
                    tinhTrang += d + ",";
                }
                // Every pass adds at least the comma, so Length - 1 is never negative here. If TT
                // holds a single empty id, the text "," is trimmed to "", and status is sent
                // empty.
                tinhTrang = tinhTrang.Remove(tinhTrang.Length - 1);
            }


            // The list is replaced before any request is made. dgv.ItemsSource is assigned only
            // after a non-null result, so a failed request or a null result leaves the grid
            // showing the previous list while lstKHTrang1 is empty.
            lstKHTrang1 = new List<clsKhachHang.KhachHang>();
            // These two buttons are shown on every path, including when the page-size text matches
            // none of the five options. In that case nothing else runs.
            btnCuoi.Visibility = Visibility.Visible;
            // This method never hides btnCuoi or btnLen1. Only btnDau and btnLui1 switch between
            // visible and hidden.
            btnLen1.Visibility = Visibility.Visible;
            // The page size is chosen by the exact combo text. The five branches differ only in
            // the limit value they send, and text outside these five loads nothing.
            if (cboPhanTrang.Text == "10 bản ghi trên trang")
            {
                // Runs when the page window does not yet start at 1. It shifts all three page
                // numbers down by one and loads the middle one. For example, 4,5,6 becomes 3,4,5,
                // and page=4 is requested with the middle button highlighted. int.Parse needs each
                // box to hold an integer. The parse runs outside the try, so a non-numeric box
                // throws out of this method.
                if (textPage1.Text != "1")
                {
                    // Each box is parsed and written back on its own, so the three are not kept
                    // consecutive: 4,5,7 would become 3,4,6. int.Parse allows surrounding spaces
                    // and a sign, so " 5" is accepted.
                    textPage1.Text = (int.Parse(textPage1.Text) - 1).ToString();
                    // textPage2 is rewritten before the URL is built, so the request uses the
                    // lowered value.
                    textPage2.Text = (int.Parse(textPage2.Text) - 1).ToString();
                    textPage3.Text = (int.Parse(textPage3.Text) - 1).ToString();
                    // BlueViolet marks the button whose number is the page being requested. In
                    // this branch that is always the middle one.
                    btnPage1.Background = Brushes.White;
                    btnPage2.Background = Brushes.BlueViolet;
                    btnPage3.Background = Brushes.White;
                    // From window 2,3,4 this step yields 1,2,3. The first and back buttons stay
                    // visible until the next call takes the page-1 branch below and hides them.
                    btnDau.Visibility = Visibility.Visible;
                    btnLui1.Visibility = Visibility.Visible;
                    // Everything from creating the client through setting clsBien.Trang sits
                    // inside this try. The filter reading and the int.Parse steps above do not.
                    try
                    {
                        // The search text is percent-encoded as UTF-8, so "a b" is sent as
                        // "a%20b". The date values are the pickers' display text, so their format
                        // follows the pickers' date format and culture, and an empty picker sends
                        // an empty date.
                        using (var client = new HttpClient())
                        {
                            // Every filter parameter is present in the query, even when its value
                            // is empty. The search text is URL-escaped; the other values are placed
                            // exactly as they stand in the controls.
                            // The hours are joined from two boxes, so textGio1 "08" and textPhut1
                            // "30" give startHour=08:30. The dates are the date pickers' displayed
                            // text.
                            string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + strNVPT + "&creater=" + strNVTao;
                            // The token is used as the whole Authorization value; no scheme prefix
                            // is added here. Each call creates and disposes its own HttpClient, so
                            // the header is added once per client.
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            // GetAsync starts the request and returns a Task at once. Failures
                            // inside it, such as a timeout or a refused connection, come out of
                            // .Result wrapped in an AggregateException. EnsureSuccessStatusCode
                            // throws its HttpRequestException directly. Either way, the catch
                            // shows that exception's Message.
                            var response = client.GetAsync(url);
                        
                            // Both the request and the body read wait on .Result, so this thread
                            // waits until the full body has arrived. An error status code throws
                            // before parsing and lands in the catch. An empty body or a literal null
                            // deserialises to null, so the block below is skipped. A body that
                            // does not fit Root throws and lands in the catch.
                            var result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            // By default, Newtonsoft matches JSON property names to Root's members
                            // without regard to case and ignores fields that Root has no member
                            // for, so extra fields in the reply cause no error.
                            if (result != null)
                            {
                                // Shows result.total as returned, not the number of rows in
                                // result.data. It is written before the loop, so if data is null
                                // the loop throws after the total has already changed, and the
                                // grid keeps its old rows.
                                txtTongSoDong.Text = result.total.ToString();
                                // Each parsed row object is changed in place. After the loops
                                // below, its id fields hold display names, and that same object is
                                // what lstKHTrang1 and the grid receive.
                                foreach (clsKhachHang.KhachHang khachHang in result.data)
                                {
                                    // Group names come only from the child-group list. A
                                    // parent-group id, an unknown id or "0" stays as the raw
                                    // value, with no "Chưa cập nhật" text.
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        // The loop has no break, so after a match it goes on to
                                        // compare the new value, now a name, with later gr_id
                                        // values. If a gr_name equals a later entry's gr_id, the
                                        // row ends up with that later entry's name.
                                        if (khachHang.group_id == d.gr_id)
                                        {
                                            khachHang.group_id = d.gr_name;
                                        }
                                    }
                                    // A matching stt_id is replaced by its stt_name. A status of
                                    // "0" takes the "Chưa cập nhật" text at the first entry whose
                                    // stt_id is not "0". After that it matches no id, so it gets a
                                    // real name only if an entry with stt_id "0" comes first. If
                                    // lstTT is empty, "0" stays as it is. Non-zero ids with no
                                    // entry also stay as raw ids.
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        // Entries are matched whatever their status field holds,
                                        // so a status left out of DanhSachTinhTrang below still
                                        // gets its name in the row.
                                        if (khachHang.status == d.stt_id)
                                        {
                                            // As with groups, the loop keeps going, so the new
                                            // name is compared with the remaining stt_id values.
                                            khachHang.status = d.stt_name;
                                        }
                                        else if (khachHang.status == "0")
                                        {
                                            khachHang.status = "Chưa cập nhật";
                                        }
                                    }
                                    // d.id goes through ToString() before it is compared with the
                                    // resoure string. "0" follows the same rule as status: it
                                    // becomes "Chưa cập nhật" at the first entry whose id text is
                                    // not "0", and it stays "0" if lstNguonKH is empty. Unknown
                                    // ids stay raw.
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        // A null resoure equals no id text and is not "0", so it
                                        // stays null; the "0" and null default below covers only
                                        // the employee fields.
                                        if (d.id.ToString() == khachHang.resoure)
                                        {
                                            khachHang.resoure = d.value;
                                        }
                                        else if (khachHang.resoure == "0")
                                        {
                                            khachHang.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    // Each row gets new lists of its own. Statuses include only
                                    // entries with status == 1, while all child groups and all
                                    // sources are added, each in list order.
                                    khachHang.DanhSachNguonKH = new List<string>() { };
                                    // Every row gets lists with the same contents, built again
                                    // from the lookup lists for each row rather than shared
                                    // between rows.
                                    khachHang.DanhSachNhomKH = new List<string>() { };
                                    khachHang.DanhSachTinhTrang = new List<string>() { };
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        // Only entries whose status field equals 1 are listed, in
                                        // lstTT order.
                                        if (d.status == 1)
                                        {
                                            khachHang.DanhSachTinhTrang.Add(d.stt_name);
                                        }
                                    }
                                    // Group choices come from the child-group list alone, the same
                                    // list used to name group_id above.
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        khachHang.DanhSachNhomKH.Add(d.gr_name);
                                    }
                                    // Source choices are the value texts of lstNguonKH, the same
                                    // texts the source combo is compared against at the start of
                                    // the method.
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        khachHang.DanhSachNguonKH.Add(d.value);
                                    }
                                    // Each of the three employee fields is matched against ep_id
                                    // and replaced by ep_name. A field can be matched by a
                                    // different employee from the others, since all three tests
                                    // run for every entry.
                                    foreach (clsNhanVien.Item d in LstNV)
                                    {
                                        // ep_id is compared with ==, so a null user_create_id
                                        // matches an employee whose ep_id is also null and takes
                                        // that employee's name.
                                        if (khachHang.user_create_id == d.ep_id)
                                        {
                                            // Later entries compare the replaced name with their
                                            // own ep_id, so the value can change again if one
                                            // employee's ep_name equals another's ep_id.
                                            khachHang.user_create_id = d.ep_name;
                                        }
                                        if (khachHang.user_handing_over_work == d.ep_id)
                                        {
                                            khachHang.user_handing_over_work = d.ep_name;
                                        }
                                        if (khachHang.emp_id == d.ep_id)
                                        {
                                            khachHang.emp_id = d.ep_name;
                                        }
                                    }
                                    // These checks run after the lookup loop. That way an employee
                                    // whose ep_id is "0" still resolves to a name, and only values
                                    // left as "0" or null get "Chưa cập nhật". Ids that match no
                                    // employee stay raw. Unlike status and source, null is handled
                                    // here as well.
                                    if (khachHang.user_create_id == "0" || khachHang.user_create_id == null)
                                    {
                                        khachHang.user_create_id = "Chưa cập nhật";
                                    }
                                    if (khachHang.user_handing_over_work == "0" || khachHang.user_handing_over_work == null)
                                    {
                                        khachHang.user_handing_over_work = "Chưa cập nhật";
                                    }

                                    if (khachHang.emp_id == "0" || khachHang.emp_id == null)
                                    {
                                        khachHang.emp_id = "Chưa cập nhật";
                                    }
                                    // Rows keep the order the service returned them in.
                                    lstKHTrang1.Add(khachHang);
                                }
                                // Assigns a new list instance, so the grid rebinds instead of
                                // updating the old list.
                                dgv.ItemsSource = lstKHTrang1;
                                // Records the page that was actually loaded, which is the middle
                                // number. It is written only after a non-null result, so a failed
                                // request leaves the earlier value in place while the page boxes
                                // have already moved.
                                clsBien.Trang = textPage2.Text;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures from the request, the parse and the row mapping all end here
                        // and are shown to the user. The page numbers and highlights set above are
                        // kept. dgv and clsBien.Trang keep their earlier values.
                        MessageBox.Show(ex.Message);
                    }
                }
                else
                {
                    // Runs when the window already starts at 1. The page numbers are left
                    // untouched, page=1 is requested, the first button is highlighted, and the
                    // first and back buttons are hidden. Repeated calls keep reloading page 1.
                    string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + strNVPT + "&creater=" + strNVTao;
                    // Hidden, unlike Collapsed, keeps the buttons' layout space, so the other
                    // pager buttons do not shift when these two disappear.
                    btnDau.Visibility = Visibility.Hidden;
                    btnLui1.Visibility = Visibility.Hidden;
                    // In this branch, the first box holds "1" and page 1 is what is requested, so
                    // the highlight and the request agree.
                    btnPage1.Background = Brushes.BlueViolet;
                    btnPage2.Background = Brushes.White;
                    btnPage3.Background = Brushes.White;
                    // Here the URL is built before the try, unlike in the middle-page branch, so
                    // an exception while building it would not reach this catch.
                    try
                    {
                        // A new HttpClient is created and disposed for each load, even when an
                        // exception leaves the block, so nothing is reused between page changes.
                        using (var client = new HttpClient())
                        {
                            
                            // dt.token is read when this line runs, so a token changed elsewhere
                            // takes effect on the next load.
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            // Nothing from here on touches the page boxes. Only the grid, the
                            // total and clsBien.Trang can still change.
                            var response = client.GetAsync(url);
                           
                            // The reply is parsed into the same Root type in every branch, so the
                            // mapping below always sees rows of the same shape.
                            var result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (result != null)
                            {
                                txtTongSoDong.Text = result.total.ToString();
                                foreach (clsKhachHang.KhachHang khachHang in result.data)
                                {
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        if (khachHang.group_id == d.gr_id)
                                        {
                                            khachHang.group_id = d.gr_name;
                                        }
                                    }
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (khachHang.status == d.stt_id)
                                        {
                                            khachHang.status = d.stt_name;
                                        }
                                        else if (khachHang.status == "0")
                                        {
                                            khachHang.status = "Chưa cập nhật";
                                        }
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        if (d.id.ToString() == khachHang.resoure)
                                        {
                                            khachHang.resoure = d.value;
                                        }
                                        else if (khachHang.resoure == "0")
                                        {
                                            khachHang.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    // Replacing the lists, rather than adding to any the parsed
                                    // row may already hold, means each row's lists contain only
                                    // this call's entries.
                                    khachHang.DanhSachNguonKH = new List<string>() { };
                                    khachHang.DanhSachNhomKH = new List<string>() { };
                                    khachHang.DanhSachTinhTrang = new List<string>() { };
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (d.status == 1)
                                        {
                                            khachHang.DanhSachTinhTrang.Add(d.stt_name);
                                        }
                                    }
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        khachHang.DanhSachNhomKH.Add(d.gr_name);
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        khachHang.DanhSachNguonKH.Add(d.value);
                                    }
                                    foreach (clsNhanVien.Item d in LstNV)
                                    {
                                        if (khachHang.user_create_id == d.ep_id)
                                        {
                                            khachHang.user_create_id = d.ep_name;
                                        }
                                        if (khachHang.user_handing_over_work == d.ep_id)
                                        {
                                            khachHang.user_handing_over_work = d.ep_name;
                                        }
                                        if (khachHang.emp_id == d.ep_id)
                                        {
                                            khachHang.emp_id = d.ep_name;
                                        }
                                    }
                                    if (khachHang.user_create_id == "0" || khachHang.user_create_id == null)
                                    {
                                        khachHang.user_create_id = "Chưa cập nhật";
                                    }
                                    if (khachHang.user_handing_over_work == "0" || khachHang.user_handing_over_work == null)
                                    {
                                        khachHang.user_handing_over_work = "Chưa cập nhật";
                                    }

                                    if (khachHang.emp_id == "0" || khachHang.emp_id == null)
                                    {
                                        khachHang.emp_id = "Chưa cập nhật";
                                    }
                                    lstKHTrang1.Add(khachHang);
                                }
                                // The list built in this call is bound whether it holds rows or is
                                // empty.
                                dgv.ItemsSource = lstKHTrang1;
                                // Page 1 was requested, and the window numbers were left as they
                                // were.
                                clsBien.Trang = "1";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else if (cboPhanTrang.Text == "20 bản ghi trên trang")
            {
                // Same steps as the 10-per-page branch, requesting limit=20.
                if (textPage1.Text != "1")
                {
                    // With 20 per page, the window 5,6,7 becomes 4,5,6 and page=5 is requested
                    // with limit=20. The numbers in the boxes do not depend on the page size.
                    textPage1.Text = (int.Parse(textPage1.Text) - 1).ToString();
                    textPage2.Text = (int.Parse(textPage2.Text) - 1).ToString();
                    textPage3.Text = (int.Parse(textPage3.Text) - 1).ToString();
                    btnPage1.Background = Brushes.White;
                    btnPage2.Background = Brushes.BlueViolet;
                    btnPage3.Background = Brushes.White;
                    btnDau.Visibility = Visibility.Visible;
                    btnLui1.Visibility = Visibility.Visible;
                    // A failure from here on leaves the boxes at 4,5,6, as in the example above,
                    // while dgv still shows the rows from the earlier load.
                    try
                    {
                        using (var client = new HttpClient())
                        {
                            // Requests the middle page number with limit=20.
                            var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + strNVPT + "&creater=" + strNVTao;
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                          
                            // The status code is checked before the body is read, so a reply such
                            // as 401 or 500 never reaches the JSON parser.
                            var result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (result != null)
                            {
                                txtTongSoDong.Text = result.total.ToString();
                                // Rows are mapped one at a time. If row 3 of 20 throws, rows 1 and
                                // 2 are already in lstKHTrang1, but the grid is not rebound,
                                // because the assignment comes after the loop.
                                foreach (clsKhachHang.KhachHang khachHang in result.data)
                                {
                                    // For example, with group_id "12" and a child-group entry with
                                    // gr_id "12" and gr_name "A", the row shows "A". A group_id of
                                    // "7" with no such entry stays "7".
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        if (khachHang.group_id == d.gr_id)
                                        {
                                            khachHang.group_id = d.gr_name;
                                        }
                                    }
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        // For example, with status "0" and a first lstTT entry
                                        // whose stt_id is "1", "0" does not equal "1", but it is
                                        // "0", so it becomes "Chưa cập nhật" at that entry.
                                        if (khachHang.status == d.stt_id)
                                        {
                                            khachHang.status = d.stt_name;
                                        }
                                        else if (khachHang.status == "0")
                                        {
                                            khachHang.status = "Chưa cập nhật";
                                        }
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        // For example, with resoure "2" and a lstNguonKH entry
                                        // whose id text is "2" and whose value is "W", the row
                                        // shows "W".
                                        if (d.id.ToString() == khachHang.resoure)
                                        {
                                            khachHang.resoure = d.value;
                                        }
                                        else if (khachHang.resoure == "0")
                                        {
                                            khachHang.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    khachHang.DanhSachNguonKH = new List<string>() { };
                                    khachHang.DanhSachNhomKH = new List<string>() { };
                                    khachHang.DanhSachTinhTrang = new List<string>() { };
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (d.status == 1)
                                        {
                                            khachHang.DanhSachTinhTrang.Add(d.stt_name);
                                        }
                                    }
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        khachHang.DanhSachNhomKH.Add(d.gr_name);
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        khachHang.DanhSachNguonKH.Add(d.value);
                                    }
                                    // For example, with user_create_id "5", emp_id "9" and a
                                    // single employee with ep_id "5" and ep_name "A",
                                    // user_create_id becomes "A" and emp_id stays "9".
                                    foreach (clsNhanVien.Item d in LstNV)
                                    {
                                        if (khachHang.user_create_id == d.ep_id)
                                        {
                                            khachHang.user_create_id = d.ep_name;
                                        }
                                        if (khachHang.user_handing_over_work == d.ep_id)
                                        {
                                            khachHang.user_handing_over_work = d.ep_name;
                                        }
                                        if (khachHang.emp_id == d.ep_id)
                                        {
                                            khachHang.emp_id = d.ep_name;
                                        }
                                    }
                                    if (khachHang.user_create_id == "0" || khachHang.user_create_id == null)
                                    {
                                        khachHang.user_create_id = "Chưa cập nhật";
                                    }
                                    if (khachHang.user_handing_over_work == "0" || khachHang.user_handing_over_work == null)
                                    {
                                        khachHang.user_handing_over_work = "Chưa cập nhật";
                                    }

                                    if (khachHang.emp_id == "0" || khachHang.emp_id == null)
                                    {
                                        khachHang.emp_id = "Chưa cập nhật";
                                    }
                                    lstKHTrang1.Add(khachHang);
                                }
                                dgv.ItemsSource = lstKHTrang1;
                                // In the 4,5,6 example, clsBien.Trang becomes "5", the number on
                                // the highlighted middle button.
                                clsBien.Trang = textPage2.Text;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // MessageBox.Show blocks until the user closes it, so the method returns
                        // only after that.
                        MessageBox.Show(ex.Message);
                    }
                }
                else
                {
                    // Loads page 1 with limit=20 and leaves the window numbers unchanged.
                    string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + strNVPT + "&creater=" + strNVTao;
                    // The visibility and colour changes happen before the request, so the pager
                    // shows page 1 as current even if the load then fails and dgv keeps another
                    // page's rows.
                    btnDau.Visibility = Visibility.Hidden;
                    btnLui1.Visibility = Visibility.Hidden;
                    btnPage1.Background = Brushes.BlueViolet;
                    btnPage2.Background = Brushes.White;
                    btnPage3.Background = Brushes.White;
                    try
                    {
                        using (var client = new HttpClient())
                        {
                          
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                           
                            // ReadAsStringAsync decodes the body with the charset named in the
                            // reply's Content-Type, or UTF-8 by default, so accented names come
                            // out right only if that charset matches the bytes.
                            var result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (result != null)
                            {
                                txtTongSoDong.Text = result.total.ToString();
                                // An empty data array gives an empty lstKHTrang1. The grid is then
                                // rebound to show no rows, while the total still shows
                                // result.total.
                                foreach (clsKhachHang.KhachHang khachHang in result.data)
                                {
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        if (khachHang.group_id == d.gr_id)
                                        {
                                            khachHang.group_id = d.gr_name;
                                        }
                                    }
                                    // lstTT is walked once per row to name the status, and once
                                    // more below to build the row's own status choices.
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (khachHang.status == d.stt_id)
                                        {
                                            khachHang.status = d.stt_name;
                                        }
                                        else if (khachHang.status == "0")
                                        {
                                            khachHang.status = "Chưa cập nhật";
                                        }
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        if (d.id.ToString() == khachHang.resoure)
                                        {
                                            khachHang.resoure = d.value;
                                        }
                                        else if (khachHang.resoure == "0")
                                        {
                                            khachHang.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    khachHang.DanhSachNguonKH = new List<string>() { };
                                    khachHang.DanhSachNhomKH = new List<string>() { };
                                    khachHang.DanhSachTinhTrang = new List<string>() { };
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (d.status == 1)
                                        {
                                            khachHang.DanhSachTinhTrang.Add(d.stt_name);
                                        }
                                    }
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        khachHang.DanhSachNhomKH.Add(d.gr_name);
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        khachHang.DanhSachNguonKH.Add(d.value);
                                    }
                                    // A row whose three employee fields hold the same id gets the
                                    // same name in all three.
                                    foreach (clsNhanVien.Item d in LstNV)
                                    {
                                        if (khachHang.user_create_id == d.ep_id)
                                        {
                                            khachHang.user_create_id = d.ep_name;
                                        }
                                        if (khachHang.user_handing_over_work == d.ep_id)
                                        {
                                            khachHang.user_handing_over_work = d.ep_name;
                                        }
                                        if (khachHang.emp_id == d.ep_id)
                                        {
                                            khachHang.emp_id = d.ep_name;
                                        }
                                    }
                                    if (khachHang.user_create_id == "0" || khachHang.user_create_id == null)
                                    {
                                        khachHang.user_create_id = "Chưa cập nhật";
                                    }
                                    if (khachHang.user_handing_over_work == "0" || khachHang.user_handing_over_work == null)
                                    {
                                        khachHang.user_handing_over_work = "Chưa cập nhật";
                                    }

                                    if (khachHang.emp_id == "0" || khachHang.emp_id == null)
                                    {
                                        khachHang.emp_id = "Chưa cập nhật";
                                    }
                                    lstKHTrang1.Add(khachHang);
                                }
                                dgv.ItemsSource = lstKHTrang1;
                                // Page 1 is stored as text, the same kind of value the middle
                                // branch copies from textPage2.
                                clsBien.Trang = "1";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else if (cboPhanTrang.Text == "30 bản ghi trên trang")
            {
                // Same steps as the 10-per-page branch, requesting limit=30.
                if (textPage1.Text != "1")
                {
                    // From window 3,4,5 with 30 per page, the boxes become 2,3,4, and page=3 is
                    // requested with limit=30.
                    textPage1.Text = (int.Parse(textPage1.Text) - 1).ToString();
                    textPage2.Text = (int.Parse(textPage2.Text) - 1).ToString();
                    textPage3.Text = (int.Parse(textPage3.Text) - 1).ToString();
                    btnPage1.Background = Brushes.White;
                    btnPage2.Background = Brushes.BlueViolet;
                    btnPage3.Background = Brushes.White;
                    btnDau.Visibility = Visibility.Visible;
                    btnLui1.Visibility = Visibility.Visible;
                    try
                    {
                        using (var client = new HttpClient())
                        {
                            // Requests the middle page number with limit=30.
                            var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + strNVPT + "&creater=" + strNVTao;
                            // The header is added through DefaultRequestHeaders, so it goes with
                            // every request this client makes. This client makes only the one
                            // below.
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                           
                            // GetAsync, with its default completion option, finishes only after
                            // the whole body has been buffered, so ReadAsStringAsync then reads
                            // from memory.
                            var result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (result != null)
                            {
                                txtTongSoDong.Text = result.total.ToString();
                                // Rows are not checked against the requested limit. All of
                                // result.data is shown, however many rows it holds.
                                foreach (clsKhachHang.KhachHang khachHang in result.data)
                                {
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        if (khachHang.group_id == d.gr_id)
                                        {
                                            khachHang.group_id = d.gr_name;
                                        }
                                    }
                                    // For example, with status "4" and entries whose stt_id values
                                    // are "1" then "4", the first entry neither matches nor sees
                                    // "0", so nothing changes, and the second renames the row.
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (khachHang.status == d.stt_id)
                                        {
                                            khachHang.status = d.stt_name;
                                        }
                                        else if (khachHang.status == "0")
                                        {
                                            khachHang.status = "Chưa cập nhật";
                                        }
                                    }
                                    // An empty lstNguonKH leaves every resoure as the service sent
                                    // it, including "0" and null.
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        if (d.id.ToString() == khachHang.resoure)
                                        {
                                            khachHang.resoure = d.value;
                                        }
                                        else if (khachHang.resoure == "0")
                                        {
                                            khachHang.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    khachHang.DanhSachNguonKH = new List<string>() { };
                                    khachHang.DanhSachNhomKH = new List<string>() { };
                                    khachHang.DanhSachTinhTrang = new List<string>() { };
                                    // The choice lists are filled after the id fields are renamed,
                                    // and they draw on the same lookup lists, so they use the same
                                    // names the row now shows.
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (d.status == 1)
                                        {
                                            khachHang.DanhSachTinhTrang.Add(d.stt_name);
                                        }
                                    }
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        khachHang.DanhSachNhomKH.Add(d.gr_name);
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        khachHang.DanhSachNguonKH.Add(d.value);
                                    }
                                    foreach (clsNhanVien.Item d in LstNV)
                                    {
                                        if (khachHang.user_create_id == d.ep_id)
                                        {
                                            khachHang.user_create_id = d.ep_name;
                                        }
                                        if (khachHang.user_handing_over_work == d.ep_id)
                                        {
                                            khachHang.user_handing_over_work = d.ep_name;
                                        }
                                        if (khachHang.emp_id == d.ep_id)
                                        {
                                            khachHang.emp_id = d.ep_name;
                                        }
                                    }
                                    if (khachHang.user_create_id == "0" || khachHang.user_create_id == null)
                                    {
                                        khachHang.user_create_id = "Chưa cập nhật";
                                    }
                                    if (khachHang.user_handing_over_work == "0" || khachHang.user_handing_over_work == null)
                                    {
                                        khachHang.user_handing_over_work = "Chưa cập nhật";
                                    }

                                    if (khachHang.emp_id == "0" || khachHang.emp_id == null)
                                    {
                                        khachHang.emp_id = "Chưa cập nhật";
                                    }
                                    // lstKHTrang1 is not a local, so code elsewhere in the window
                                    // that reads it sees exactly these rows.
                                    lstKHTrang1.Add(khachHang);
                                }
                                dgv.ItemsSource = lstKHTrang1;
                                // In the 2,3,4 example, clsBien.Trang becomes "3".
                                clsBien.Trang = textPage2.Text;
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
                    // Loads page 1 with limit=30 and leaves the window numbers unchanged.
                    string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + strNVPT + "&creater=" + strNVTao;
                    // These buttons are hidden on every call that reaches this branch, even when
                    // they are already hidden.
                    btnDau.Visibility = Visibility.Hidden;
                    btnLui1.Visibility = Visibility.Hidden;
                    btnPage1.Background = Brushes.BlueViolet;
                    btnPage2.Background = Brushes.White;
                    btnPage3.Background = Brushes.White;
                    try
                    {
                        using (var client = new HttpClient())
                        {
                            
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                           
                            // An empty body makes DeserializeObject return null, so dgv, the total
                            // and clsBien.Trang keep their values while the pager already shows
                            // page 1 highlighted.
                            var result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (result != null)
                            {
                                txtTongSoDong.Text = result.total.ToString();
                                // Each row goes through all of its lookups before the next row
                                // starts, so the loop order inside matters only within one row.
                                foreach (clsKhachHang.KhachHang khachHang in result.data)
                                {
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        if (khachHang.group_id == d.gr_id)
                                        {
                                            khachHang.group_id = d.gr_name;
                                        }
                                    }
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (khachHang.status == d.stt_id)
                                        {
                                            khachHang.status = d.stt_name;
                                        }
                                        else if (khachHang.status == "0")
                                        {
                                            khachHang.status = "Chưa cập nhật";
                                        }
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        if (d.id.ToString() == khachHang.resoure)
                                        {
                                            khachHang.resoure = d.value;
                                        }
                                        else if (khachHang.resoure == "0")
                                        {
                                            khachHang.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    khachHang.DanhSachNguonKH = new List<string>() { };
                                    khachHang.DanhSachNhomKH = new List<string>() { };
                                    khachHang.DanhSachTinhTrang = new List<string>() { };
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (d.status == 1)
                                        {
                                            khachHang.DanhSachTinhTrang.Add(d.stt_name);
                                        }
                                    }
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        khachHang.DanhSachNhomKH.Add(d.gr_name);
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        khachHang.DanhSachNguonKH.Add(d.value);
                                    }
                                    // LstNV is first read here, inside the try, so a null LstNV
                                    // fails after txtTongSoDong has already been updated, and the
                                    // catch shows the message.
                                    foreach (clsNhanVien.Item d in LstNV)
                                    {
                                        if (khachHang.user_create_id == d.ep_id)
                                        {
                                            khachHang.user_create_id = d.ep_name;
                                        }
                                        if (khachHang.user_handing_over_work == d.ep_id)
                                        {
                                            khachHang.user_handing_over_work = d.ep_name;
                                        }
                                        if (khachHang.emp_id == d.ep_id)
                                        {
                                            khachHang.emp_id = d.ep_name;
                                        }
                                    }
                                    if (khachHang.user_create_id == "0" || khachHang.user_create_id == null)
                                    {
                                        khachHang.user_create_id = "Chưa cập nhật";
                                    }
                                    if (khachHang.user_handing_over_work == "0" || khachHang.user_handing_over_work == null)
                                    {
                                        khachHang.user_handing_over_work = "Chưa cập nhật";
                                    }

                                    if (khachHang.emp_id == "0" || khachHang.emp_id == null)
                                    {
                                        khachHang.emp_id = "Chưa cập nhật";
                                    }
                                    lstKHTrang1.Add(khachHang);
                                }
                                dgv.ItemsSource = lstKHTrang1;
                                clsBien.Trang = "1";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else if (cboPhanTrang.Text == "40 bản ghi trên trang")
            {
                // Same steps as the 10-per-page branch, requesting limit=40.
                if (textPage1.Text != "1")
                {
                    // With 40 per page, the window 10,11,12 becomes 9,10,11 and page=10 is
                    // requested. From 2,3,4 it becomes 1,2,3, yet that call still goes through
                    // this middle branch.
                    textPage1.Text = (int.Parse(textPage1.Text) - 1).ToString();
                    textPage2.Text = (int.Parse(textPage2.Text) - 1).ToString();
                    textPage3.Text = (int.Parse(textPage3.Text) - 1).ToString();
                    btnPage1.Background = Brushes.White;
                    btnPage2.Background = Brushes.BlueViolet;
                    btnPage3.Background = Brushes.White;
                    btnDau.Visibility = Visibility.Visible;
                    btnLui1.Visibility = Visibility.Visible;
                    try
                    {
                        using (var client = new HttpClient())
                        {
                            // Requests the middle page number with limit=40.
                            var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + strNVPT + "&creater=" + strNVTao;
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                           
                            // A reply that is not JSON but comes with a success code, such as an
                            // HTML page, makes DeserializeObject throw, and the catch shows its
                            // message.
                            var result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (result != null)
                            {
                                txtTongSoDong.Text = result.total.ToString();
                                foreach (clsKhachHang.KhachHang khachHang in result.data)
                                {
                                    // The whole child-group list is walked for every row, so a
                                    // page of 40 rows makes 40 full passes.
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        if (khachHang.group_id == d.gr_id)
                                        {
                                            khachHang.group_id = d.gr_name;
                                        }
                                    }
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (khachHang.status == d.stt_id)
                                        {
                                            khachHang.status = d.stt_name;
                                        }
                                        else if (khachHang.status == "0")
                                        {
                                            khachHang.status = "Chưa cập nhật";
                                        }
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        if (d.id.ToString() == khachHang.resoure)
                                        {
                                            khachHang.resoure = d.value;
                                        }
                                        else if (khachHang.resoure == "0")
                                        {
                                            khachHang.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    khachHang.DanhSachNguonKH = new List<string>() { };
                                    khachHang.DanhSachNhomKH = new List<string>() { };
                                    khachHang.DanhSachTinhTrang = new List<string>() { };
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (d.status == 1)
                                        {
                                            khachHang.DanhSachTinhTrang.Add(d.stt_name);
                                        }
                                    }
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        khachHang.DanhSachNhomKH.Add(d.gr_name);
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        khachHang.DanhSachNguonKH.Add(d.value);
                                    }
                                    // Employee names replace ids only when ep_id matches exactly,
                                    // using the same case-sensitive string test as the filters.
                                    foreach (clsNhanVien.Item d in LstNV)
                                    {
                                        if (khachHang.user_create_id == d.ep_id)
                                        {
                                            khachHang.user_create_id = d.ep_name;
                                        }
                                        if (khachHang.user_handing_over_work == d.ep_id)
                                        {
                                            khachHang.user_handing_over_work = d.ep_name;
                                        }
                                        if (khachHang.emp_id == d.ep_id)
                                        {
                                            khachHang.emp_id = d.ep_name;
                                        }
                                    }
                                    if (khachHang.user_create_id == "0" || khachHang.user_create_id == null)
                                    {
                                        khachHang.user_create_id = "Chưa cập nhật";
                                    }
                                    if (khachHang.user_handing_over_work == "0" || khachHang.user_handing_over_work == null)
                                    {
                                        khachHang.user_handing_over_work = "Chưa cập nhật";
                                    }

                                    if (khachHang.emp_id == "0" || khachHang.emp_id == null)
                                    {
                                        khachHang.emp_id = "Chưa cập nhật";
                                    }
                                    lstKHTrang1.Add(khachHang);
                                }
                                // Assigning ItemsSource replaces the grid's rows at once. A List
                                // raises no change events, so editing lstKHTrang1 later, without
                                // assigning it again, would not update the grid.
                                dgv.ItemsSource = lstKHTrang1;
                                // In the 9,10,11 example, clsBien.Trang becomes "10".
                                clsBien.Trang = textPage2.Text;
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
                    // Loads page 1 with limit=40 and leaves the window numbers unchanged.
                    string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + strNVPT + "&creater=" + strNVTao;
                    btnDau.Visibility = Visibility.Hidden;
                    btnLui1.Visibility = Visibility.Hidden;
                    btnPage1.Background = Brushes.BlueViolet;
                    btnPage2.Background = Brushes.White;
                    btnPage3.Background = Brushes.White;
                    try
                    {
                        using (var client = new HttpClient())
                        {
                            
                            client.DefaultRequestHeaders.Add("Authorization",dt.token);
                            var response = client.GetAsync(url);
                           
                            var result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (result != null)
                            {
                                txtTongSoDong.Text = result.total.ToString();
                                // The rows added below are the objects Newtonsoft created for this
                                // reply, not copies.
                                foreach (clsKhachHang.KhachHang khachHang in result.data)
                                {
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        if (khachHang.group_id == d.gr_id)
                                        {
                                            khachHang.group_id = d.gr_name;
                                        }
                                    }
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (khachHang.status == d.stt_id)
                                        {
                                            khachHang.status = d.stt_name;
                                        }
                                        else if (khachHang.status == "0")
                                        {
                                            khachHang.status = "Chưa cập nhật";
                                        }
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        if (d.id.ToString() == khachHang.resoure)
                                        {
                                            khachHang.resoure = d.value;
                                        }
                                        else if (khachHang.resoure == "0")
                                        {
                                            khachHang.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    khachHang.DanhSachNguonKH = new List<string>() { };
                                    khachHang.DanhSachNhomKH = new List<string>() { };
                                    khachHang.DanhSachTinhTrang = new List<string>() { };
                                    // DanhSachTinhTrang ends empty when no lstTT entry has status
                                    // 1. DanhSachNhomKH and DanhSachNguonKH end empty only when
                                    // their source lists are empty.
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (d.status == 1)
                                        {
                                            khachHang.DanhSachTinhTrang.Add(d.stt_name);
                                        }
                                    }
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        khachHang.DanhSachNhomKH.Add(d.gr_name);
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        khachHang.DanhSachNguonKH.Add(d.value);
                                    }
                                    foreach (clsNhanVien.Item d in LstNV)
                                    {
                                        if (khachHang.user_create_id == d.ep_id)
                                        {
                                            khachHang.user_create_id = d.ep_name;
                                        }
                                        if (khachHang.user_handing_over_work == d.ep_id)
                                        {
                                            khachHang.user_handing_over_work = d.ep_name;
                                        }
                                        if (khachHang.emp_id == d.ep_id)
                                        {
                                            khachHang.emp_id = d.ep_name;
                                        }
                                    }
                                    if (khachHang.user_create_id == "0" || khachHang.user_create_id == null)
                                    {
                                        khachHang.user_create_id = "Chưa cập nhật";
                                    }
                                    if (khachHang.user_handing_over_work == "0" || khachHang.user_handing_over_work == null)
                                    {
                                        khachHang.user_handing_over_work = "Chưa cập nhật";
                                    }

                                    if (khachHang.emp_id == "0" || khachHang.emp_id == null)
                                    {
                                        khachHang.emp_id = "Chưa cập nhật";
                                    }
                                    lstKHTrang1.Add(khachHang);
                                }
                                dgv.ItemsSource = lstKHTrang1;
                                // This stores "1" even when the last successful load had recorded
                                // a different page.
                                clsBien.Trang = "1";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else if (cboPhanTrang.Text == "50 bản ghi trên trang")
            {
                // Same steps as the 10-per-page branch, requesting limit=50.
                if (textPage1.Text != "1")
                {
                    // From 6,7,8 with 50 per page, the boxes become 5,6,7, and page=6 is requested
                    // with limit=50.
                    textPage1.Text = (int.Parse(textPage1.Text) - 1).ToString();
                    textPage2.Text = (int.Parse(textPage2.Text) - 1).ToString();
                    textPage3.Text = (int.Parse(textPage3.Text) - 1).ToString();
                    btnPage1.Background = Brushes.White;
                    btnPage2.Background = Brushes.BlueViolet;
                    btnPage3.Background = Brushes.White;
                    btnDau.Visibility = Visibility.Visible;
                    btnLui1.Visibility = Visibility.Visible;
                    try
                    {
                        using (var client = new HttpClient())
                        {
                            // Requests the middle page number with limit=50.
                            var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + strNVPT + "&creater=" + strNVTao;
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            
                            // The whole reply of up to 50 rows, or more if the service sends more,
                            // is parsed into memory before any row is shown.
                            var result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (result != null)
                            {
                                txtTongSoDong.Text = result.total.ToString();
                                foreach (clsKhachHang.KhachHang khachHang in result.data)
                                {
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        if (khachHang.group_id == d.gr_id)
                                        {
                                            khachHang.group_id = d.gr_name;
                                        }
                                    }
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (khachHang.status == d.stt_id)
                                        {
                                            khachHang.status = d.stt_name;
                                        }
                                        else if (khachHang.status == "0")
                                        {
                                            khachHang.status = "Chưa cập nhật";
                                        }
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        // An id text of "10" does not match a resoure of "010" or
                                        // " 10", because the test compares strings, not numbers.
                                        if (d.id.ToString() == khachHang.resoure)
                                        {
                                            khachHang.resoure = d.value;
                                        }
                                        else if (khachHang.resoure == "0")
                                        {
                                            khachHang.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    khachHang.DanhSachNguonKH = new List<string>() { };
                                    khachHang.DanhSachNhomKH = new List<string>() { };
                                    khachHang.DanhSachTinhTrang = new List<string>() { };
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (d.status == 1)
                                        {
                                            khachHang.DanhSachTinhTrang.Add(d.stt_name);
                                        }
                                    }
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        khachHang.DanhSachNhomKH.Add(d.gr_name);
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        khachHang.DanhSachNguonKH.Add(d.value);
                                    }
                                    // For example, with user_handing_over_work "0" and no employee
                                    // whose ep_id is "0", no entry matches, and the check after
                                    // the loop sets "Chưa cập nhật".
                                    foreach (clsNhanVien.Item d in LstNV)
                                    {
                                        if (khachHang.user_create_id == d.ep_id)
                                        {
                                            khachHang.user_create_id = d.ep_name;
                                        }
                                        if (khachHang.user_handing_over_work == d.ep_id)
                                        {
                                            khachHang.user_handing_over_work = d.ep_name;
                                        }
                                        if (khachHang.emp_id == d.ep_id)
                                        {
                                            khachHang.emp_id = d.ep_name;
                                        }
                                    }
                                    if (khachHang.user_create_id == "0" || khachHang.user_create_id == null)
                                    {
                                        khachHang.user_create_id = "Chưa cập nhật";
                                    }
                                    if (khachHang.user_handing_over_work == "0" || khachHang.user_handing_over_work == null)
                                    {
                                        khachHang.user_handing_over_work = "Chưa cập nhật";
                                    }

                                    if (khachHang.emp_id == "0" || khachHang.emp_id == null)
                                    {
                                        khachHang.emp_id = "Chưa cập nhật";
                                    }
                                    lstKHTrang1.Add(khachHang);
                                }
                                dgv.ItemsSource = lstKHTrang1;
                                // In the 5,6,7 example, clsBien.Trang becomes "6".
                                clsBien.Trang = textPage2.Text;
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
                    // Loads page 1 with limit=50 and leaves the window numbers unchanged.
                    string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinhTrang + "&source=" + idNguon + "&groupParent=" + idNhomCha + "&groupChild=" + idNhomCon + "&empCharge=" + strNVPT + "&creater=" + strNVTao;
                    btnDau.Visibility = Visibility.Hidden;
                    btnLui1.Visibility = Visibility.Hidden;
                    btnPage1.Background = Brushes.BlueViolet;
                    btnPage2.Background = Brushes.White;
                    btnPage3.Background = Brushes.White;
                    try
                    {
                        using (var client = new HttpClient())
                        {
                            client.DefaultRequestHeaders.Add("Authorization", dt.token);
                            var response = client.GetAsync(url);
                            // No await is used anywhere, so the window cannot repaint or respond
                            // to input while this line waits.
                            var result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                            if (result != null)
                            {
                                txtTongSoDong.Text = result.total.ToString();
                                foreach (clsKhachHang.KhachHang khachHang in result.data)
                                {
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        if (khachHang.group_id == d.gr_id)
                                        {
                                            khachHang.group_id = d.gr_name;
                                        }
                                    }
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (khachHang.status == d.stt_id)
                                        {
                                            khachHang.status = d.stt_name;
                                        }
                                        else if (khachHang.status == "0")
                                        {
                                            khachHang.status = "Chưa cập nhật";
                                        }
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        if (d.id.ToString() == khachHang.resoure)
                                        {
                                            khachHang.resoure = d.value;
                                        }
                                        else if (khachHang.resoure == "0")
                                        {
                                            khachHang.resoure = "Chưa cập nhật";
                                        }
                                    }
                                    khachHang.DanhSachNguonKH = new List<string>() { };
                                    khachHang.DanhSachNhomKH = new List<string>() { };
                                    khachHang.DanhSachTinhTrang = new List<string>() { };
                                    foreach (clsTinhTrangKhachHang.Datum d in lstTT)
                                    {
                                        if (d.status == 1)
                                        {
                                            khachHang.DanhSachTinhTrang.Add(d.stt_name);
                                        }
                                    }
                                    foreach (clsNhomKHConMacDinh.Datum d in lstNhomKHConMacDinh)
                                    {
                                        khachHang.DanhSachNhomKH.Add(d.gr_name);
                                    }
                                    foreach (clsNguonKhachHang.Datum d in lstNguonKH)
                                    {
                                        khachHang.DanhSachNguonKH.Add(d.value);
                                    }
                                    foreach (clsNhanVien.Item d in LstNV)
                                    {
                                        if (khachHang.user_create_id == d.ep_id)
                                        {
                                            khachHang.user_create_id = d.ep_name;
                                        }
                                        if (khachHang.user_handing_over_work == d.ep_id)
                                        {
                                            khachHang.user_handing_over_work = d.ep_name;
                                        }
                                        if (khachHang.emp_id == d.ep_id)
                                        {
                                            khachHang.emp_id = d.ep_name;
                                        }
                                    }
                                    if (khachHang.user_create_id == "0" || khachHang.user_create_id == null)
                                    {
                                        khachHang.user_create_id = "Chưa cập nhật";
                                    }
                                    if (khachHang.user_handing_over_work == "0" || khachHang.user_handing_over_work == null)
                                    {
                                        khachHang.user_handing_over_work = "Chưa cập nhật";
                                    }

                                    if (khachHang.emp_id == "0" || khachHang.emp_id == null)
                                    {
                                        khachHang.emp_id = "Chưa cập nhật";
                                    }
                                    lstKHTrang1.Add(khachHang);
                                }
                                // The grid is bound to the list built in this call alone; rows
                                // from earlier pages are not kept.
                                dgv.ItemsSource = lstKHTrang1;
                                clsBien.Trang = "1";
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
