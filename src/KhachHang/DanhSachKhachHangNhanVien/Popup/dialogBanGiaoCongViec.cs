using AppCRM.Model.APIEntity;
using AppCRM.Tool;
using AppCRM.Views.KhachHang.NhomKhachHang;
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien.Popup
{
    /// <summary>
    /// The hand-over popup for the selected customer, shown in the main window's pnlShowPopup.
    /// Only its title is known; it closes itself as PopUpThongBao does.
    /// </summary>
    public class dialogBanGiaoCongViec : PopUpThongBao
    {
        public dialogBanGiaoCongViec(frmCustomerNhanVien frm, DataLogin_Employee data, List<clsNhanVien.Item> lstNhanVien, string NhanVienPhuTrach, string MaKH)
            : base("Bàn giao công việc")
        {
        }
    }
}
