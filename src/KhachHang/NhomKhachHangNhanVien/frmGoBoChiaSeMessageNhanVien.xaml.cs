/*
 * WPF window whose code-behind loads its XAML-defined layout, and whose only action is closing
 * itself when the left mouse button is released over the tblHuy element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.Views.KhachHang.NhomKhachHangNhanVien
{
    /// <summary>
    /// Interaction logic for frmGoBoChiaSeMessageNhanVien.xaml
    /// </summary>
    public partial class frmGoBoChiaSeMessageNhanVien : Window
    {
        public frmGoBoChiaSeMessageNhanVien()
        {
            // Builds the visual tree from the paired XAML, so named elements and their mouse
            // handlers exist only after this call.
            InitializeComponent();
        }

        private void tblHuy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A closed WPF window cannot be shown again, so a caller needs a new instance to
            // display it again.
            this.Close();
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void btnHuy_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void btnHuy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
