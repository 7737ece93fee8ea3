/*
 * Shows a company's customer statuses in a grid and opens an editor dialog for one. The
 * constructor stores the login data before loading, because the load reads dt.token and both
 * button handlers pass dt on. The load makes one GET to listStatusCustomer under the configured
 * base URL, deserializes the body with Newtonsoft into clsTinhTrangKhachHang.Root and binds its
 * data list to dgv. Adding passes null as the status to frmThemMoiTinhTrangKH; editing passes the
 * clicked row's Datum.
 */
using AppCRM.Model.APIEntity;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace AppCRM.Views.KhachHang.TinhTrangKhachHang
{
    /// <summary>
    /// Interaction logic for frmTinhTrangKhachHang.xaml. Lists the company's customer statuses;
    /// adding or editing one opens frmThemMoiTinhTrangKH, and the page is rebuilt after it closes.
    /// </summary>
    public partial class frmTinhTrangKhachHang : Window
    {
        DataLogin_Company dt;
        frmTrangChuSauDangNhapCongTy Main;

        public frmTinhTrangKhachHang(string TenCongTy, DataLogin_Company data, frmTrangChuSauDangNhapCongTy main)
        {
            InitializeComponent();
            textTenCongTy.Text = TenCongTy;
            dt = data;
            Main = main;
            LoadDataTinhTrangKhachHang();
        }

        private void LoadDataTinhTrangKhachHang()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "listStatusCustomer";
                    // The token is sent as the whole Authorization value, with no scheme prefix.
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    // Waits synchronously on both the request and the body read, so a network
                    // failure surfaces here as an AggregateException that the catch shows.
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    // The status code is not checked, so an error response's body is parsed the
                    // same way; an empty or null body yields null.
                    clsTinhTrangKhachHang.Root dataTrangThai = JsonConvert.DeserializeObject<clsTinhTrangKhachHang.Root>(strReturnData);
                    if (dataTrangThai != null)
                    {
                        dgv.ItemsSource = dataTrangThai.data;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnThemMoi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            new frmThemMoiTinhTrangKH(dt, "Thêm mới tình trạng khách hàng", null).ShowDialog();
            Main.LoadFormTinhTrangKhachHang();
        }

        private void btnChinhSua_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The cast assumes the clicked element's DataContext is a status row; any other object
            // throws InvalidCastException.
            clsTinhTrangKhachHang.Datum tinhtrang = (clsTinhTrangKhachHang.Datum)((FrameworkElement)sender).DataContext;
            new frmThemMoiTinhTrangKH(dt, "Chỉnh sửa tình trạng khách hàng", tinhtrang).ShowDialog();
            Main.LoadFormTinhTrangKhachHang();
        }
    }
}
