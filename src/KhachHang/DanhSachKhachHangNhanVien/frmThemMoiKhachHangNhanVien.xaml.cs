/*
 * Declares a WPF window whose constructor takes the frmThanhMenuDoc form, a title string, one
 * clsKhachHang.KhachHang, a TongSoDong string, the employee login data and lookup lists of many
 * clsXxx types, and then runs InitializeComponent to build the window from its XAML.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using System.Collections.Generic;
using System.Windows;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien
{
    public partial class frmThemMoiKhachHangNhanVien : Window
    {
        public frmThemMoiKhachHangNhanVien(frmThanhMenuDoc main, string TieuDe, clsKhachHang.KhachHang khachHang, List<clsNhanVien.Item> lstNhanVien,
            List<clsTinhTrangKhachHang.Datum> lstTinhTrang, List<clsNhomKHConMacDinh.Datum> lstNhomKHCon, List<clsNhomKhachHangMacDinh.Datum> lstNhomKH,
            DataLogin_Employee data, List<clsNguonKhachHang.Datum> lstNguonKH, List<clsKhachHang.KhachHang> lstKhachHang, string TongSoDong,
            List<clsNganHang.Datum> listNH, List<clsDoanhThu.Datum> listDT, List<clsQuyMoNhanSu.Datum> listQMNS, List<clsXepHangKhachHang.Datum> listXHKH,
            List<clsLoaiHinhKhachHang.Datum> listLHKH, List<clsPhanLoaiKhachHang.Datum> listPLKH, List<clsLinhVucKH.Datum> listLVKH,
            List<clsNganhNgheKH.Datum> listNNKH, List<clsTinhThanh.Datum> listTTH, List<Class.clsPhongBanThuocCongTy.Item> lstPB)
        {
            // Loads the XAML, which defines only an empty grid.
            InitializeComponent();
        }
    }
}
