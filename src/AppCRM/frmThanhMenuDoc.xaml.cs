/*
 * Builds the employee's main window from the sign-in data. The constructor fetches every lookup
 * list once through LayDuLieu with the employee token and keeps the empty default whenever a
 * request or parse gives null. The menu handlers then build pages from those same list objects and
 * move each page's content into pnlHienThi with HienThi. However the window closes, it hands the
 * login window's size, position and IsFull back to WinMain and shows it.
 */
using AppCRM.Class;
using AppCRM.Model.APIEntity;
using AppCRM.Properties;
using AppCRM.Views.HopDong;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHangNhanVien;
using AppCRM.Views.NhanVien.HopDong;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM
{
    /// <summary>
    /// Interaction logic for frmThanhMenuDoc.xaml, the employee's main window. It loads the
    /// lookup lists once, with the employee's token, and shows its pages in pnlHienThi.
    /// </summary>
    public partial class frmThanhMenuDoc : Window
    {
        DataLogin_Employee dt;
        public Login.LoginWindow WinLogin { get; set; }
        /// <summary>
        /// These lists start empty, so a failed load still passes non-null lists to the pages.
        /// </summary>
        List<clsNguonKhachHang.Datum> lstNguonKH = new List<clsNguonKhachHang.Datum>();
        List<clsNhomKhachHangMacDinh.Datum> lstNhomKHMacDinh = new List<clsNhomKhachHangMacDinh.Datum>();
        List<clsNhomKHConMacDinh.Datum> lstNhomKHConMD = new List<clsNhomKHConMacDinh.Datum>();
        List<clsTinhTrangKhachHang.Datum> lstTT = new List<clsTinhTrangKhachHang.Datum>();
        List<clsNhanVien.Item> LstNV = new List<clsNhanVien.Item>();
        List<clsPhongBanThuocCongTy.Item> LstPhongBan = new List<clsPhongBanThuocCongTy.Item>();
        List<clsPhanLoaiKhachHang.Datum> ListPhanLoaiKH = new List<clsPhanLoaiKhachHang.Datum>();
        List<clsLinhVucKH.Datum> ListLinhVuc = new List<clsLinhVucKH.Datum>();
        List<clsLoaiHinhKhachHang.Datum> ListLoaiHinhKH = new List<clsLoaiHinhKhachHang.Datum>();
        List<clsNganhNgheKH.Datum> ListNganhNghe = new List<clsNganhNgheKH.Datum>();
        List<clsTinhThanh.Datum> ListTinhThanh = new List<clsTinhThanh.Datum>();
        List<clsNganHang.Datum> LstNganHang = new List<clsNganHang.Datum>();
        List<clsDoanhThu.Datum> LstDoanhThu = new List<clsDoanhThu.Datum>();
        List<clsQuyMoNhanSu.Datum> LstQuyMoNhanSu = new List<clsQuyMoNhanSu.Datum>();
        List<clsXepHangKhachHang.Datum> LstXepHangKhachHang = new List<clsXepHangKhachHang.Datum>();

        public frmThanhMenuDoc(DataLogin_Employee data, Login.LoginWindow lg)
        {
            InitializeComponent();
            dt = data;
            WinLogin = lg;
            textTenNhanVien.Text = data.ep_name;
            // The resource URL is a plain prefix; no separator is added before the endpoint names.
            string URL = Properties.Resources.URL;
            // All loads run one after another on the UI thread inside the constructor, so the
            // window appears only after the last reply or failure.
            lstNguonKH = LayDuLieu<clsNguonKhachHang.Root>(URL + "getResouce", dt.token)?.data ?? lstNguonKH;
            lstNhomKHMacDinh = LayDuLieu<clsNhomKhachHangMacDinh.Root>(URL + "listGroup", dt.token)?.data ?? lstNhomKHMacDinh;
            // One extra request is made per parent group. Three parent groups mean three
            // listGroup?groupId calls, with all their children appended to one flat list.
            foreach (clsNhomKhachHangMacDinh.Datum item in lstNhomKHMacDinh)
            {
                // A failed child request adds an empty list, so the children of the other groups
                // are still kept.
                lstNhomKHConMD.AddRange(LayDuLieu<clsNhomKHConMacDinh.Root>(URL + "listGroup?groupId=" + item.gr_id, dt.token)?.data ?? new List<clsNhomKHConMacDinh.Datum>());
            }
            lstTT = LayDuLieu<clsTinhTrangKhachHang.Root>(URL + "listAllStatusCusCom", dt.token)?.data ?? lstTT;
            ListPhanLoaiKH = LayDuLieu<clsPhanLoaiKhachHang.Root>(URL + "getClassify", dt.token)?.data ?? ListPhanLoaiKH;
            ListLinhVuc = LayDuLieu<clsLinhVucKH.Root>(URL + "getBussinessAreas", dt.token)?.data ?? ListLinhVuc;
            ListLoaiHinhKH = LayDuLieu<clsLoaiHinhKhachHang.Root>(URL + "getBusinessType", dt.token)?.data ?? ListLoaiHinhKH;
            ListNganhNghe = LayDuLieu<clsNganhNgheKH.Root>(URL + "getCategory", dt.token)?.data ?? ListNganhNghe;
            ListTinhThanh = LayDuLieu<clsTinhThanh.Root>(URL + "getCity", dt.token)?.data ?? ListTinhThanh;
            LstNganHang = LayDuLieu<clsNganHang.Root>(URL + "getBank", dt.token)?.data ?? LstNganHang;
            LstDoanhThu = LayDuLieu<clsDoanhThu.Root>(URL + "getRevenue", dt.token)?.data ?? LstDoanhThu;
            LstQuyMoNhanSu = LayDuLieu<clsQuyMoNhanSu.Root>(URL + "getSizeHuman", dt.token)?.data ?? LstQuyMoNhanSu;
            LstXepHangKhachHang = LayDuLieu<clsXepHangKhachHang.Root>(URL + "getRank", dt.token)?.data ?? LstXepHangKhachHang;
            // The timekeeping lists use post = true, which sends a POST with an empty form, and
            // read the nested data.items. A missing data or items keeps the empty default.
            LstNV = LayDuLieu<clsNhanVien.Root>(Settings.Default.TimekeepingURL + "service/list_all_employee_of_company.php?id_com=" + data.com_id, dt.token, true)?.data?.items ?? LstNV;
            LstPhongBan = LayDuLieu<clsPhongBanThuocCongTy.Root>(Settings.Default.TimekeepingURL + "service/list_department.php?id_com=" + data.com_id, dt.token, true)?.data?.items ?? LstPhongBan;
        }

        /// <summary>
        /// Reads one reply of the CRM or timekeeping service with the given token, by GET or by a
        /// POST with an empty form. A failed request gives null, as the loaders' caught
        /// exceptions leave their lists empty.
        /// </summary>
        public static T LayDuLieu<T>(string URI, string token, bool post = false)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    // Sets the decoding used by DownloadString; the POST reply's bytes are decoded
                    // explicitly on the next line.
                    wc.Encoding = System.Text.Encoding.UTF8;
                    // The token is the whole header value, with no scheme prefix.
                    wc.Headers.Add("Authorization", token);
                    // Nothing fills wc.QueryString in this method, so the POST body is an empty
                    // form.
                    string response = post ? System.Text.Encoding.UTF8.GetString(wc.UploadValues(new Uri(URI), wc.QueryString)) : wc.DownloadString(URI);
                    return JsonConvert.DeserializeObject<T>(response);
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
                // default(T) is null for the reply classes passed here, which the ?. and ?? chains
                // in the constructor rely on.
                return default(T);
            }
        }

        public void HienThi(Page page)
        {
            // Only one page is shown at a time; the previous page's content is dropped.
            pnlHienThi.Children.Clear();
            UIElement uiElement = page.Content as UIElement;
            // A UIElement can have only one logical parent, so it is detached from the Page before
            // being added to the panel. Adding it while still attached would throw.
            page.Content = null;
            pnlHienThi.Children.Add(uiElement);
        }

        private void btnDanhSachKhachHang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Reset each time the customer page is opened from this menu.
            clsBien.DanhSachKH = false;
            // The page receives the very list instances this window holds, so it sees the lookups
            // without loading them again.
            HienThi(new frmCustomerNhanVien(this, dt, new List<clsKhachHang.KhachHang>(), "", lstNguonKH, lstNhomKHMacDinh, lstNhomKHConMD, lstTT, LstNV, ListPhanLoaiKH,
                ListLinhVuc, ListLoaiHinhKH, ListNganhNghe, ListTinhThanh, LstNganHang, LstDoanhThu, LstQuyMoNhanSu, LstXepHangKhachHang, LstPhongBan));
        }

        private void btnTinhTrangKhachHang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HienThi(new frmTinhTrangKhachHangNhanVien(dt));
        }

        private void menuHopDong_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            List<clsHopDong.Datum> lstHopDong = new List<clsHopDong.Datum>();
            string TongSoDongHopDong = "";
            // Unlike the lookups, the contract list is fetched again on every click.
            clsHopDong.Root dataHopDong = LayDuLieu<clsHopDong.Root>(Properties.Resources.URL + "listContract", dt.token);
            if (dataHopDong != null)
            {
                lstHopDong = dataHopDong.data;
                TongSoDongHopDong = dataHopDong.total.ToString();
                // Rows are numbered 1, 2, 3 and so on in reply order into stt, replacing any value
                // the reply carried.
                for (int i = 0; i < lstHopDong.Count; i++)
                {
                    lstHopDong[i].stt = (i + 1).ToString();
                }
            }
            // After a failed load the page still opens, with an empty list and an empty total.
            HienThi(new PageDSHopDongNhanVien(this, lstHopDong, dt, TongSoDongHopDong));
        }

        private void btnDangXuat_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Close raises Closed, so logging out goes through Window_Closed like every other way
            // of closing.
            this.Close();
        }

        // Closing this window in any way (log out, the title bar, Alt+F4) brings the start window back.
        private void Window_Closed(object sender, EventArgs e)
        {
            // WinLogin is hidden but still holds its last size and position, which WinMain takes
            // over before it reappears.
            WinLogin.WinMain.IsFull = WinLogin.IsFull;
            WinLogin.WinMain.Width = WinLogin.ActualWidth;
            WinLogin.WinMain.Height = WinLogin.ActualHeight;
            WinLogin.WinMain.Left = WinLogin.Left;
            WinLogin.WinMain.Top = WinLogin.Top;
            WinLogin.WinMain.Show();
        }
    }
}
