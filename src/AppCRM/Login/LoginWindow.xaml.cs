/*
 * Sends the account, password and type to Settings.Default.LoginURL and reads the reply as a
 * company or an employee record, depending on the type the caller chose. On success LuuToken
 * stores the token, marks the window as signed in and hides it before the next main window is
 * built around this instance. Window_Closed reads the same flag, so only a close without a sign-in
 * shows WinMain again.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Properties;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Windows;
using System.Windows.Input;

namespace AppCRM.Login
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml. Signs a company or an employee in and opens the
    /// main window; the start window (WinMain) is shown again if this one is closed instead.
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Sent as the type field and compared with LoaiTaiKhoan; any value other than CongTy takes
        /// the employee paths.
        /// </summary>
        public const string CongTy = "1";
        public const string NhanVien = "2";

        /// <summary>
        /// A single envelope serves both reply shapes. Only data is read, and a reply without that
        /// key leaves it null.
        /// </summary>
        class KetQuaDangNhap<T>
        {
            public T data { get; set; }
        }

        string LoaiTaiKhoan = "";
        /// <summary>
        /// Set only in LuuToken, after a token is stored; Window_Closed reads it to tell a sign-in
        /// from a plain close.
        /// </summary>
        bool DaDangNhap = false;

        public frmTrangChu2 WinMain { get; set; }

        /// <summary>
        /// Copied from WinMain here and copied back to it by the employee window when that window
        /// closes.
        /// </summary>
        public int IsFull { get; set; }

        public LoginWindow(frmTrangChu2 main, string Loai)
        {
            InitializeComponent();
            WinMain = main;
            IsFull = main.IsFull;
            LoaiTaiKhoan = Loai;
            if (Loai == CongTy)
            {
                textTieuDe.Text = "Đăng nhập tài khoản công ty";
            }
            else
            {
                textTieuDe.Text = "Đăng nhập tài khoản nhân viên";
            }
        }

        private void btnDangNhap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Both fields must be non-empty. Text made only of spaces passes this check and is
            // sent unchanged.
            if (tb_TaiKhoan.Text == "" || tb_MatKhau.Password == "")
            {
                MessageBox.Show("Bạn chưa nhập tài khoản hoặc mật khẩu");
                return;
            }
            string response = "";
            try
            {
                // Each click uses a new WebClient, disposed after its single upload.
                using (WebClient wc = new WebClient())
                {
                    // The three values are gathered in wc.QueryString and handed to UploadValues,
                    // which posts them as a form.
                    wc.QueryString.Add("account", tb_TaiKhoan.Text);
                    wc.QueryString.Add("password", tb_MatKhau.Password);
                    wc.QueryString.Add("type", LoaiTaiKhoan);
                    // UploadValues blocks the UI thread until the server answers or fails.
                    byte[] html = wc.UploadValues(new Uri(Settings.Default.LoginURL), wc.QueryString);
                    response = System.Text.Encoding.UTF8.GetString(html);
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
            // A failed request leaves response empty, and DocDuLieu then handles it like a refused
            // login.
            if (LoaiTaiKhoan == CongTy)
            {
                DataLogin_Company dataCompany = DocDuLieu<DataLogin_Company>(response);
                if (dataCompany != null)
                {
                    // The token is saved before the next window is built, so
                    // Settings.Default.Token already holds it when that window starts.
                    LuuToken(dataCompany.token);
                    new frmTrangChuSauDangNhapCongTy(dataCompany, null, this).Show();
                }
            }
            else
            {
                DataLogin_Employee dataEmployee = DocDuLieu<DataLogin_Employee>(response);
                if (dataEmployee != null)
                {
                    LuuToken(dataEmployee.token);
                    new frmThanhMenuDoc(dataEmployee, this).Show();
                }
            }
        }

        /// <summary>
        /// Reads the sign-in reply. An empty or refused reply shows a message and gives null, so
        /// the window stays open.
        /// </summary>
        private T DocDuLieu<T>(string response) where T : class
        {
            KetQuaDangNhap<T> ketQua = JsonConvert.DeserializeObject<KetQuaDangNhap<T>>(response);
            if (ketQua == null || ketQua.data == null)
            {
                MessageBox.Show("Tài khoản hoặc mật khẩu không đúng");
                return null;
            }
            return ketQua.data;
        }

        private void LuuToken(string token)
        {
            // Save writes the token to the user settings, so it is still there after the
            // application restarts.
            Settings.Default.Token = token;
            Settings.Default.Save();
            // The flag is set before Hide, so a later close of this hidden window does not bring
            // WinMain back.
            DaDangNhap = true;
            // Hide is used rather than Close because the employee window keeps this instance as
            // WinLogin and later reads its size, position and IsFull.
            Hide();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (!DaDangNhap)
            {
                WinMain.Show();
            }
        }
    }
}
