using AppCRM.Model.APIEntity;
using AppCRM.Tool;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien.Popup
{
    /// <summary>
    /// The employee's quick-update popup opened from a customer's phone number, shown in the
    /// main window's pnlShowPopup. Only its title is known; it closes itself as PopUpThongBao does.
    /// </summary>
    public class dialogCapNhatKhachHangTuKDNhanVien : PopUpThongBao
    {
        public dialogCapNhatKhachHangTuKDNhanVien(frmCustomerNhanVien frm, string MaKH, List<clsTinhTrangKhachHang.Datum> lstTT, List<clsNguonKhachHang.Datum> lstNguonKH,
            List<clsNhomKhachHangMacDinh.Datum> lstNhomKH, List<clsNhomKHConMacDinh.Datum> lstNhomKHCon, DataLogin_Employee data)
            : base("Cập nhật khách hàng từ trợ lý kinh doanh")
        {
        }
    }
}
