/*
 * A plain WPF window whose constructor just builds its XAML layout.
 */
using System.Windows;

namespace AppCRM.Views.ChamSocKhachHang.LichHen
{
    public partial class frmLichHen : Window
    {
        public frmLichHen()
        {
            InitializeComponent();
        }
    }
}
