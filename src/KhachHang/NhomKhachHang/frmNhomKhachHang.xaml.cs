/*
 * A WPF window given the company sign-in data and main window; construction only loads XAML.
 */
using AppCRM.Model.APIEntity;
using System.Windows;

namespace AppCRM.Views.KhachHang.NhomKhachHang
{
    public partial class frmNhomKhachHang : Window
    {
        public frmNhomKhachHang(DataLogin_Company data, frmTrangChuSauDangNhapCongTy main)
        {
            InitializeComponent();
        }
    }
}
