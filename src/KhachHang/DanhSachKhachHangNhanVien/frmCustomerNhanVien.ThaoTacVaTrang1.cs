/*
 * Backs a customer list page: it opens sub-forms in pnlHienThi, saves a row's group, status or
 * source to the server as soon as its inline combo changes, and fetches the first page of the list
 * with the current filters. The lookup lists lstNhomKH, lstNhomKHConMacDinh, lstTT, lstNguonKH and
 * LstNV are used in both directions: they turn filter or combo text into ids for requests, and ids
 * in responses into names for the grid. Every request sends dt.token as the Authorization header.
 * The pager keeps its state in textPage1–textPage3, their backgrounds and clsBien.Trang. btnDau
 * and LoadDLTrang1 build the same filters and map rows the same way, so a change to one usually
 * has to be made in both.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using Newtonsoft.Json.Linq;
using System.Windows.Media;
using System.Windows.Threading;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien.Popup;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien
{
    /// <summary>
    /// Interaction logic for frmCustomerNhanVien.xaml
    /// </summary>
    public partial class frmCustomerNhanVien : Page
    {
        private void btnBanGiaoCongViec_Click(object sender, RoutedEventArgs e)
        {
            // Handover needs a selected row; the values passed below are the ones
            // dgv_SelectionChanged cached for the selected row.
            if (dgv.SelectedItems.Count <= 0)
                return;

            // The dialog is added to Main's popup panel with this page, dt, the employee list and
            // the cached employee id and customer id.
            Main.pnlShowPopup.Children.Add(new Popup.dialogBanGiaoCongViec(this, this.dt, this.LstNV, this.NhanVienPhuTrach, this.MaKH));
        }

        private void MenuKiemTraTrung_Click(object sender, RoutedEventArgs e)
        {
            // The string argument is handed to the duplicate-check page's constructor as it
            // stands.
            frmKiemTraTrungNhanVien frmKhachHang = new frmKiemTraTrungNhanVien("Tên khách hàng");
            pnlHienThi.Children.Clear();

            // A WPF element can have only one logical parent, so the page's Content is detached
            // before it is added to pnlHienThi; adding it while the Page still owns it would throw
            // InvalidOperationException. The other handlers that open forms follow the same three
            // steps.
            var page = frmKhachHang.Content;
            frmKhachHang.Content = null;
            pnlHienThi.Children.Add(page as UIElement);
        }

        private void btnBoLoc_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Horizontal scrolling of the main scroll viewer is turned off while the filter panel
            // is shown; Main is checked first because it may be unset.
            if (Main != null)
                Main.scrollMain.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            pnlBoLoc.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The new-customer form receives this value as its customer argument, while the edit form
        /// receives the grid's selected row.
        /// </summary>
        public DanhSachKhachHang.clsKhachHang.KhachHang Kh
        {
            get { return _Kh; }
            set { _Kh = value; }
        }



        private void btnThemMoiKhachHang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The create form gets every lookup list plus the total row count currently shown in
            // txtTongSoDong, so it shares the data this page has already loaded.
            frmThemMoiKhachHangNhanVien frmThemMoiKhachHang = new frmThemMoiKhachHangNhanVien(Main, "Thêm mới khách hàng", Kh, LstNV, lstTT, lstNhomKHConMacDinh, lstNhomKH, dt, lstNguonKH, lst, txtTongSoDong.Text, LstNganHang, LstDoanhThu, LstQuyMoNhanSu, LstXepHangKhachHang, ListLoaiHinhKH, ListPhanLoaiKH, ListLinhVuc, ListNganhNghe, ListTinhThanh, lstPhongBan);

            pnlHienThi.Children.Clear();
            var page = frmThemMoiKhachHang.Content;
            frmThemMoiKhachHang.Content = null;
            pnlHienThi.Children.Add(page as UIElement);
        }

        private void btnNhapTuFile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog open = new System.Windows.Forms.OpenFileDialog();

            open.ShowDialog();
        }

        /// <summary>
        /// These fields hold the current row's id, link, responsible employee and description for
        /// the handover action. Clearing the selection leaves the previous values in place.
        /// </summary>
        private void dgv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With several rows selected, SelectedItem is the first selected item, so the cached
            // fields follow that row.
            DanhSachKhachHang.clsKhachHang.KhachHang selectedKH = (DanhSachKhachHang.clsKhachHang.KhachHang)dgv.SelectedItem;
            if (selectedKH != null)
            {
                MaKH = selectedKH.cus_id;
                Link = selectedKH.link;
                NhanVienPhuTrach = selectedKH.emp_id;
                MoTa = selectedKH.description;
            }
        }

        private void textTenKhachHang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Main != null)
                Main.scrollMain.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            // The detail view opens for the row whose name was clicked, which need not be the
            // grid's selected row when several rows are selected.
            DanhSachKhachHang.clsKhachHang.KhachHang khachHang = (DanhSachKhachHang.clsKhachHang.KhachHang)((FrameworkElement)sender).DataContext;
            // The detail form receives the clicked row object itself, with dt for the token, the
            // employee list and lstPhongBan.
            frmChiTietKhachHangNhanVien frmChiTietKhachHang = new frmChiTietKhachHangNhanVien(Main, khachHang, dt, LstNV, lstPhongBan);

            pnlHienThi.Children.Clear();
            var page = frmChiTietKhachHang.Content;
            frmChiTietKhachHang.Content = null;
            pnlHienThi.Children.Add(page as UIElement);
        }

        /// <summary>
        /// Changing a row's group posts to the server right away for the customer of the row whose
        /// combo changed, which need not be the selected row.
        /// </summary>
        private void cboNhomKhachHang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as System.Windows.Controls.ComboBox;
            // The combo's items are plain gr_name strings, taken from the row's DanhSachNhomKH
            // list that the load code fills; with nothing selected, name is null and no group_id
            // is added.
            string name = comboBox.SelectedItem as string;

            using (var client = new WebClient())
            {
                try
                {
                    client.Headers.Add("Authorization", dt.token);
                    // The customer id comes from the combo's DataContext, the row object, not from
                    // the cached MaKH.
                    client.QueryString.Add("id", ((DanhSachKhachHang.clsKhachHang.KhachHang)comboBox.DataContext).cus_id);
                    // Every entry whose gr_name equals the chosen text adds a group_id pair, so
                    // two groups with the same name would send two values under one key; no match
                    // sends only the id.
                    foreach (NhomKhachHang.clsNhomKHConMacDinh.Datum nhomKH in lstNhomKHConMacDinh)
                    {
                        if (name == nhomKH.gr_name)
                        {
                            client.QueryString.Add("group_id", nhomKH.gr_id);
                        }
                    }
                    // The grid is not reloaded, so the combo's new text is the only sign of the
                    // change; a failed request is shown.
                    client.UploadValuesCompleted += (sender1, e1) =>
                    {
                        if (e1.Error != null)
                            MessageBox.Show(e1.Error.Message);
                    };
                    // UploadValuesAsync returns at once and the result arrives in the handler
                    // above; the same name/value pairs go out as the form-encoded POST body, and
                    // WebClient also appends its QueryString to the address.
                    client.UploadValuesAsync(new Uri(Properties.Resources.URL + "updateGroupCustomerList"), "POST", client.QueryString);

                }
                catch (Exception ex)
                {
                    // Only synchronous failures reach this catch, such as a DataContext that is
                    // not a customer row; network errors come back through e1.Error instead.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Works like the group combo: the chosen status name is matched against stt_name in lstTT
        /// and its stt_id is posted under "status".
        /// </summary>
        private void cboTinhTrangKH_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as System.Windows.Controls.ComboBox;
            string name = comboBox.SelectedItem as string;

            using (var client = new WebClient())
            {
                try
                {
                    client.Headers.Add("Authorization", dt.token);
                    client.QueryString.Add("id", ((DanhSachKhachHang.clsKhachHang.KhachHang)comboBox.DataContext).cus_id);
                    foreach (TinhTrangKhachHang.clsTinhTrangKhachHang.Datum tt in lstTT)
                    {
                        if (name == tt.stt_name)
                        {
                            client.QueryString.Add("status", tt.stt_id);
                        }
                    }
                    client.UploadValuesCompleted += (sender1, e1) =>
                    {
                        if (e1.Error != null)
                            MessageBox.Show(e1.Error.Message);
                    };
                    client.UploadValuesAsync(new Uri(Properties.Resources.URL + "updateStatusCustomerList"), "POST", client.QueryString);

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Works like the group combo, but the value is matched against the source list's value
        /// field and the numeric id is posted as text; the key "resoure" and the endpoint name are
        /// sent exactly as written.
        /// </summary>
        private void cboNguonKhachHang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as System.Windows.Controls.ComboBox;
            string name = comboBox.SelectedItem as string;

            using (var client = new WebClient())
            {
                try
                {
                    client.Headers.Add("Authorization", dt.token);
                    client.QueryString.Add("id", ((DanhSachKhachHang.clsKhachHang.KhachHang)comboBox.DataContext).cus_id);
                    foreach (DanhSachKhachHang.clsNguonKhachHang.Datum nguonKH in lstNguonKH)
                    {
                        if (name == nguonKH.value)
                        {
                            // The source id is numeric, so it is turned into text here, while
                            // group and status ids are already strings.
                            client.QueryString.Add("resoure", nguonKH.id.ToString());
                        }
                    }
                    client.UploadValuesCompleted += (sender1, e1) =>
                    {
                        if (e1.Error != null)
                            MessageBox.Show(e1.Error.Message);
                    };
                    client.UploadValuesAsync(new Uri(Properties.Resources.URL + "updateResouceCustomerList"), "POST", client.QueryString);

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void btnChinhSua_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {


            // Editing opens for the grid's SelectedItem, the first selected row, not a row that
            // was clicked.
            DanhSachKhachHang.clsKhachHang.KhachHang khachHang = (DanhSachKhachHang.clsKhachHang.KhachHang)dgv.SelectedItem;

            // Same arguments as the create form, except the title text and the selected row in
            // place of Kh.
            frmThemMoiKhachHangNhanVien frmThemMoiKhachHang = new frmThemMoiKhachHangNhanVien(Main, "Chỉnh sửa khách hàng", khachHang, LstNV, lstTT, lstNhomKHConMacDinh, lstNhomKH, dt, lstNguonKH, lst, txtTongSoDong.Text, LstNganHang, LstDoanhThu, LstQuyMoNhanSu, LstXepHangKhachHang, ListLoaiHinhKH, ListPhanLoaiKH, ListLinhVuc, ListNganhNghe, ListTinhThanh, lstPhongBan);

            pnlHienThi.Children.Clear();
            var page = frmThemMoiKhachHang.Content;
            frmThemMoiKhachHang.Content = null;
            pnlHienThi.Children.Add(page as UIElement);
        }

        /// <summary>
        /// Returns to page one: it clears kh, records page "1", builds the filters, resets the
        /// pager to labels 1, 2, 3 and loads page 1 into the grid.
        /// </summary>
        private void btnDau_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // perPage is whatever precedes the first 'b' in BanGhiTrenTrang; if it were "20b...", the limit
            // sent to the server is "20". With no 'b' in it, the whole string becomes the limit.
            string[] soBanGhi = BanGhiTrenTrang.Split(Convert.ToChar("b"));
            string perPage = soBanGhi[0];

            kh.Clear();
            // clsBien.Trang becomes "1" before the request, so it stays "1" even if the request
            // below fails.
            clsBien.Trang = "1";
            //Get Thông Tin
            var tuSplit = dtpTuNgay.Text.Split(Convert.ToChar("/"));
            var denSplit = dtpDenNgay.Text.Split(Convert.ToChar("/"));
            // The source filter is the id of the lstNguonKH entry whose value equals the combo
            // text; if several match, the last one wins, and with no match an empty source= is
            // sent.
            string resoure = "";
            foreach (DanhSachKhachHang.clsNguonKhachHang.Datum resouce in lstNguonKH)
            {
                if (cboNguonKhachHang.Text == resouce.value)
                {
                    resoure = resouce.id.ToString();
                }
            }
            // The parent group is looked up in lstNhomKH and the child group in
            // lstNhomKHConMacDinh, each by exact name, with the last match winning.
            var group_id_cha = "";
            var group_id_con = "";
            foreach (NhomKhachHang.clsNhomKhachHangMacDinh.Datum group1 in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == group1.gr_name)
                {
                    group_id_cha = group1.gr_id;
                }
            }

            foreach (NhomKhachHang.clsNhomKHConMacDinh.Datum group in lstNhomKHConMacDinh)
            {
                if (cboNhomKhachHangCon.Text == group.gr_name)
                {
                    group_id_con = group.gr_id;
                }
            }



            // Takes the text inside the last "(" before the first ")". For "Name (12)", splitting
            // on ")" gives "Name (12", and splitting that on "(" gives "12". Text with no
            // parentheses passes through whole, so the literal "Tất cả" is then cleared to an
            // empty filter.
            var temp1 = cboNhanVienPhuTrach.Text.Split(System.Convert.ToChar(")"));
            var temp2 = temp1[0];
            var temp3 = temp2.Split(Convert.ToChar("("));
            var phuTrach = temp3[temp3.Length - 1];
            if (phuTrach == "Tất cả")
            {
                phuTrach = "";
            }
            // The creator filter is taken from its combo text with the same parenthesis rule.
            var temp11 = cboNhanVienTaoKhachHang.Text.Split(System.Convert.ToChar(")"));
            var temp21 = temp11[0];
            var temp31 = temp21.Split(Convert.ToChar("("));
            var nguoiTao = temp31[temp31.Length - 1];
            if (nguoiTao == "Tất cả")
            {
                nguoiTao = "";
            }

            // Status ids are gathered in lstTT order, not in the order of clsBien.listTinhTrang,
            // and a name that appears twice in listTinhTrang adds its id twice.
            var tinh_trang1 = new List<string>();
            foreach (TinhTrangKhachHang.clsTinhTrangKhachHang.Datum tt in lstTT)
            {
                foreach (var item in clsBien.listTinhTrang)
                {
                    if (item == tt.stt_name)
                    {
                        tinh_trang1.Add(tt.stt_id);
                    }
                }
            }

            // The ids are joined with commas and the trailing comma is dropped: ids "2" and "5"
            // give "2,5,", then "2,5". With no ids the filter stays empty.
            var tinh_trang = "";
            if (tinh_trang1.Count > 0)
            {
                foreach (var t in tinh_trang1)
                {
                    tinh_trang += (t + ",");
                }
                tinh_trang = tinh_trang.Remove(tinh_trang.Length - 1);
            }



            //End
            btnDau.Visibility = Visibility.Collapsed;
            // The pager window is reset to 1, 2, 3 with the first button highlighted; first and
            // back are hidden because there is no earlier page, and last and forward are shown.
            btnLui1.Visibility = Visibility.Collapsed;
            btnCuoi.Visibility = Visibility.Visible;
            btnLen1.Visibility = Visibility.Visible;
            textPage1.Text = "1";
            textPage2.Text = "2";
            textPage3.Text = "3";
            btnPage1.Background = Brushes.BlueViolet;
            btnPage2.Background = Brushes.White;
            btnPage3.Background = Brushes.White;

            // The search text is URL-escaped, and every combo filter is read again from its
            // current text on each request.
            lstKH2 = new List<DanhSachKhachHang.clsKhachHang.KhachHang>();
            try
            {
            using (var httpClient = new HttpClient())
            {
                // Only the search text is escaped; the dates, times and ids are joined in as typed
                // or looked up. Times are built as hour text plus ":" plus minute text, e.g. "08"
                // and "30" give startHour=08:30.
                var url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1" + "&limit=" + perPage + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinh_trang + "&source=" + resoure + "&groupParent=" + group_id_cha + "&groupChild=" + group_id_con + "&empCharge=" + phuTrach + "&creater=" + nguoiTao;
                httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                // Reading .Result blocks the UI thread until the response and its body have
                // arrived.
                var response = httpClient.GetAsync(url);
                var responseCode = response.Result;
                // The body is deserialized whatever the HTTP status; invalid JSON throws into the
                // catch below, and an empty body gives a null root, which leaves the grid and
                // total as they were.
                DanhSachKhachHang.clsKhachHang.Root root = Newtonsoft.Json.JsonConvert.DeserializeObject<DanhSachKhachHang.clsKhachHang.Root>(responseCode.Content.ReadAsStringAsync().Result);
                if (root != null)
                {
                    // The total is the server's count for the whole filtered list, not the number
                    // of rows on this page.
                    txtTongSoDong.Text = root.total.ToString();
                    foreach (DanhSachKhachHang.clsKhachHang.KhachHang item in root.data)
                    {
                        // group_id is overwritten with the group name in place, so from here on
                        // the row holds display text rather than an id.
                        foreach (NhomKhachHang.clsNhomKHConMacDinh.Datum nhom in lstNhomKHConMacDinh)
                        {
                            if (item.group_id == nhom.gr_id)
                            {
                                item.group_id = nhom.gr_name;
                            }
                        }
                        // A matching id becomes its name. The "0" check sits in the else branch,
                        // so it runs only for entries that do not match; with an empty lstTT a "0"
                        // status stays "0".
                        foreach (TinhTrangKhachHang.clsTinhTrangKhachHang.Datum tt in lstTT)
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
                        // The source id is compared as text with each entry's id; the "0" case
                        // follows the same rule as status.
                        foreach (DanhSachKhachHang.clsNguonKhachHang.Datum ndn in lstNguonKH)
                        {
                            if (ndn.id.ToString() == item.resoure)
                            {
                                item.resoure = ndn.value;
                            }
                            else if (item.resoure == "0")
                            {
                                item.resoure = "Chưa cập nhật";
                            }
                        }
                        // Each row gets its own option lists for its inline combos: statuses only
                        // where the entry's status is 1, and all groups and all sources.
                        item.DanhSachNguonKH = new List<String>();
                        item.DanhSachNhomKH = new List<String>();
                        item.DanhSachTinhTrang = new List<String>();
                        foreach (TinhTrangKhachHang.clsTinhTrangKhachHang.Datum tt in lstTT)
                        {
                            if (tt.status == 1)
                            {
                                item.DanhSachTinhTrang.Add(tt.stt_name);
                            }
                        }
                        foreach (NhomKhachHang.clsNhomKHConMacDinh.Datum nhom in lstNhomKHConMacDinh)
                        {
                            item.DanhSachNhomKH.Add(nhom.gr_name);
                        }
                        foreach (DanhSachKhachHang.clsNguonKhachHang.Datum ndn in lstNguonKH)
                        {
                            item.DanhSachNguonKH.Add(ndn.value);
                        }
                        // Three passes replace the creator, handover and responsible-employee ids
                        // with employee names; an id with no matching employee is left as the raw
                        // id.
                        foreach (NhomKhachHang.clsNhanVien.Item nv in this.LstNV)
                        {
                            if (item.user_create_id == nv.ep_id)
                            {
                                item.user_create_id = nv.ep_name;
                            }
                        }
                        foreach (NhomKhachHang.clsNhanVien.Item nv in this.LstNV)
                        {
                            if (item.user_handing_over_work == nv.ep_id)
                            {
                                item.user_handing_over_work = nv.ep_name;
                            }
                        }
                        foreach (NhomKhachHang.clsNhanVien.Item nv in this.LstNV)
                        {
                            if (item.emp_id == nv.ep_id)
                            {
                                item.emp_id = nv.ep_name;
                            }
                        }
                        // These checks run after the name lookups, so only values that are still
                        // "0" or null get the placeholder text.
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
                        // kh was cleared at the start of this method, so it holds only the rows of
                        // this page.
                        kh.Add(item);
                    }
                    this.dgv.ItemsSource = kh;
                }
            }
            }
            catch (Exception ex)
            {
                // Network, JSON and other failures are shown in a message box, but the pager has
                // already been reset and kh emptied.
                MessageBox.Show(ex.Message);
            }
        }

        private void btnPage1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The page-one button shows the last and forward buttons and leaves the actual loading
            // to LoadDLTrang1.
            lstKH2 = new List<DanhSachKhachHang.clsKhachHang.KhachHang>();
            btnCuoi.Visibility = Visibility.Visible;
            btnLen1.Visibility = Visibility.Visible;
            LoadDLTrang1();
        }

        /// <summary>
        /// Loads the page shown on the first pager button. When that label is not "1", the three
        /// labels shift down by one and the middle button is loaded: labels 4, 5, 6 become 3, 4, 5
        /// and page 4, the clicked one, is requested and highlighted. When the label is "1", page 1
        /// is loaded with the first button highlighted.
        /// </summary>
        private void LoadDLTrang1()
        {
            // perPage is taken from BanGhiTrenTrang in the same way as in btnDau.
            string[] soBanGhi = BanGhiTrenTrang.Split(Convert.ToChar("b"));
            string perPage = soBanGhi[0];

            //Get Thông Tin
            var tuSplit = dtpTuNgay.Text.Split(System.Convert.ToChar("/"));
            var denSplit = dtpDenNgay.Text.Split(System.Convert.ToChar("/"));
            // The filters are built exactly as in btnDau, from the current text of each filter
            // control at call time.
            string resoure = "";
            foreach (DanhSachKhachHang.clsNguonKhachHang.Datum resouce in lstNguonKH)
            {
                if (cboNguonKhachHang.Text == resouce.value)
                {
                    resoure = resouce.id.ToString();
                }
            }
            var group_id_cha = "";
            var group_id_con = "";
            foreach (NhomKhachHang.clsNhomKhachHangMacDinh.Datum group1 in lstNhomKH)
            {
                if (cboNhomKhachHangCha.Text == group1.gr_name)
                {
                    group_id_cha = group1.gr_id;
                }
            }

            foreach (NhomKhachHang.clsNhomKHConMacDinh.Datum group in lstNhomKHConMacDinh)
            {
                if (cboNhomKhachHangCon.Text == group.gr_name)
                {
                    group_id_con = group.gr_id;
                }
            }

            var temp1 = cboNhanVienPhuTrach.Text.Split(System.Convert.ToChar(")"));
            var temp2 = temp1[0];
            var temp3 = temp2.Split(Convert.ToChar("("));
            var phuTrach = temp3[temp3.Length - 1];
            if (phuTrach == "Tất cả")
            {
                phuTrach = "";
            }
            var temp11 = cboNhanVienTaoKhachHang.Text.Split(System.Convert.ToChar(")"));
            var temp21 = temp11[0];
            var temp31 = temp21.Split(Convert.ToChar("("));
            var nguoiTao = temp31[temp31.Length - 1];
            if (nguoiTao == "Tất cả")
            {
                nguoiTao = "";
            }

            var tinh_trang1 = new List<string>();
            foreach (TinhTrangKhachHang.clsTinhTrangKhachHang.Datum tt in lstTT)
            {
                foreach (var item in clsBien.listTinhTrang)
                {
                    if (item == tt.stt_name)
                    {
                        tinh_trang1.Add(tt.stt_id);
                    }
                }
            }

            var tinh_trang = "";
            if (tinh_trang1.Count > 0)
            {
                foreach (var t in tinh_trang1)
                {
                    tinh_trang += (t + ",");
                }
                tinh_trang = tinh_trang.Remove(tinh_trang.Length - 1);
            }



            //End
            lstKHTrang1 = new List<DanhSachKhachHang.clsKhachHang.KhachHang>();
            // The row list is recreated for each load, so the grid gets a fresh list rather than
            // one with rows appended.
            btnCuoi.Visibility = Visibility.Visible;
            btnLen1.Visibility = Visibility.Visible;
            // Int32.Parse runs outside the try, so a label that is not a number throws out of this
            // method instead of showing a message box.
            if (textPage1.Text != "1")
            {
                // All three labels move down together to keep them consecutive; the highlight
                // moves to the middle button, which now shows the page that was clicked.
                textPage1.Text = (Int32.Parse(textPage1.Text) - 1).ToString();
                textPage2.Text = (Int32.Parse(textPage2.Text) - 1).ToString();
                textPage3.Text = (Int32.Parse(textPage3.Text) - 1).ToString();
                btnPage1.Background = Brushes.White;
                btnPage2.Background = Brushes.BlueViolet;
                btnPage3.Background = Brushes.White;
                // First and back become visible because the window no longer starts at page 1.
                btnDau.Visibility = Visibility.Visible;
                btnLui1.Visibility = Visibility.Visible;
                try
                {
                    using (var httpClient2 = new HttpClient())
                    {
                        // The page number sent is the middle label after the shift, i.e. the label
                        // the first button showed before the click.
                        var url2 = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=" + textPage2.Text + "&limit=" + perPage + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinh_trang + "&source=" + resoure + "&groupParent=" + group_id_cha + "&groupChild=" + group_id_con + "&empCharge=" + phuTrach + "&creater=" + nguoiTao;
                        httpClient2.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response2 = httpClient2.GetAsync(url2);
                        var responseCode2 = response2.Result;
                        DanhSachKhachHang.clsKhachHang.Root root2 = Newtonsoft.Json.JsonConvert.DeserializeObject<DanhSachKhachHang.clsKhachHang.Root>(responseCode2.Content.ReadAsStringAsync().Result);
                        if (root2 != null)
                        {
                            txtTongSoDong.Text = root2.total.ToString();
                            foreach (DanhSachKhachHang.clsKhachHang.KhachHang item in root2.data)
                            {
                                // Rows are turned from ids into names and given their combo option
                                // lists exactly as in btnDau.
                                foreach (NhomKhachHang.clsNhomKHConMacDinh.Datum nhom in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == nhom.gr_id)
                                    {
                                        item.group_id = nhom.gr_name;
                                    }
                                }
                                foreach (TinhTrangKhachHang.clsTinhTrangKhachHang.Datum tt in lstTT)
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
                                foreach (DanhSachKhachHang.clsNguonKhachHang.Datum ndn in lstNguonKH)
                                {
                                    if (ndn.id.ToString() == item.resoure)
                                    {
                                        item.resoure = ndn.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }
                                item.DanhSachNguonKH = new List<String>();
                                item.DanhSachNhomKH = new List<String>();
                                item.DanhSachTinhTrang = new List<String>();
                                foreach (TinhTrangKhachHang.clsTinhTrangKhachHang.Datum tt in lstTT)
                                {
                                    if (tt.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(tt.stt_name);
                                    }
                                }
                                foreach (NhomKhachHang.clsNhomKHConMacDinh.Datum nhom in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(nhom.gr_name);
                                }
                                foreach (DanhSachKhachHang.clsNguonKhachHang.Datum ndn in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(ndn.value);
                                }
                                foreach (NhomKhachHang.clsNhanVien.Item nv in this.LstNV)
                                {
                                    if (item.user_create_id == nv.ep_id)
                                    {
                                        item.user_create_id = nv.ep_name;
                                    }
                                }
                                foreach (NhomKhachHang.clsNhanVien.Item nv in this.LstNV)
                                {
                                    if (item.user_handing_over_work == nv.ep_id)
                                    {
                                        item.user_handing_over_work = nv.ep_name;
                                    }
                                }
                                foreach (NhomKhachHang.clsNhanVien.Item nv in this.LstNV)
                                {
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
                                lstKHTrang1.Add(item);
                            }
                            this.dgv.ItemsSource = lstKHTrang1;
                            // clsBien.Trang is updated only after a non-null response, unlike
                            // btnDau, which sets it before the request.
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
                // The window already starts at 1, so the labels stay as they are and only the
                // highlight and the first and back buttons are reset.
                btnDau.Visibility = Visibility.Collapsed;
                btnLui1.Visibility = Visibility.Collapsed;
                btnPage1.Background = Brushes.BlueViolet;
                btnPage2.Background = Brushes.White;
                btnPage3.Background = Brushes.White;
                try
                {
                    using (var httpClient2 = new HttpClient())
                    {
                        // Same request as btnDau, fixed to page 1.
                        var url2 = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text) + "&page=1" + "&limit=" + perPage + "&startHour=" + textGio1.Text + ":" + textPhut1.Text + "&startDate=" + dtpTuNgay.Text + "&endHour=" + textGio2.Text + ":" + textPhut2.Text + "&endDate=" + dtpDenNgay.Text + "&status=" + tinh_trang + "&source=" + resoure + "&groupParent=" + group_id_cha + "&groupChild=" + group_id_con + "&empCharge=" + phuTrach + "&creater=" + nguoiTao;
                        httpClient2.DefaultRequestHeaders.Add("Authorization", dt.token);
                        var response2 = httpClient2.GetAsync(url2);
                        var responseCode2 = response2.Result;
                        DanhSachKhachHang.clsKhachHang.Root root2 = Newtonsoft.Json.JsonConvert.DeserializeObject<DanhSachKhachHang.clsKhachHang.Root>(responseCode2.Content.ReadAsStringAsync().Result);
                        if (root2 != null)
                        {
                            txtTongSoDong.Text = root2.total.ToString();
                            foreach (DanhSachKhachHang.clsKhachHang.KhachHang item in root2.data)
                            {
                                // Same id-to-name mapping and option lists as the other branch.
                                foreach (NhomKhachHang.clsNhomKHConMacDinh.Datum nhom in lstNhomKHConMacDinh)
                                {
                                    if (item.group_id == nhom.gr_id)
                                    {
                                        item.group_id = nhom.gr_name;
                                    }
                                }
                                foreach (TinhTrangKhachHang.clsTinhTrangKhachHang.Datum tt in lstTT)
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
                                foreach (DanhSachKhachHang.clsNguonKhachHang.Datum ndn in lstNguonKH)
                                {
                                    if (ndn.id.ToString() == item.resoure)
                                    {
                                        item.resoure = ndn.value;
                                    }
                                    else if (item.resoure == "0")
                                    {
                                        item.resoure = "Chưa cập nhật";
                                    }
                                }
                                item.DanhSachNguonKH = new List<String>();
                                item.DanhSachNhomKH = new List<String>();
                                item.DanhSachTinhTrang = new List<String>();
                                foreach (TinhTrangKhachHang.clsTinhTrangKhachHang.Datum tt in lstTT)
                                {
                                    if (tt.status == 1)
                                    {
                                        item.DanhSachTinhTrang.Add(tt.stt_name);
                                    }
                                }
                                foreach (NhomKhachHang.clsNhomKHConMacDinh.Datum nhom in lstNhomKHConMacDinh)
                                {
                                    item.DanhSachNhomKH.Add(nhom.gr_name);
                                }
                                foreach (DanhSachKhachHang.clsNguonKhachHang.Datum ndn in lstNguonKH)
                                {
                                    item.DanhSachNguonKH.Add(ndn.value);
                                }
                                foreach (NhomKhachHang.clsNhanVien.Item nv in this.LstNV)
                                {
                                    if (item.user_create_id == nv.ep_id)
                                    {
                                        item.user_create_id = nv.ep_name;
                                    }
                                }
                                foreach (NhomKhachHang.clsNhanVien.Item nv in this.LstNV)
                                {
                                    if (item.user_handing_over_work == nv.ep_id)
                                    {
                                        item.user_handing_over_work = nv.ep_name;
                                    }
                                }
                                foreach (NhomKhachHang.clsNhanVien.Item nv in this.LstNV)
                                {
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
                                lstKHTrang1.Add(item);
                            }
                            this.dgv.ItemsSource = lstKHTrang1;
                            // The page is recorded as "1" only once a non-null response has been
                            // shown.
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
