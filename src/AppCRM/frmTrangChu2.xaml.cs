using System.Windows;
using System.Windows.Input;

namespace AppCRM
{
    /// <summary>
    /// Interaction logic for frmTrangChu2.xaml. The start window: it offers sign-in as a company
    /// or as an employee, and is shown again on log out.
    /// </summary>
    public partial class frmTrangChu2 : Window
    {
        public frmTrangChu2()
        {
            InitializeComponent();
            // The app ends when the start window that is on screen closes.
            Application.Current.MainWindow = this;
        }

        /// <summary>
        /// 1 shows the window maximised, 0 normal.
        /// </summary>
        public int IsFull
        {
            get { return WindowState == WindowState.Maximized ? 1 : 0; }
            set { WindowState = value == 1 ? WindowState.Maximized : WindowState.Normal; }
        }

        private void btnCongTy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MoDangNhap(Login.LoginWindow.CongTy);
        }

        private void btnNhanVien_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MoDangNhap(Login.LoginWindow.NhanVien);
        }

        private void MoDangNhap(string LoaiTaiKhoan)
        {
            // The sign-in window takes this window's place and size; log out copies them back.
            Login.LoginWindow lg = new Login.LoginWindow(this, LoaiTaiKhoan);
            lg.Width = ActualWidth;
            lg.Height = ActualHeight;
            lg.Left = Left;
            lg.Top = Top;
            lg.Show();
            Hide();
        }
    }
}
