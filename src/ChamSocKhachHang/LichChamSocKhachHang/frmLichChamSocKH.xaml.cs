/*
 * A WPF window; its constructor does nothing but load the XAML content.
 */
using System.Windows;

namespace AppCRM.Views.ChamSocKhachHang.LichChamSocKhachHang
{
    public partial class frmLichChamSocKH : Window
    {
        public frmLichChamSocKH()
        {
            InitializeComponent();
        }
    }
}
