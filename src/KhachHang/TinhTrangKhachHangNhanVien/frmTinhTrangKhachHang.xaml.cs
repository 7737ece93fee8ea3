/*
 * Lists customer statuses on a Page for an employee login. The list comes from
 * frmThanhMenuDoc.LayDuLieu, given the listStatusCustomer address and the employee's token, and
 * its data list is bound to dgv; the delete handler hands the clicked row's stt_id and the login
 * data to the dialog.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.Views.KhachHang.TinhTrangKhachHangNhanVien
{
    /// <summary>
    /// Interaction logic for frmTinhTrangKhachHangNhanVien.xaml. Lists the customer statuses;
    /// deleting one asks through frmMessageXoaTTKHNhanVien, and the list reloads after.
    /// </summary>
    public partial class frmTinhTrangKhachHangNhanVien : Page
    {
        DataLogin_Employee dt;

        public frmTinhTrangKhachHangNhanVien(DataLogin_Employee data)
        {
            InitializeComponent();
            dt = data;
            LoadDataTinhTrangKhachHang();
        }

        private void LoadDataTinhTrangKhachHang()
        {
            clsTinhTrangKhachHang.Root dataTrangThai = frmThanhMenuDoc.LayDuLieu<clsTinhTrangKhachHang.Root>(Properties.Resources.URL + "listStatusCustomer", dt.token);
            // A null result leaves whatever list the grid already shows.
            if (dataTrangThai != null)
            {
                dgv.ItemsSource = dataTrangThai.data;
            }
        }

        private void btnXoa_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The cast assumes the clicked element's DataContext is a status row; any other object
            // throws InvalidCastException.
            clsTinhTrangKhachHang.Datum tinhtrang = (clsTinhTrangKhachHang.Datum)((FrameworkElement)sender).DataContext;
            // ShowDialog blocks until the dialog closes, so the reload below runs afterwards,
            // whether or not anything was deleted.
            new frmMessageXoaTTKHNhanVien(tinhtrang.stt_id, dt).ShowDialog();
            LoadDataTinhTrangKhachHang();
        }
    }
}
