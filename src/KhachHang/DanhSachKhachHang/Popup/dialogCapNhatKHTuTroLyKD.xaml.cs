using AppCRM.Model.APIEntity;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang.Popup
{
    /// <summary>
    /// A popup shown in the main window's pnlShowPopup; it closes itself as PopUpThongBao does.
    /// </summary>
    public partial class dialogCapNhatKHTuTroLyKD : UserControl
    {
        public dialogCapNhatKHTuTroLyKD(frmCustomer frm, string MaKH, List<clsTinhTrangKhachHang.Datum> lstTT, List<clsNguonKhachHang.Datum> lstNguonKH,
            List<clsNhomKhachHangMacDinh.Datum> lstNhomKH, List<clsNhomKHConMacDinh.Datum> lstNhomKHCon, DataLogin_Company data)
        {
            InitializeComponent();
        }

        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        private void btnDong_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }
    }
}
