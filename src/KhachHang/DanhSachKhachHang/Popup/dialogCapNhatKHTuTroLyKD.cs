using AppCRM.Model.APIEntity;
using AppCRM.Tool;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang.Popup
{
    /// <summary>
    /// The quick-update popup opened from a customer's phone number, shown in the main window's
    /// pnlShowPopup. Only its title is known; it closes itself as PopUpThongBao does.
    /// </summary>
    public class dialogCapNhatKHTuTroLyKD : PopUpThongBao
    {
        public dialogCapNhatKHTuTroLyKD(frmCustomer frm, string MaKH, List<clsTinhTrangKhachHang.Datum> lstTT, List<clsNguonKhachHang.Datum> lstNguonKH,
            List<clsNhomKhachHangMacDinh.Datum> lstNhomKH, List<clsNhomKHConMacDinh.Datum> lstNhomKHCon, DataLogin_Company data)
            : base("Cập nhật khách hàng từ trợ lý kinh doanh")
        {
        }
    }
}
