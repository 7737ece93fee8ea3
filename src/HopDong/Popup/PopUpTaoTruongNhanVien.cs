/*
 * Passes the employee page's field list, search word and position list to the base constructor,
 * along with a callback. The callback stores the list it receives on the page and rebinds
 * lsvTruongThayDoi.
 */
using AppCRM.ViewsCongTy.HopDong.Popup;

namespace AppCRM.Views.HopDong.Popup
{
    /// <summary>
    /// PopUpTaoTruong for the employee's contract page.
    /// </summary>
    public class PopUpTaoTruongNhanVien : PopUpTaoTruong
    {
        public PopUpTaoTruongNhanVien(ThemMoiHopDongNhanVien frm, string TieuDe, string TenTruong, string IdTruong)
            : base(TieuDe, TenTruong, IdTruong, frm.lstTruongThayDoi, frm.TuTimKiem, frm.lstTuTimKiem, lst =>
            {
                frm.lstTruongThayDoi = lst;
                frm.lsvTruongThayDoi.ItemsSource = lst;
            })
        {
        }
    }
}
