/*
 * Binds the shared PageDSHopDong list to an employee login and to the frmThanhMenuDoc host.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Views.HopDong;
using System.Collections.Generic;

namespace AppCRM.Views.NhanVien.HopDong
{
    /// <summary>
    /// The employee's contract list: PageDSHopDong's page, opening ThemMoiHopDongNhanVien.
    /// </summary>
    public class PageDSHopDongNhanVien : PageDSHopDong
    {
        /// <summary>
        /// The lambda captures main and data, so each call builds a fresh ThemMoiHopDongNhanVien
        /// from the given id, link and name and shows it through main.HienThi.
        /// </summary>
        public PageDSHopDongNhanVien(frmThanhMenuDoc main, List<clsHopDong.Datum> lstHopDong, DataLogin_Employee data, string TongSoDong)
            : base(lstHopDong, TongSoDong, (id, link, name) => main.HienThi(new ThemMoiHopDongNhanVien(id, main, data, link, name)))
        {
        }
    }
}
