/*
 * Declares a WPF window whose constructor takes the company home form, lists of clsNguonKhachHang,
 * clsNhomKHConMacDinh, clsNhomKhachHangMacDinh, clsNhanVien and clsTinhTrangKhachHang entries and
 * the company login data, then builds the window from its XAML.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using System.Collections.Generic;
using System.Windows;

namespace AppCRM.Views.KhachHang.NhapLieu
{
    public partial class frmThemKhachHang : Window
    {
        public frmThemKhachHang(frmTrangChuSauDangNhapCongTy main, List<clsNguonKhachHang.Datum> lstNguonKH, List<clsNhomKHConMacDinh.Datum> lstNhomKHCon, List<clsNhomKhachHangMacDinh.Datum> lstNhomKH, List<clsNhanVien.Item> lstNhanVien, List<clsTinhTrangKhachHang.Datum> lstTinhTrang, DataLogin_Company data)
        {
            // Loads the XAML, which defines only an empty grid.
            InitializeComponent();
        }
    }
}
