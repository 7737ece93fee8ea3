using AppCRM.Model.APIEntity;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.DanhSachKhachHang.ChiTietKhachHang;
using AppCRM.Views.KhachHang.NhomKhachHang;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien
{
    /// <summary>
    /// Interaction logic for frmChiTietKhachHangNhanVien.xaml. Shows one customer as the list
    /// row holds it (ids already turned into names) and opens that customer's contacts.
    /// </summary>
    public partial class frmChiTietKhachHangNhanVien : Window
    {
        string MaKH = "";

        public frmChiTietKhachHangNhanVien(frmThanhMenuDoc main, clsKhachHang.KhachHang khachHang, DataLogin_Employee data, List<clsNhanVien.Item> lstNhanVien, List<Class.clsPhongBanThuocCongTy.Item> lstPhongBan)
        {
            InitializeComponent();
            // The content is moved into the list page, so the customer is set on the content
            // itself rather than on this window.
            ((FrameworkElement)Content).DataContext = khachHang;
            MaKH = khachHang.cus_id;
        }

        private void btnLienHe_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            frmLienHe frm = new frmLienHe(MaKH);
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            frm.Close();
            pnlHienThi.Children.Add(uiElement);
        }
    }
}
