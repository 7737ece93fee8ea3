/*
 * Shows a company's customer list in a paged grid with filters, and changes a customer's source in
 * place. The constructor takes lookup lists the main window has already loaded (sources, groups,
 * statuses, employees and other catalogs), fills the filter combo boxes from them and starts a
 * one-second timer; the first tick loads the grid through LocKhachHang or LoadDataKhachHang.
 * btnDau turns the filter texts and the shared status selection in clsBien.listTinhTrang into ids,
 * requests page 1 of listCustomer at the chosen page size, and replaces the id codes in each
 * returned row with display names from the same lookup lists. The selected row's cus_id is kept in
 * MaKH, which the source combo box uses to post a source change for that customer. Both requests
 * built here send the token from dt as the Authorization header.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Properties;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.MessageBox;
using Screen = System.Windows.Forms.Screen;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    public partial class frmCustomer : Window
    {
        /// <summary>
        /// The hosting main window; its scrollMain horizontal scroll bar is turned off while the
        /// list loads or the filter panel is open, and turned back on after the first tick.
        /// </summary>
        frmTrangChuSauDangNhapCongTy Main;
        /// <summary>
        /// Login data for the company session; its token is the Authorization value on the requests
        /// built in this class.
        /// </summary>
        public DataLogin_Company dt;
        /// <summary>
        /// cus_id of the last row selected in dgv. It is "" until a row is first selected and keeps
        /// its previous value when the selection is cleared.
        /// </summary>
        public string MaKH = "";
        private int TongSoTrang = 0;
        /// <summary>
        /// Set to the customer list given to the constructor and passed on to the edit form.
        /// </summary>
        List<clsKhachHang.KhachHang> lst = new List<clsKhachHang.KhachHang>();
        /// <summary>
        /// Starts as the same list object as lst, since both get the constructor's list; btnDau and
        /// btnPage1 replace it with a new empty list, which ends that sharing.
        /// </summary>
        List<clsKhachHang.KhachHang> lstKH2 = new List<clsKhachHang.KhachHang>();
        List<clsKhachHang.KhachHang> lstKHTrang1 = new List<clsKhachHang.KhachHang>();
        /// <summary>
        /// The rows shown in dgv after btnDau; the same list object is cleared and refilled on each
        /// call and then set again as the grid's ItemsSource.
        /// </summary>
        List<clsKhachHang.KhachHang> kh = new List<clsKhachHang.KhachHang>();
        /// <summary>
        /// The lookup lists below are kept by reference from the constructor arguments. They turn
        /// ids in each returned customer into display names, and turn the names chosen in the
        /// filter combo boxes back into ids.
        /// </summary>
        List<clsNguonKhachHang.Datum> lstNguonKH = new List<clsNguonKhachHang.Datum>();
        List<clsNhomKhachHangMacDinh.Datum> lstNhomKH = new List<clsNhomKhachHangMacDinh.Datum>();
        List<clsNhomKHConMacDinh.Datum> lstNhomKHConMacDinh = new List<clsNhomKHConMacDinh.Datum>();
        List<clsTinhTrangKhachHang.Datum> lstTT = new List<clsTinhTrangKhachHang.Datum>();
        List<clsNhanVien.Item> LstNV = new List<clsNhanVien.Item>();
        List<clsNganHang.Datum> LstNganHang = new List<clsNganHang.Datum>();
        List<clsDoanhThu.Datum> LstDoanhThu = new List<clsDoanhThu.Datum>();
        List<clsQuyMoNhanSu.Datum> LstQuyMoNhanSu = new List<clsQuyMoNhanSu.Datum>();
        List<clsXepHangKhachHang.Datum> LstXepHangKhachHang = new List<clsXepHangKhachHang.Datum>();
        List<clsLoaiHinhKhachHang.Datum> ListLoaiHinhKH = new List<clsLoaiHinhKhachHang.Datum>();
        List<clsPhanLoaiKhachHang.Datum> ListPhanLoaiKH = new List<clsPhanLoaiKhachHang.Datum>();
        List<clsLinhVucKH.Datum> ListLinhVuc = new List<clsLinhVucKH.Datum>();
        List<clsNganhNgheKH.Datum> ListNganhNghe = new List<clsNganhNgheKH.Datum>();
        List<clsTinhThanh.Datum> ListTinhThanh = new List<clsTinhThanh.Datum>();
        List<Class.clsPhongBanThuocCongTy.Item> LstPhongBan = new List<Class.clsPhongBanThuocCongTy.Item>();
        /// <summary>
        /// The load starts on this timer's first tick rather than inside the constructor.
        /// </summary>
        System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Builds the page from lists the main window has already loaded. It fills the filter
        /// controls, sets paging to page 1 at 10 rows, and starts the timer whose first tick
        /// loads the list.
        /// </summary>
        public frmCustomer(frmTrangChuSauDangNhapCongTy main, DataLogin_Company data, List<clsKhachHang.KhachHang> lstKhachHang,
            string TongSoDong, List<clsNguonKhachHang.Datum> lstNguonKhachHang, List<clsNhomKhachHangMacDinh.Datum> lstNhomKhachHang,
            List<clsNhomKHConMacDinh.Datum> lstNhomKHCon, List<clsTinhTrangKhachHang.Datum> lstTinhTrang, List<clsNhanVien.Item> lstNhanVien,
            List<clsPhanLoaiKhachHang.Datum> listPLKH, List<clsLinhVucKH.Datum> listLVKH, List<clsLoaiHinhKhachHang.Datum> listLHKH,
            List<clsNganhNgheKH.Datum> listNNKH, List<clsTinhThanh.Datum> listTTH, List<clsNganHang.Datum> listNH, List<clsDoanhThu.Datum> listDT,
            List<clsQuyMoNhanSu.Datum> listQMNS, List<clsXepHangKhachHang.Datum> listXHKH, List<Class.clsPhongBanThuocCongTy.Item> lstPB)
        {
            InitializeComponent();
            Main = main;
            // Horizontal scrolling of the host is turned off while the loading indicator shows;
            // dispatcherTimer_Tick turns it back on after the first load, whether that load
            // succeeded or failed.
            Main.scrollMain.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            LoadKH.Visibility = Visibility.Visible;
            // Bindings in the XAML resolve against this window itself.
            this.DataContext = this;
            dt = data;
            lst = lstKhachHang;
            // Both fields now point to one list object, so a change made through either is seen
            // through the other until lstKH2 is reassigned.
            lstKH2 = lstKhachHang;
            LstPhongBan = lstPB;
            lstNguonKH = lstNguonKhachHang;
            // "Tất cả" is the first source entry; it equals no source value, so the lookup in
            // btnDau leaves the source id empty when it is chosen.
            cboNguonKhachHang.Items.Add("Tất cả");
            foreach (clsNguonKhachHang.Datum item in lstNguonKhachHang)
            {
                cboNguonKhachHang.Items.Add(item.value);
            }
            lstNhomKH = lstNhomKhachHang;
            lstNhomKHConMacDinh = lstNhomKHCon;
            foreach (clsNhomKhachHangMacDinh.Datum item in lstNhomKhachHang)
            {
                // Parent groups are listed by gr_name; btnDau maps the chosen name back to gr_id,
                // so two groups with the same name resolve to the later one in lstNhomKH.
                cboNhomKhachHangCha.Items.Add(item.gr_name);
            }
            lstTT = lstTinhTrang;
            LstNV = lstNhanVien;
            foreach (var item in lstNhanVien)
            {
                // Each employee is shown as "(ep_id) ep_name - dep_name"; btnDau takes the id back
                // out of the text between the first "(" and the first ")", so this format and that
                // parsing must change together.
                cboNhanVienPhuTrach.Items.Add("(" + item.ep_id + ") " + item.ep_name + " - " + item.dep_name);
                cboNhanVienTaoKhachHang.Items.Add("(" + item.ep_id + ") " + item.ep_name + " - " + item.dep_name);
            }
            LstNganHang = listNH;
            LstDoanhThu = listDT;
            LstQuyMoNhanSu = listQMNS;
            LstXepHangKhachHang = listXHKH;
            ListLoaiHinhKH = listLHKH;
            ListPhanLoaiKH = listPLKH;
            ListLinhVuc = listLVKH;
            ListNganhNghe = listNNKH;
            ListTinhThanh = listTTH;
            // The text is set before "Tất cả" is added, so in the group and employee combo boxes
            // "Tất cả" ends up after the real entries, while in the source combo box it was added
            // first.
            cboNhomKhachHangCha.Text = "Tất cả";
            cboNhomKhachHangCon.Text = "Tất cả";
            cboNhomKhachHangCha.Items.Add("Tất cả");
            cboNhomKhachHangCon.Items.Add("Tất cả");
            cboNhanVienPhuTrach.Text = "Tất cả";
            cboNhanVienPhuTrach.Items.Add("Tất cả");
            cboNhanVienTaoKhachHang.Text = "Tất cả";
            cboNhanVienTaoKhachHang.Items.Add("Tất cả");
            cboNguonKhachHang.Text = "Tất cả";
            // Clears the shared status selection that btnDau turns into the status filter, so the
            // page opens with no status filter; an empty selection sends status as an empty value.
            clsBien.listTinhTrang.Clear();
            // Page 1 is highlighted and the first-page and back buttons are hidden, the same
            // page-1 state btnDau restores.
            btnPage1.Background = Brushes.BlueViolet;
            btnPage2.Background = Brushes.White;
            btnPage3.Background = Brushes.White;
            btnLui1.Visibility = Visibility.Hidden;
            btnDau.Visibility = Visibility.Hidden;
            btnLen1.Visibility = Visibility.Visible;
            btnCuoi.Visibility = Visibility.Visible;
            // btnDau matches these five texts exactly to pick the limit (10 to 50); any other text
            // in cboPhanTrang leads to no request.
            cboPhanTrang.Text = "10 bản ghi trên trang";
            cboPhanTrang.Items.Add("10 bản ghi trên trang");
            cboPhanTrang.Items.Add("20 bản ghi trên trang");
            cboPhanTrang.Items.Add("30 bản ghi trên trang");
            cboPhanTrang.Items.Add("40 bản ghi trên trang");
            cboPhanTrang.Items.Add("50 bản ghi trên trang");
            // Shows the total passed in by the caller until a load replaces it with the server's
            // total.
            txtTongSoDong.Text = TongSoDong;
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            // With a one-second interval, the first load starts about a second after construction.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();
        }

        /// <summary>
        /// Applies the pinned parent group, then loads the list: with the saved filter when the
        /// list was reopened with F5 (clsBien.DanhSachKH), unfiltered otherwise. Both loaders stop
        /// the timer.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // clsBien.GhimNhomKHCha holds the pinned parent group name shared across page
            // instances; empty means nothing is pinned, and the filter shows "Tất cả".
            if (clsBien.GhimNhomKHCha == "")
            {
                cboNhomKhachHangCha.Text = "Tất cả";
            }
            else
            {
                cboNhomKhachHangCha.Text = clsBien.GhimNhomKHCha;
                // Ticks the pin box so it reflects the pinned group restored from clsBien.
                chkGhimNhom.IsChecked = true;
            }
            try
            {
            if (clsBien.DanhSachKH)
            {
                LocKhachHang();
            }
            else
            {
                LoadDataKhachHang(dt);
            }
            }
            catch (Exception ex)
            {
                // The timer is stopped first, so a failed load is not retried and shown every
                // second.
                dispatcherTimer.Stop();
                // Hides the loading indicator on the error path.
                LoadKH.Visibility = Visibility.Hidden;
                MessageBox.Show(ex.Message);
            }
            // Runs on both the success and the error path, undoing the scroll lock set in the
            // constructor.
            Main.scrollMain.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
        }

        /// <summary>
        /// Opens the filter panel and turns off the host's horizontal scrolling while it is shown.
        /// </summary>
        private void btnBoLoc_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Main.scrollMain.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            pnlBoLoc.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Keeps the selected customer's cus_id in MaKH for the source update; a cleared selection
        /// gives null here and leaves MaKH as it was.
        /// </summary>
        private void dgv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            clsKhachHang.KhachHang selectedKH = (clsKhachHang.KhachHang)dgv.SelectedItem;
            if (selectedKH != null)
            {
                MaKH = selectedKH.cus_id;
            }
        }

        /// <summary>
        /// Posts the chosen source for the customer in MaKH to updateResouceCustomerList whenever
        /// the source combo box changes. The id sent is MaKH as it stands, which is "" if no row
        /// has been selected yet.
        /// </summary>
        private void cboNguonKhachHang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // value is null when the selection is cleared; null or "Tất cả" equals no source
            // value, so the request then goes out without a resoure entry.
            string value = comboBox.SelectedItem as string;

            // Any exception thrown while building or starting the request is shown to the user.
            using (WebClient w = new WebClient())
            {
                try
                {
                    w.Headers.Add("Authorization", dt.token);
                    // The parameters are gathered in the WebClient's QueryString collection, which
                    // is passed below as the form values of the POST.
                    w.QueryString.Add("id", MaKH);
                    // The loop does not stop at a match, so if several sources share the chosen
                    // value, each adds its id under the same resoure key.
                    foreach (clsNguonKhachHang.Datum k in lstNguonKH)
                    {
                        if (value == k.value)
                        {
                            w.QueryString.Add("resoure", k.id.ToString());
                        }
                    }

                    // The server's reply is not read; an upload error is shown to the user.
                    w.UploadValuesCompleted += (sender1, e1) =>
                    {
                        if (e1.Error != null)
                        {
                            MessageBox.Show(e1.Error.Message);
                        }
                    };
                    // The upload starts asynchronously and the method returns at once; the
                    // completion handler above runs later.
                    w.UploadValuesAsync(new Uri(AppCRM.Properties.Resources.URL + "updateResouceCustomerList"), "POST", w.QueryString);

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }


        }
        /// <summary>
        /// Opens the selected customer in the edit form, shown inside pnlHienThi instead of as a
        /// separate window. If no row is selected, khachHang is null and is passed on as null.
        /// </summary>
        private void btnChinhSua_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            clsKhachHang.KhachHang khachHang = (clsKhachHang.KhachHang)dgv.SelectedItem;
            // The form receives this page's lookup lists, lst and the total currently shown in
            // txtTongSoDong.
            frmThemMoiKhachHang frm = new frmThemMoiKhachHang(this.Main, "Chỉnh sửa khách hàng", khachHang, LstNV, lstTT, lstNhomKHConMacDinh, lstNhomKH, dt, lstNguonKH, lst, txtTongSoDong.Text, LstNganHang, LstDoanhThu, LstQuyMoNhanSu, LstXepHangKhachHang, ListLoaiHinhKH, ListPhanLoaiKH, ListLinhVuc, ListNganhNghe, ListTinhThanh, LstPhongBan);
            // Any previously hosted content is removed first, so pnlHienThi holds one view at a
            // time.
            pnlHienThi.Children.Clear();
            var content = frm.Content;
            // A WPF element can have only one logical parent, so the content is detached from the
            // form before it is added to pnlHienThi; adding it while still the form's content
            // would throw.
            frm.Content = null;
            this.pnlHienThi.Children.Add(content as UIElement);
        }

        /// <summary>
        /// Reloads page 1 with the current filters and page size. It turns each filter's displayed
        /// text into the id the server expects, resets the page buttons to 1, 2, 3 with page 1
        /// highlighted, then sends one listCustomer request whose limit comes from cboPhanTrang and
        /// fills dgv from the reply.
        /// </summary>
        private void btnDau_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // kh is cleared before the request, so if the request fails it is left empty rather
            // than holding the old page.
            kh.Clear();
            // Records page 1 in the shared clsBien.Trang, as a string.
            clsBien.Trang = "1";

            // nguon stays "" when the combo box shows "Tất cả" or any text that matches no source,
            // which sends source as an empty value.
            string nguon = "";
            foreach (clsNguonKhachHang.Datum k in lstNguonKH)
            {
                if (cboNguonKhachHang.Text == k.value)
                {
                    nguon = k.id.ToString();
                }
            }
            // Group names are matched to ids in the same way; if two groups share a name, the
            // later one wins, since the loops do not stop at the first match.
            string groupParent = "";
            string groupChild = "";
            foreach (clsNhomKhachHangMacDinh.Datum datum in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == datum.gr_name)
                {
                    groupParent = datum.gr_id.ToString();
                }
            }
            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
            {
                if (cboNhomKhachHangCon.Text == datum.gr_name)
                {
                    groupChild = datum.gr_id.ToString();
                }
            }


            // Pulls the id out of text shaped "(id) name - department". For "(12) Name - Dept",
            // splitting on ")" gives "(12" first, and splitting that on "(" gives "" and "12", so
            // the last piece is "12". For "Tất cả" neither split changes the text, so it becomes
            // "" below.
            string[] strNVPT = cboNhanVienPhuTrach.Text.Split(Convert.ToChar(")"));
            string NVPT_ = strNVPT[0];
            string[] strNVPT2 = NVPT_.Split(Convert.ToChar("("));
            string NVPT = strNVPT2[strNVPT2.Length - 1];
            if (NVPT == "Tất cả")
            {
                NVPT = "";
            }

            // The creator filter is parsed the same way from cboNhanVienTaoKhachHang.
            string[] strNVTKH = cboNhanVienTaoKhachHang.Text.Split(Convert.ToChar(")"));
            string NVTKH_ = strNVTKH[0];
            string[] strNVTKH2 = NVTKH_.Split(Convert.ToChar("("));
            string NVTKH = strNVTKH2[strNVTKH2.Length - 1];
            if (NVTKH == "Tất cả")
            {
                NVTKH = "";
            }

            // Turns the status names in clsBien.listTinhTrang into stt_id values. The outer loop
            // runs over lstTT, so the ids come out in lstTT order, and a name listed twice in the
            // selection adds its id twice.
            List<string> strTT = new List<string>();
            foreach (clsTinhTrangKhachHang.Datum k in lstTT)
            {
                foreach (string text in clsBien.listTinhTrang)
                {
                    if (text == k.stt_name)
                    {
                        strTT.Add(k.stt_id);
                    }
                }
            }
            // Joins the ids with commas and drops the trailing one: ids 2 and 5 give "2,5," and
            // then "2,5". With no selection TTCuoi stays "".
            string TTCuoi = "";
            if (strTT.Count > 0)
            {
                foreach (string s in strTT)
                {
                    TTCuoi = TTCuoi + s + ",";
                }
                TTCuoi = TTCuoi.Remove(TTCuoi.Length - 1);
            }

            // Page 1 has nothing before it, so the first-page and back buttons are hidden.
            btnDau.Visibility = Visibility.Hidden;
            btnLui1.Visibility = Visibility.Hidden;
            btnCuoi.Visibility = Visibility.Visible;
            btnLen1.Visibility = Visibility.Visible;

            textPage1.Text = "1";
            textPage2.Text = "2";
            textPage3.Text = "3";

            btnPage1.Background = Brushes.BlueViolet;
            btnPage2.Background = Brushes.White;
            btnPage3.Background = Brushes.White;

            // A new list here ends the sharing between lstKH2 and lst set up in the constructor.
            lstKH2 = new List<clsKhachHang.KhachHang>();
            // Exceptions from any branch, HTTP errors included, are shown in a message box; the
            // page buttons above have already been reset by then.
            try
            {
            // The five branches differ only in the limit value in the URL; a page-size text that
            // matches none of them sends no request.
            if (cboPhanTrang.Text == "10 bản ghi trên trang")
            {
                using (HttpClient client = new HttpClient())//lay danh sach khách hàng
                {
                    // The search text is URL-escaped, so '&', '#' or '?' in it reach the server as
                    // part of the search. The other values are inserted as typed, and dates go in
                    // as the date pickers display them.
                    string url = AppCRM.Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=10&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + TTCuoi + "&source=" + nguon + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + NVPT + "&creater=" + NVTKH;
                    // The token goes in as the whole Authorization value, with no scheme in front
                    // of it.
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    // The .Result calls below block the UI thread until the response and its body
                    // arrive; EnsureSuccessStatusCode throws for a non-success status, and the
                    // catch at the end shows it.
                    var response = client.GetAsync(url);
                    // DeserializeObject returns null only for an empty body. A body that is not
                    // JSON throws from here into the catch at the end, which shows it.
                    clsKhachHang.Root result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                    if (result != null)
                    {
                        // The server's total replaces the count shown, whatever page size was
                        // asked for.
                        txtTongSoDong.Text = result.total.ToString();
                        foreach (clsKhachHang.KhachHang k in result.data)
                        {
                            // group_id is matched only against the child groups; a group_id that
                            // matches no child group is left as the raw id.
                            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
                            {
                                if (k.group_id == datum.gr_id)
                                {
                                    k.group_id = datum.gr_name;
                                }
                            }
                            // The step from "0" to "Chưa cập nhật" sits inside the loop, so it
                            // happens only when lstTT has at least one entry; with an empty lstTT
                            // a status of "0" stays "0". After a match, later iterations compare
                            // the replaced name with the remaining ids.
                            foreach (clsTinhTrangKhachHang.Datum datum in lstTT)
                            {
                                if (k.status == datum.stt_id)
                                {
                                    k.status = datum.stt_name;
                                }
                                else if (k.status == "0")
                                {
                                    k.status = "Chưa cập nhật";
                                }
                            }
                            // resoure is compared as text with each source id turned into a
                            // string, and handled like status: replaced by the source's value on a
                            // match, or by "Chưa cập nhật" for "0" when lstNguonKH is not empty.
                            foreach (clsNguonKhachHang.Datum datum in lstNguonKH)
                            {
                                if (datum.id.ToString() == k.resoure)
                                {
                                    k.resoure = datum.value;
                                }
                                else if (k.resoure == "0")
                                {
                                    k.resoure = "Chưa cập nhật";
                                }
                            }
                            // Each row gets its own new lists of choices built from the lookup
                            // lists: every source value, every child group name, and only the
                            // status names whose status field is 1.
                            k.DanhSachNguonKH = new List<string>();
                            k.DanhSachNhomKH = new List<string>();
                            k.DanhSachTinhTrang = new List<string>();
                            foreach (clsTinhTrangKhachHang.Datum datum in lstTT)
                            {
                                if (datum.status == 1)
                                {
                                    k.DanhSachTinhTrang.Add(datum.stt_name);
                                }
                            }
                            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
                            {
                                k.DanhSachNhomKH.Add(datum.gr_name);
                            }
                            foreach (clsNguonKhachHang.Datum datum in lstNguonKH)
                            {
                                k.DanhSachNguonKH.Add(datum.value);
                            }
                            // The three employee fields are replaced in place by ep_name when they
                            // equal an ep_id; each is checked on its own, so one employee can fill
                            // more than one field.
                            foreach (AppCRM.Views.KhachHang.NhomKhachHang.clsNhanVien.Item datum in LstNV)
                            {
                                if (k.user_create_id == datum.ep_id)
                                {
                                    k.user_create_id = datum.ep_name;
                                }
                                if (k.user_handing_over_work == datum.ep_id)
                                {
                                    k.user_handing_over_work = datum.ep_name;
                                }
                                if (k.emp_id == datum.ep_id)
                                {
                                    k.emp_id = datum.ep_name;
                                }
                            }
                            // Unlike status and source, these checks sit outside the loop, so "0"
                            // and null become "Chưa cập nhật" even when LstNV is empty. An id that
                            // matches no employee and is not "0" stays as the raw id.
                            if (k.user_create_id == "0" || k.user_create_id == null)
                            {
                                k.user_create_id = "Chưa cập nhật";
                            }
                            if (k.user_handing_over_work == "0" || k.user_handing_over_work == null)
                            {
                                k.user_handing_over_work = "Chưa cập nhật";
                            }
                            if (k.emp_id == "0" || k.emp_id == null)
                            {
                                k.emp_id = "Chưa cập nhật";
                            }
                            // The rows are the objects from result.data, changed in place, so
                            // their id fields now hold display names.
                            kh.Add(k);
                        }
                        // The grid is given the same kh list instance it may already show from an
                        // earlier call.
                        dgv.ItemsSource = kh;

                    }
                }
            }
            else if (cboPhanTrang.Text == "20 bản ghi trên trang")
            {
                // Same request and row mapping as the 10-row branch, with limit=20: page 1 covers
                // rows 1 to 20 of result.total.
                using (HttpClient client = new HttpClient())//lay danh sach khách hàng
                {
                    string url = AppCRM.Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=20&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + TTCuoi + "&source=" + nguon + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + NVPT + "&creater=" + NVTKH;
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var response = client.GetAsync(url);
                    // A failed status or a body that is not JSON throws from here to the shared
                    // catch, as in the 10-row branch.
                    clsKhachHang.Root result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                    if (result != null)
                    {
                        txtTongSoDong.Text = result.total.ToString();
                        // Each returned row is mapped exactly as in the 10-row branch before it is
                        // added to kh.
                        foreach (clsKhachHang.KhachHang k in result.data)
                        {
                            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
                            {
                                if (k.group_id == datum.gr_id)
                                {
                                    k.group_id = datum.gr_name;
                                }
                            }
                            foreach (clsTinhTrangKhachHang.Datum datum in lstTT)
                            {
                                if (k.status == datum.stt_id)
                                {
                                    k.status = datum.stt_name;
                                }
                                else if (k.status == "0")
                                {
                                    k.status = "Chưa cập nhật";
                                }
                            }
                            foreach (clsNguonKhachHang.Datum datum in lstNguonKH)
                            {
                                if (datum.id.ToString() == k.resoure)
                                {
                                    k.resoure = datum.value;
                                }
                                else if (k.resoure == "0")
                                {
                                    k.resoure = "Chưa cập nhật";
                                }
                            }
                            k.DanhSachNguonKH = new List<string>();
                            k.DanhSachNhomKH = new List<string>();
                            k.DanhSachTinhTrang = new List<string>();
                            foreach (clsTinhTrangKhachHang.Datum datum in lstTT)
                            {
                                if (datum.status == 1)
                                {
                                    k.DanhSachTinhTrang.Add(datum.stt_name);
                                }
                            }
                            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
                            {
                                k.DanhSachNhomKH.Add(datum.gr_name);
                            }
                            foreach (clsNguonKhachHang.Datum datum in lstNguonKH)
                            {
                                k.DanhSachNguonKH.Add(datum.value);
                            }
                            foreach (AppCRM.Views.KhachHang.NhomKhachHang.clsNhanVien.Item datum in LstNV)
                            {
                                if (k.user_create_id == datum.ep_id)
                                {
                                    k.user_create_id = datum.ep_name;
                                }
                                if (k.user_handing_over_work == datum.ep_id)
                                {
                                    k.user_handing_over_work = datum.ep_name;
                                }
                                if (k.emp_id == datum.ep_id)
                                {
                                    k.emp_id = datum.ep_name;
                                }
                            }
                            if (k.user_create_id == "0" || k.user_create_id == null)
                            {
                                k.user_create_id = "Chưa cập nhật";
                            }
                            if (k.user_handing_over_work == "0" || k.user_handing_over_work == null)
                            {
                                k.user_handing_over_work = "Chưa cập nhật";
                            }
                            if (k.emp_id == "0" || k.emp_id == null)
                            {
                                k.emp_id = "Chưa cập nhật";
                            }
                            kh.Add(k);
                        }
                        dgv.ItemsSource = kh;

                    }
                }
            }
            else if (cboPhanTrang.Text == "30 bản ghi trên trang")
            {
                // Here limit=30: with a result.total of 95, page 1 holds rows 1 to 30 and the
                // other 65 rows fall on later pages.
                using (HttpClient client = new HttpClient())//lay danh sach khách hàng
                {
                    string url = AppCRM.Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=30&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + TTCuoi + "&source=" + nguon + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + NVPT + "&creater=" + NVTKH;
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var response = client.GetAsync(url);
                    clsKhachHang.Root result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                    if (result != null)
                    {
                        txtTongSoDong.Text = result.total.ToString();
                        foreach (clsKhachHang.KhachHang k in result.data)
                        {
                            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
                            {
                                if (k.group_id == datum.gr_id)
                                {
                                    k.group_id = datum.gr_name;
                                }
                            }
                            foreach (clsTinhTrangKhachHang.Datum datum in lstTT)
                            {
                                if (k.status == datum.stt_id)
                                {
                                    k.status = datum.stt_name;
                                }
                                else if (k.status == "0")
                                {
                                    k.status = "Chưa cập nhật";
                                }
                            }
                            foreach (clsNguonKhachHang.Datum datum in lstNguonKH)
                            {
                                if (datum.id.ToString() == k.resoure)
                                {
                                    k.resoure = datum.value;
                                }
                                else if (k.resoure == "0")
                                {
                                    k.resoure = "Chưa cập nhật";
                                }
                            }
                            k.DanhSachNguonKH = new List<string>();
                            k.DanhSachNhomKH = new List<string>();
                            k.DanhSachTinhTrang = new List<string>();
                            foreach (clsTinhTrangKhachHang.Datum datum in lstTT)
                            {
                                if (datum.status == 1)
                                {
                                    k.DanhSachTinhTrang.Add(datum.stt_name);
                                }
                            }
                            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
                            {
                                k.DanhSachNhomKH.Add(datum.gr_name);
                            }
                            foreach (clsNguonKhachHang.Datum datum in lstNguonKH)
                            {
                                k.DanhSachNguonKH.Add(datum.value);
                            }
                            foreach (AppCRM.Views.KhachHang.NhomKhachHang.clsNhanVien.Item datum in LstNV)
                            {
                                if (k.user_create_id == datum.ep_id)
                                {
                                    k.user_create_id = datum.ep_name;
                                }
                                if (k.user_handing_over_work == datum.ep_id)
                                {
                                    k.user_handing_over_work = datum.ep_name;
                                }
                                if (k.emp_id == datum.ep_id)
                                {
                                    k.emp_id = datum.ep_name;
                                }
                            }
                            if (k.user_create_id == "0" || k.user_create_id == null)
                            {
                                k.user_create_id = "Chưa cập nhật";
                            }
                            if (k.user_handing_over_work == "0" || k.user_handing_over_work == null)
                            {
                                k.user_handing_over_work = "Chưa cập nhật";
                            }
                            if (k.emp_id == "0" || k.emp_id == null)
                            {
                                k.emp_id = "Chưa cập nhật";
                            }
                            kh.Add(k);
                        }
                        dgv.ItemsSource = kh;
                    }

                }
            }
            else if (cboPhanTrang.Text == "40 bản ghi trên trang")
            {
                // Here limit=40. The row mapping below repeats the 10-row branch, so a change to
                // how ids become names has to be made in all five branches.
                using (HttpClient client = new HttpClient())//lay danh sach khách hàng
                {
                    string url = AppCRM.Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=40&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + TTCuoi + "&source=" + nguon + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + NVPT + "&creater=" + NVTKH;
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var response = client.GetAsync(url);
                    clsKhachHang.Root result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                    if (result != null)
                    {
                        txtTongSoDong.Text = result.total.ToString();
                        foreach (clsKhachHang.KhachHang k in result.data)
                        {
                            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
                            {
                                if (k.group_id == datum.gr_id)
                                {
                                    k.group_id = datum.gr_name;
                                }
                            }
                            foreach (clsTinhTrangKhachHang.Datum datum in lstTT)
                            {
                                if (k.status == datum.stt_id)
                                {
                                    k.status = datum.stt_name;
                                }
                                else if (k.status == "0")
                                {
                                    k.status = "Chưa cập nhật";
                                }
                            }
                            foreach (clsNguonKhachHang.Datum datum in lstNguonKH)
                            {
                                if (datum.id.ToString() == k.resoure)
                                {
                                    k.resoure = datum.value;
                                }
                                else if (k.resoure == "0")
                                {
                                    k.resoure = "Chưa cập nhật";
                                }
                            }
                            k.DanhSachNguonKH = new List<string>();
                            k.DanhSachNhomKH = new List<string>();
                            k.DanhSachTinhTrang = new List<string>();
                            foreach (clsTinhTrangKhachHang.Datum datum in lstTT)
                            {
                                if (datum.status == 1)
                                {
                                    k.DanhSachTinhTrang.Add(datum.stt_name);
                                }
                            }
                            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
                            {
                                k.DanhSachNhomKH.Add(datum.gr_name);
                            }
                            foreach (clsNguonKhachHang.Datum datum in lstNguonKH)
                            {
                                k.DanhSachNguonKH.Add(datum.value);
                            }
                            foreach (AppCRM.Views.KhachHang.NhomKhachHang.clsNhanVien.Item datum in LstNV)
                            {
                                if (k.user_create_id == datum.ep_id)
                                {
                                    k.user_create_id = datum.ep_name;
                                }
                                if (k.user_handing_over_work == datum.ep_id)
                                {
                                    k.user_handing_over_work = datum.ep_name;
                                }
                                if (k.emp_id == datum.ep_id)
                                {
                                    k.emp_id = datum.ep_name;
                                }
                            }
                            if (k.user_create_id == "0" || k.user_create_id == null)
                            {
                                k.user_create_id = "Chưa cập nhật";
                            }
                            if (k.user_handing_over_work == "0" || k.user_handing_over_work == null)
                            {
                                k.user_handing_over_work = "Chưa cập nhật";
                            }
                            if (k.emp_id == "0" || k.emp_id == null)
                            {
                                k.emp_id = "Chưa cập nhật";
                            }
                            kh.Add(k);
                        }
                        dgv.ItemsSource = kh;
                    }

                }
            }
            else if (cboPhanTrang.Text == "50 bản ghi trên trang")
            {
                // Here limit=50, the largest page size offered in cboPhanTrang.
                using (HttpClient client = new HttpClient())//lay danh sach khách hàng
                {
                    string url = AppCRM.Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1&limit=50&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + TTCuoi + "&source=" + nguon + "&groupParent=" + groupParent + "&groupChild=" + groupChild + "&empCharge=" + NVPT + "&creater=" + NVTKH;
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var response = client.GetAsync(url);
                    clsKhachHang.Root result = JsonConvert.DeserializeObject<clsKhachHang.Root>(response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
                    if (result != null)
                    {
                        txtTongSoDong.Text = result.total.ToString();
                        foreach (clsKhachHang.KhachHang k in result.data)
                        {
                            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
                            {
                                if (k.group_id == datum.gr_id)
                                {
                                    k.group_id = datum.gr_name;
                                }
                            }
                            // lstTT is named here by its full type name, the same
                            // clsTinhTrangKhachHang.Datum type the other branches reach through
                            // the using directive.
                            foreach (AppCRM.Views.KhachHang.TinhTrangKhachHang.clsTinhTrangKhachHang.Datum datum in lstTT)
                            {
                                if (k.status == datum.stt_id)
                                {
                                    k.status = datum.stt_name;
                                }
                                else if (k.status == "0")
                                {
                                    k.status = "Chưa cập nhật";
                                }
                            }
                            foreach (clsNguonKhachHang.Datum datum in lstNguonKH)
                            {
                                if (datum.id.ToString() == k.resoure)
                                {
                                    k.resoure = datum.value;
                                }
                                else if (k.resoure == "0")
                                {
                                    k.resoure = "Chưa cập nhật";
                                }
                            }
                            k.DanhSachNguonKH = new List<string>();
                            k.DanhSachNhomKH = new List<string>();
                            k.DanhSachTinhTrang = new List<string>();
                            foreach (clsTinhTrangKhachHang.Datum datum in lstTT)
                            {
                                if (datum.status == 1)
                                {
                                    k.DanhSachTinhTrang.Add(datum.stt_name);
                                }
                            }
                            foreach (clsNhomKHConMacDinh.Datum datum in lstNhomKHConMacDinh)
                            {
                                k.DanhSachNhomKH.Add(datum.gr_name);
                            }
                            foreach (clsNguonKhachHang.Datum datum in lstNguonKH)
                            {
                                k.DanhSachNguonKH.Add(datum.value);
                            }
                            foreach (AppCRM.Views.KhachHang.NhomKhachHang.clsNhanVien.Item datum in LstNV)
                            {
                                if (k.user_create_id == datum.ep_id)
                                {
                                    k.user_create_id = datum.ep_name;
                                }
                                if (k.user_handing_over_work == datum.ep_id)
                                {
                                    k.user_handing_over_work = datum.ep_name;
                                }
                                if (k.emp_id == datum.ep_id)
                                {
                                    k.emp_id = datum.ep_name;
                                }
                            }
                            if (k.user_create_id == "0" || k.user_create_id == null)
                            {
                                k.user_create_id = "Chưa cập nhật";
                            }
                            if (k.user_handing_over_work == "0" || k.user_handing_over_work == null)
                            {
                                k.user_handing_over_work = "Chưa cập nhật";
                            }
                            if (k.emp_id == "0" || k.emp_id == null)
                            {
                                k.emp_id = "Chưa cập nhật";
                            }
                            kh.Add(k);
                        }
                        dgv.ItemsSource = kh;

                    }
                }
            }
            }
            catch (Exception ex)
            {
                // kh keeps any rows added before the failure, but ItemsSource is not set again on
                // this path.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Goes back to page 1 through LoadDLTrang1, after replacing lstKH2 with a new list and
        /// showing the forward buttons.
        /// </summary>
        private void btnPage1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            lstKH2 = new List<clsKhachHang.KhachHang>();
            this.btnCuoi.Visibility = Visibility.Visible;
            this.btnLen1.Visibility = Visibility.Visible;
            LoadDLTrang1();
        }
    }
}
