/*
 * Shows a customer list for a logged-in employee, built from lookup lists the caller has already
 * loaded. Either constructor copies those lists into fields, fills the filter boxes according to
 * the employee's position_id, and starts a one-second DispatcherTimer. Each tick restores the
 * pinned parent group from clsBien and then runs either LocKhachHang or LoadDataKhachHang,
 * depending on clsBien.DanhSachKH. An exception during loading stops the timer. The search handler
 * calls the listCustomer endpoint, replaces the raw ids in each returned customer with display
 * names from the same stored lookup lists, and binds the result to dgv.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Controls;
using System.Windows.Input;
using RestSharp;
using System.Windows.Media;
using Newtonsoft.Json;
using Microsoft.Win32;
using QRCoder;
using AppCRM.Model.APIEntity;
namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien
{
    /// <summary>
    /// Interaction logic for frmCustomerNhanVien.xaml
    /// </summary>

    public partial class frmCustomerNhanVien : Page
    {
        /// <summary>
        /// Menu frame. Only the first constructor sets it, so it stays null when the page is built
        /// through the overload, and the tick handler checks for that before touching the scroll
        /// bar.
        /// </summary>
        frmThanhMenuDoc Main;
        /// <summary>
        /// Logged-in employee. Its token authorizes the search request, and its position_id and
        /// dep_id decide which employees fill the two employee filter boxes.
        /// </summary>
        public DataLogin_Employee dt;
        /// <summary>
        /// Each public property below only wraps its backing field. DataContext is set to the page
        /// itself, so XAML bindings can read these properties by name.
        /// </summary>
        public List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang> lst
        {
            get { return _lst; }
            set { _lst = value; }
        }
        public List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang> lstSearchKH
        {
            get { return _lstSearchKH; }
            set { _lstSearchKH = value; }
        }
        public List<Views.KhachHang.TinhTrangKhachHang.clsTinhTrangKhachHang.Datum> lstTT
        {
            get { return _lstTT; }
            set { _lstTT = value; }
        }
        public List<Views.KhachHang.DanhSachKhachHang.clsNguonKhachHang.Datum> lstNguonKH
        {
            get { return _lstNguonKH; }
            set { _lstNguonKH = value; }
        }
        public List<Views.KhachHang.DanhSachKhachHang.clsNganHang.Datum> LstNganHang
        {
            get { return _lstNganHang; }
            set { _lstNganHang = value; }
        }
        public List<Views.KhachHang.DanhSachKhachHang.clsDoanhThu.Datum> LstDoanhThu
        {
            get { return _lstDoanhThu; }
            set { _lstDoanhThu = value; }
        }
        public List<Views.KhachHang.DanhSachKhachHang.clsQuyMoNhanSu.Datum> LstQuyMoNhanSu
        {
            get { return _lstQuyMoNhanSu; }
            set { _lstQuyMoNhanSu = value; }
        }
        public List<Views.KhachHang.DanhSachKhachHang.clsXepHangKhachHang.Datum> LstXepHangKhachHang
        {
            get { return _lstXepHangKhachHang; }
            set { _lstXepHangKhachHang = value; }
        }
        public List<Views.KhachHang.DanhSachKhachHang.clsLoaiHinhKhachHang.Datum> ListLoaiHinhKH
        {
            get { return _listLoaiHinhKH; }
            set { _listLoaiHinhKH = value; }
        }
        public List<Views.KhachHang.DanhSachKhachHang.clsPhanLoaiKhachHang.Datum> ListPhanLoaiKH
        {
            get { return _listPhanLoaiKH; }
            set { _listPhanLoaiKH = value; }
        }
        public List<Views.KhachHang.DanhSachKhachHang.clsLinhVucKH.Datum> ListLinhVuc
        {
            get { return _listLinhVuc; }
            set { _listLinhVuc = value; }
        }
        public List<Views.KhachHang.DanhSachKhachHang.clsNganhNgheKH.Datum> ListNganhNghe
        {
            get { return _listNganhNghe; }
            set { _listNganhNghe = value; }
        }
        public List<Views.KhachHang.DanhSachKhachHang.clsTinhThanh.Datum> ListTinhThanh
        {
            get { return _listTinhThanh; }
            set { _listTinhThanh = value; }
        }
        /// <summary>
        /// Backing lists start empty, so a read before a constructor assigns them gets an empty
        /// list. The constructors then replace them with the caller's lists; a null argument
        /// replaces one with null.
        /// </summary>
        List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang> _lst = new List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang>();
        List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang> _lstSearchKH = new List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang>();
        /// <summary>
        /// Parent-group lookup. Its gr_name values are copied into cboNhomKhachHangCha in the same
        /// order.
        /// </summary>
        List<Views.KhachHang.NhomKhachHang.clsNhomKhachHangMacDinh.Datum> lstNhomKH = new List<Views.KhachHang.NhomKhachHang.clsNhomKhachHangMacDinh.Datum>();
        List<Views.KhachHang.TinhTrangKhachHang.clsTinhTrangKhachHang.Datum> _lstTT = new List<Views.KhachHang.TinhTrangKhachHang.clsTinhTrangKhachHang.Datum>();
        List<Views.KhachHang.DanhSachKhachHang.clsNguonKhachHang.Datum> _lstNguonKH = new List<Views.KhachHang.DanhSachKhachHang.clsNguonKhachHang.Datum>();
        List<Views.KhachHang.DanhSachKhachHang.clsNganHang.Datum> _lstNganHang = new List<Views.KhachHang.DanhSachKhachHang.clsNganHang.Datum>();
        List<Views.KhachHang.DanhSachKhachHang.clsDoanhThu.Datum> _lstDoanhThu = new List<Views.KhachHang.DanhSachKhachHang.clsDoanhThu.Datum>();
        List<Views.KhachHang.DanhSachKhachHang.clsQuyMoNhanSu.Datum> _lstQuyMoNhanSu = new List<Views.KhachHang.DanhSachKhachHang.clsQuyMoNhanSu.Datum>();
        List<Views.KhachHang.DanhSachKhachHang.clsXepHangKhachHang.Datum> _lstXepHangKhachHang = new List<Views.KhachHang.DanhSachKhachHang.clsXepHangKhachHang.Datum>();
        List<Views.KhachHang.DanhSachKhachHang.clsLoaiHinhKhachHang.Datum> _listLoaiHinhKH = new List<Views.KhachHang.DanhSachKhachHang.clsLoaiHinhKhachHang.Datum>();
        List<Views.KhachHang.DanhSachKhachHang.clsPhanLoaiKhachHang.Datum> _listPhanLoaiKH = new List<Views.KhachHang.DanhSachKhachHang.clsPhanLoaiKhachHang.Datum>();
        List<Views.KhachHang.DanhSachKhachHang.clsLinhVucKH.Datum> _listLinhVuc = new List<Views.KhachHang.DanhSachKhachHang.clsLinhVucKH.Datum>();
        List<Views.KhachHang.DanhSachKhachHang.clsNganhNgheKH.Datum> _listNganhNghe = new List<Views.KhachHang.DanhSachKhachHang.clsNganhNgheKH.Datum>();
        List<Views.KhachHang.DanhSachKhachHang.clsTinhThanh.Datum> _listTinhThanh = new List<Views.KhachHang.DanhSachKhachHang.clsTinhThanh.Datum>();

        /// <summary>
        /// Child-group lookup. The search handler matches a customer's group_id against gr_id here,
        /// and it also copies every gr_name into each customer's DanhSachNhomKH.
        /// </summary>
        List<Views.KhachHang.NhomKhachHang.clsNhomKHConMacDinh.Datum> lstNhomKHConMacDinh = new List<Views.KhachHang.NhomKhachHang.clsNhomKHConMacDinh.Datum>();
        private int TongSoTrang = 0;
        /// <summary>
        /// Employee lookup. It supplies the department filter for position "4", and the search
        /// handler uses it to turn employee ids in the results into names.
        /// </summary>
        private List<Views.KhachHang.NhomKhachHang.clsNhanVien.Item> _lstNV = new List<Views.KhachHang.NhomKhachHang.clsNhanVien.Item>();
        public List<Views.KhachHang.NhomKhachHang.clsNhanVien.Item> LstNV
        {
            get { return _lstNV; }
            set { _lstNV = value; }
        }

        public List<Views.KhachHang.NhomKhachHang.clsNhanVien.Item> LstNVThuocChucVu
        {
            get { return _lstNVThuocChucVu; }
            set { _lstNVThuocChucVu = value; }
        }
        List<Views.KhachHang.NhomKhachHang.clsNhanVien.Item> _lstNVThuocChucVu = new List<Views.KhachHang.NhomKhachHang.clsNhanVien.Item>();
        public List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang> lstKH2=new List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang>();
        List<Class.clsPhongBanThuocCongTy.Item> lstPhongBan = new List<Class.clsPhongBanThuocCongTy.Item>();


        /// <summary>
        /// Total row count as passed in by the caller. txtTongSoDong shows it until a successful
        /// search replaces it with the server's total.
        /// </summary>
        string TSDong = "";

        /// <summary>
        /// Drives loading: once started, it calls dispatcherTimer_Tick about once a second on the
        /// UI thread.
        /// </summary>
        System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
        List<string> lstNguonKHBoLoc = new List<string>();
        Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang _Kh = new Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang();
        public string MaKH = "";
        public string MoTa = "";
        public string NhanVienPhuTrach = "";
        public object Link = "";
        /// <summary>
        /// Builds the page from preloaded data for use inside the menu frame. The horizontal scroll
        /// bar is switched off here and switched back on by the first timer tick. lsvNguonKH is
        /// filled through Items, so its ItemsSource must stay unset in this path.
        /// </summary>
        public frmCustomerNhanVien(frmThanhMenuDoc main, DataLogin_Employee data,
            List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang> lstKhachHang,
            string TongSoDong, List<Views.KhachHang.DanhSachKhachHang.clsNguonKhachHang.Datum> lstNguonKhachHang,
            List<Views.KhachHang.NhomKhachHang.clsNhomKhachHangMacDinh.Datum> lstNhomKhachHang,
            List<Views.KhachHang.NhomKhachHang.clsNhomKHConMacDinh.Datum> lstNhomKHCon,
            List<Views.KhachHang.TinhTrangKhachHang.clsTinhTrangKhachHang.Datum> lstTinhTrang,
            List<Views.KhachHang.NhomKhachHang.clsNhanVien.Item> lstNhanVien,
            List<Views.KhachHang.DanhSachKhachHang.clsPhanLoaiKhachHang.Datum> listPLKH,
            List<Views.KhachHang.DanhSachKhachHang.clsLinhVucKH.Datum> listLVKH,
            List<Views.KhachHang.DanhSachKhachHang.clsLoaiHinhKhachHang.Datum> listLHKH,
            List<Views.KhachHang.DanhSachKhachHang.clsNganhNgheKH.Datum> listNNKH,
            List<Views.KhachHang.DanhSachKhachHang.clsTinhThanh.Datum> listTTH,
            List<Views.KhachHang.DanhSachKhachHang.clsNganHang.Datum> listNH,
            List<Views.KhachHang.DanhSachKhachHang.clsDoanhThu.Datum> listDT,
            List<Views.KhachHang.DanhSachKhachHang.clsQuyMoNhanSu.Datum> listQMNS,
            List<Views.KhachHang.DanhSachKhachHang.clsXepHangKhachHang.Datum> listXHKH,List<Class.clsPhongBanThuocCongTy.Item> lstPB)
        {
            InitializeComponent();
            // Clears lsvNguonKH first, so the source list holds exactly "Tất cả" followed by one
            // entry per source.
            lsvNguonKH.Items.Clear();
            Main = main;
            Main.scrollMain.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            LoadKH.Visibility = Visibility.Visible;
            this.DataContext = this;
            dt = data;
            TSDong = TongSoDong;
            lst = lstKhachHang;
            // lst and lstKH2 refer to the same list object, so a change made through one is seen
            // through the other.
            lstKH2 = lstKhachHang;
            lstPhongBan = lstPB;
            ///////////////
            lstNguonKH = lstNguonKhachHang;
            // "Tất cả" goes in first, so the source at index i of lstNguonKhachHang sits at index
            // i + 1 in the list view; with three sources, the third appears at index 3.
            lsvNguonKH.Items.Add("Tất cả");
            foreach (Views.KhachHang.DanhSachKhachHang.clsNguonKhachHang.Datum item in lstNguonKhachHang)
            {
                lsvNguonKH.Items.Add(item.value);
            }
            /////////////
            lstNhomKH = lstNhomKhachHang;
            // Only the child-group list is kept here. The child-group box gets no entries besides
            // "Tất cả" in this constructor.
            lstNhomKHConMacDinh = lstNhomKHCon;
            // Only gr_name goes into the box, and nothing precedes the names, so a name's index
            // matches its position in lstNhomKhachHang.
            foreach (Views.KhachHang.NhomKhachHang.clsNhomKhachHangMacDinh.Datum item in lstNhomKhachHang)
            {
                cboNhomKhachHangCha.Items.Add(item.gr_name);
            }
            /////////
            lstTT = lstTinhTrang;
            ///////////
            LstNV = lstNhanVien;
            /////////////
            if (data.position_id=="4")
            {
                // For position "4", every employee with the same dep_id as the logged-in user is
                // shown in both employee boxes as "(ep_id) ep_name - dep_name". Employees of other
                // departments are left out.
                foreach (var item in lstNhanVien)
                {
                    if (item.dep_id==data.dep_id)
                    {
                        cboNhanVienPhuTrach.Items.Add("(" + item.ep_id + ") " + item.ep_name + " - " + item.dep_name);
                        cboNhanVienTaoKhachHang.Items.Add("(" + item.ep_id + ") " + item.ep_name + " - " + item.dep_name);
                    }
                }
            }
            else if (data.position_id=="3")
            {
                // For position "3", only the logged-in employee is added, as "(ep_id) - ep_name".
                // Any other position adds no employee entries, which leaves just "Tất cả".
                cboNhanVienPhuTrach.Items.Add("(" + data.ep_id + ") - " + data.ep_name);
                cboNhanVienTaoKhachHang.Items.Add("(" + data.ep_id + ") - " + data.ep_name);
            }
            //------------------------
            LstNganHang = listNH;
            // The remaining lookups are only stored, for bindings and for other methods of the
            // page, and are not copied into any box here.
            LstDoanhThu = listDT;
            LstQuyMoNhanSu = listQMNS;
            LstXepHangKhachHang = listXHKH;
            ListLoaiHinhKH = listLHKH;
            ListPhanLoaiKH = listPLKH;
            ListLinhVuc = listLVKH;
            ListNganhNghe = listNNKH;
            ListTinhThanh = listTTH;
            //////////
            cboNhomKhachHangCha.Text = "Tất cả";
            cboNhomKhachHangCon.Text = "Tất cả";
            // "Tất cả" is appended after the group names, so it is the last entry in the parent
            // box and the only entry in the child box.
            cboNhomKhachHangCha.Items.Add("Tất cả");
            cboNhomKhachHangCon.Items.Add("Tất cả");
            /////////
            cboNhanVienPhuTrach.Text = "Tất cả";
            // Likewise appended after the employees, so the all option follows them in both
            // employee boxes.
            cboNhanVienPhuTrach.Items.Add("Tất cả");
            cboNhanVienTaoKhachHang.Text = "Tất cả";
            cboNhanVienTaoKhachHang.Items.Add("Tất cả");
            ///////////
            cboNguonKhachHang.Text = "Tất cả";
            //////////
            clsBien.listTinhTrang.Clear();
            //-------------
            btnPage1.Background = Brushes.BlueViolet;
            btnPage2.Background = Brushes.White;
            btnPage3.Background = Brushes.White;
            btnLui1.Visibility = Visibility.Hidden;
            btnDau.Visibility = Visibility.Hidden;
            btnLen1.Visibility = Visibility.Visible;
            btnCuoi.Visibility = Visibility.Visible;
            /////
            cboPhanTrang.Text = "10 bản ghi trên trang";
            // BanGhiTrenTrang holds the label of the current page size and starts at the 10-row choice shown
            // in the combo box.
            BanGhiTrenTrang = "10 bản ghi trên trang";
            // Five page sizes are offered, from 10 to 50 rows in steps of 10.
            cboPhanTrang.Items.Add("10 bản ghi trên trang");
            cboPhanTrang.Items.Add("20 bản ghi trên trang");
            cboPhanTrang.Items.Add("30 bản ghi trên trang");
            cboPhanTrang.Items.Add("40 bản ghi trên trang");
            cboPhanTrang.Items.Add("50 bản ghi trên trang");
            /////////
            txtTongSoDong.Text = TSDong;
            // The handler is attached before Start, so the first tick, about one second later and
            // after the constructor has returned, already reaches it.
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();
            dispatcherTimer.Start();
        }
        /// <summary>
        /// Overload used without a menu frame. It leaves Main unset, fills the source filter
        /// through lstNguonKHBoLoc, shows only ep_name for position "3", and leaves the page-size
        /// text unset. Its scroll-bar steps are skipped while Main is unset.
        /// </summary>
        public frmCustomerNhanVien(DataLogin_Employee data,
            List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang> lstKhachHang,
            string TongSoDong, List<Views.KhachHang.DanhSachKhachHang.clsNguonKhachHang.Datum> lstNguonKhachHang,
            List<Views.KhachHang.NhomKhachHang.clsNhomKhachHangMacDinh.Datum> lstNhomKhachHang,
            List<Views.KhachHang.NhomKhachHang.clsNhomKHConMacDinh.Datum> lstNhomKHCon,
            List<Views.KhachHang.TinhTrangKhachHang.clsTinhTrangKhachHang.Datum> lstTinhTrang,
            List<Views.KhachHang.NhomKhachHang.clsNhanVien.Item> lstNhanVien,
            List<Views.KhachHang.DanhSachKhachHang.clsPhanLoaiKhachHang.Datum> listPLKH,
            List<Views.KhachHang.DanhSachKhachHang.clsLinhVucKH.Datum> listLVKH,
            List<Views.KhachHang.DanhSachKhachHang.clsLoaiHinhKhachHang.Datum> listLHKH,
            List<Views.KhachHang.DanhSachKhachHang.clsNganhNgheKH.Datum> listNNKH,
            List<Views.KhachHang.DanhSachKhachHang.clsTinhThanh.Datum> listTTH,
            List<Views.KhachHang.DanhSachKhachHang.clsNganHang.Datum> listNH,
            List<Views.KhachHang.DanhSachKhachHang.clsDoanhThu.Datum> listDT,
            List<Views.KhachHang.DanhSachKhachHang.clsQuyMoNhanSu.Datum> listQMNS,
            List<Views.KhachHang.DanhSachKhachHang.clsXepHangKhachHang.Datum> listXHKH)
        {
            // Same setup as the first constructor apart from the differences listed in its
            // summary. lsvNguonKH.Items is not cleared here; the ItemsSource assignment below
            // relies on it being empty.
            InitializeComponent();
            LoadKH.Visibility = Visibility.Visible;
            this.DataContext = this;
            dt = data;
            TSDong = TongSoDong;
            lst = lstKhachHang;
            lstKH2 = lstKhachHang;
            ///////////////
            lstNguonKH = lstNguonKhachHang;
            foreach (Views.KhachHang.DanhSachKhachHang.clsNguonKhachHang.Datum item in lstNguonKhachHang)
            {
                // lstNguonKHBoLoc holds the display values, in the same order as
                // lstNguonKhachHang, after a leading "Tất cả".
                lstNguonKHBoLoc.Add(item.value);
            }
            // "Tất cả" goes into the list itself, because Items must be empty before ItemsSource
            // is set.
            lstNguonKHBoLoc.Insert(0, "Tất cả");
            lsvNguonKH.ItemsSource = lstNguonKHBoLoc;
            /////////////
            lstNhomKH = lstNhomKhachHang;
            lstNhomKHConMacDinh = lstNhomKHCon;
            foreach (Views.KhachHang.NhomKhachHang.clsNhomKhachHangMacDinh.Datum item in lstNhomKhachHang)
            {
                cboNhomKhachHangCha.Items.Add(item.gr_name);
            }
            /////////
            lstTT = lstTinhTrang;
            ///////////
            LstNV = lstNhanVien;
            /////////////
            if (data.position_id == "4")
            {
                foreach (var item in lstNhanVien)
                {
                    if (item.dep_id == data.dep_id)
                    {
                        cboNhanVienPhuTrach.Items.Add("(" +item.ep_id + ") "+item.ep_name + " - "+item.dep_name);
                        cboNhanVienTaoKhachHang.Items.Add("(" + item.ep_id + ") " + item.ep_name + " - " + item.dep_name);
                    }
                }
            }
            else if (data.position_id == "3")
            {
                // Only the bare name is added, so an entry here cannot be split back into an ep_id
                // the way the "(ep_id)" form of the other constructor can.
                cboNhanVienPhuTrach.Items.Add(data.ep_name);
                cboNhanVienTaoKhachHang.Items.Add(data.ep_name);
            }
            //------------------------
            LstNganHang = listNH;
            LstDoanhThu = listDT;
            LstQuyMoNhanSu = listQMNS;
            LstXepHangKhachHang = listXHKH;
            ListLoaiHinhKH = listLHKH;
            ListPhanLoaiKH = listPLKH;
            ListLinhVuc = listLVKH;
            ListNganhNghe = listNNKH;
            ListTinhThanh = listTTH;
            //////////
            cboNhomKhachHangCha.Text = "Tất cả";
            cboNhomKhachHangCon.Text = "Tất cả";
            cboNhomKhachHangCha.Items.Add("Tất cả");
            cboNhomKhachHangCon.Items.Add("Tất cả");
            /////////
            cboNhanVienPhuTrach.Text = "Tất cả";
            cboNhanVienPhuTrach.Items.Add("Tất cả");
            cboNhanVienTaoKhachHang.Text = "Tất cả";
            cboNhanVienTaoKhachHang.Items.Add("Tất cả");
            ///////////
            cboNguonKhachHang.Text = "Tất cả";
            //////////
            clsBien.listTinhTrang.Clear();
            //-------------
            btnPage1.Background = Brushes.BlueViolet;
            btnPage2.Background = Brushes.White;
            btnPage3.Background = Brushes.White;
            btnLui1.Visibility = Visibility.Hidden;
            btnDau.Visibility = Visibility.Hidden;
            btnLen1.Visibility = Visibility.Visible;
            btnCuoi.Visibility = Visibility.Visible;
            /////
            cboPhanTrang.Items.Add("10 bản ghi trên trang");
            cboPhanTrang.Items.Add("20 bản ghi trên trang");
            cboPhanTrang.Items.Add("30 bản ghi trên trang");
            cboPhanTrang.Items.Add("40 bản ghi trên trang");
            cboPhanTrang.Items.Add("50 bản ghi trên trang");
            /////////
            txtTongSoDong.Text = TSDong;
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            // Started once. The tick handler stops it only when loading throws.
            dispatcherTimer.Start();
        }

        /// <summary>
        /// Runs about once a second. It first restores the parent-group filter from the pin in
        /// clsBien.GhimNhomKHCha, ticking chkGhimNhom when a group is pinned, so the pin is
        /// reapplied on every tick. It then reloads the customers through one of two paths.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // An empty pin means no group is pinned, so the box falls back to "Tất cả".
            // chkGhimNhom is left as it is in that case.
            if (clsBien.GhimNhomKHCha=="")
            {
                cboNhomKhachHangCha.Text = "Tất cả";
            }
            else
            {
                cboNhomKhachHangCha.Text = clsBien.GhimNhomKHCha;
                chkGhimNhom.IsChecked = true;
            }
            try
            {
            // clsBien.DanhSachKH picks the path: true runs LocKhachHang, false runs
            // LoadDataKhachHang with the logged-in employee's data.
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
                // A failed load stops the retries and the loading indicator, and is shown once.
                dispatcherTimer.Stop();
                LoadKH.Visibility = Visibility.Hidden;
                MessageBox.Show(ex.Message);
            }
            // Re-enables the horizontal scroll bar that the first constructor turned off once the
            // page has had a tick to load. The overload without a menu frame has no scroll bar.
            if (Main != null)
                Main.scrollMain.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
        }
        List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang> lstKHTrang1 = new List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang>();
        List < Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang > kh = new List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang>();
        /// <summary>
        /// Holds the current page-size label. The first constructor sets it; the overload leaves it
        /// as this empty string.
        /// </summary>
        string BanGhiTrenTrang = "";
        /// <summary>
        /// Searches customers on the server by the text in tbSearch and shows the matches in dgv.
        /// It waits on .Result for the reply. It then swaps each customer's group, status, source
        /// and employee ids for display names from the lookup lists the constructor stored, and
        /// gives each customer fresh option lists.
        /// </summary>
        private void btnTimKiem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // lstSearchKH is replaced before the request, so after a failed search it is empty
            // while dgv stays bound to whatever it showed before.
            lstSearchKH = new List<Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang>();
            try
            {
                using (var client = new HttpClient())
                {
                    // EscapeDataString percent-encodes reserved characters in the query, so a
                    // space in the search text is sent as %20. A null Text becomes an empty search
                    // value.
                    string url = Properties.Resources.URL + "listCustomer?search=" + Uri.EscapeDataString(tbSearch.Text ?? "");
                    // The token is sent in the Authorization header exactly as stored, with no
                    // scheme word in front.
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var res = client.GetAsync(url);
                    // Reading .Result on both the request and the body waits for each to finish. A
                    // network or JSON error raised here goes to the catch below.
                    var dataObj = JsonConvert.DeserializeObject<Views.KhachHang.DanhSachKhachHang.clsKhachHang.Root>(res.Result.Content.ReadAsStringAsync().Result);
                    // A null result, such as from an empty body, leaves the total and the grid
                    // unchanged.
                    if (dataObj != null)
                    {
                        // The server's total replaces the count that was passed into the
                        // constructor.
                        txtTongSoDong.Text = dataObj.total.ToString();
                        // A null data list throws here, and the catch below reports it.
                        foreach (Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang item in dataObj.data)
                        {
                            // Turns the child-group id into its name. When nothing matches, the
                            // raw id stays.
                            foreach (Views.KhachHang.NhomKhachHang.clsNhomKHConMacDinh.Datum item1 in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == item1.gr_id)
                                {
                                    item.group_id = item1.gr_name;
                                }
                            }
                            ////////
                            
                            foreach (Views.KhachHang.TinhTrangKhachHang.clsTinhTrangKhachHang.Datum item1 in lstTT)
                            {
                                // Replaces the status id with its name. The "0" fallback sits
                                // inside this loop, so with an empty lstTT a status of "0" stays
                                // "0". After a match, later entries compare the name with stt_id
                                // and no longer match.
                                if (item.status == item1.stt_id)
                                {
                                    item.status = item1.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            ////////
                            foreach (Views.KhachHang.DanhSachKhachHang.clsNguonKhachHang.Datum item1 in lstNguonKH)
                            {
                                // Source ids are compared as text, so id 3 matches resoure "3".
                                // The "0" fallback works the same way as for status and needs a
                                // non-empty lstNguonKH.
                                if (item1.id.ToString() == item.resoure)
                                {
                                    item.resoure = item1.value;
                                }
                                else if (item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                }
                            }
                            //---------
                            item.DanhSachNguonKH = new List<string>();
                            // The option lists are rebuilt for every customer, each in lookup
                            // order: statuses with status 1, all child groups, and all sources.
                            item.DanhSachNhomKH = new List<string>();
                            item.DanhSachTinhTrang = new List<string>();
                            foreach (var item1 in lstTT)
                            {
                                // Only statuses whose status field is 1 are offered. The others
                                // are still used for the name lookup above.
                                if (item1.status==1)
                                {
                                    item.DanhSachTinhTrang.Add(item1.stt_name);
                                }
                            }
                            // Every customer gets the full child-group list, whatever group it
                            // belongs to.
                            foreach (var item1 in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(item1.gr_name);
                            }
                            foreach (var item1 in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(item1.value);
                            }
                            //--------
                            foreach (var item1 in LstNV)
                            {
                                // The three checks are independent, so one employee can fill
                                // several fields. A field that has already become a name no longer
                                // matches any ep_id.
                                if (item.user_create_id==item1.ep_id)
                                {
                                    item.user_create_id = item1.ep_name;
                                }
                                if (item.user_handing_over_work == item1.ep_id)
                                {
                                    item.user_handing_over_work = item1.ep_name;
                                }
                                if (item.emp_id==item1.ep_id)
                                {
                                    item.emp_id = item1.ep_name;
                                }
                            }
                            //-------
                            if (item.user_create_id == "0" || item.user_create_id == null)
                            {
                                // Unlike status and source, these fallbacks run after the loop, so
                                // "0" or null becomes "Chưa cập nhật" even when LstNV is empty.
                                item.user_create_id = "Chưa cập nhật";
                            }
                            if (item.user_handing_over_work=="0" || item.user_handing_over_work==null)
                            {
                                item.user_handing_over_work = "Chưa cập nhật";
                            }
                            if (item.emp_id=="0" || item.emp_id==null)
                            {
                                item.emp_id = "Chưa cập nhật";
                            }
                            // Customers are added in the order the server returned them.
                            lstSearchKH.Add(item);
                        }
                        // Binding a new list object makes the grid show exactly the search
                        // results, in place of its earlier contents.
                        dgv.ItemsSource = lstSearchKH;
                    }
                }
            }
            catch (Exception ex)
            {
                // Request, parsing and mapping errors all end up here. Only the message is shown,
                // and the total and grid keep their earlier values unless the total was already
                // set.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
