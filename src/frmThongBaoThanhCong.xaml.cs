/*
 * Window code-behind that loads its XAML layout and closes the window itself, rather than hiding
 * it, once btnDong gets a left mouse button release.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace AppCRM.Views
{
    /// <summary>
    /// Interaction logic for frmThongBaoThanhCong.xaml
    /// </summary>
    public partial class frmThongBaoThanhCong : Window
    {
        public frmThongBaoThanhCong()
        {
            InitializeComponent();
        }

        private void btnDong_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
