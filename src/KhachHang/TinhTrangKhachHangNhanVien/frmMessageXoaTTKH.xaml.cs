/*
 * Confirmation window that deletes one customer status by id under an employee login. Confirm
 * posts the id with the employee token to the delete endpoint and then closes. Cancel and close
 * simply close the window.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Properties;
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.Views.KhachHang.TinhTrangKhachHangNhanVien
{
    /// <summary>
    /// Interaction logic for frmMessageXoaTTKHNhanVien.xaml
    /// </summary>
    public partial class frmMessageXoaTTKHNhanVien : Window
    {
        public frmMessageXoaTTKHNhanVien(string MaTT, DataLogin_Employee data)
        {
            InitializeComponent();
            MaTinhTrang = MaTT;
            dt = data;
        }

        private void btnHuy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnDongY_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            using (var w = new WebClient())
            {
                w.Headers.Add("Authorization", dt.token);
                w.QueryString.Add("id", MaTinhTrang);
                // UploadValues blocks until the server answers; if it throws, the exception leaves
                // the handler and the Close below is not reached.
                w.UploadValues(new Uri(AppCRM.Properties.Resources.URL + "deleteStatusCustomer"), "POST", w.QueryString);
            }
            this.Close();
        }
        string MaTinhTrang = "";

        DataLogin_Employee dt;

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
