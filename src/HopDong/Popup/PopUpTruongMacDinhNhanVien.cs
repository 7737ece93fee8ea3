/*
 * Calls the protected base constructor with the employee page's lists and search word. Its
 * callback stores the returned copy on the page and rebinds the page's list view.
 */
using AppCRM.ViewsCongTy.HopDong.Popup;

namespace AppCRM.Views.HopDong.Popup
{
    /// <summary>
    /// PopUpTruongMacDinh for the employee's contract page.
    /// </summary>
    public class PopUpTruongMacDinhNhanVien : PopUpTruongMacDinh
    {
        public PopUpTruongMacDinhNhanVien(ThemMoiHopDongNhanVien frm)
            : base(frm.lstTruongThayDoi, frm.TuTimKiem, frm.lstTuTimKiem, lst =>
            {
                frm.lstTruongThayDoi = lst;
                frm.lsvTruongThayDoi.ItemsSource = lst;
            })
        {
        }
    }
}
