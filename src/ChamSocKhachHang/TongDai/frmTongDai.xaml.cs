/*
 * A WPF window built from XAML; its constructor takes the company main window.
 */
using System.Windows;

namespace AppCRM.Views.ChamSocKhachHang.TongDai
{
    public partial class frmTongDai : Window
    {
        public frmTongDai(frmTrangChuSauDangNhapCongTy main)
        {
            InitializeComponent();
        }
    }
}
