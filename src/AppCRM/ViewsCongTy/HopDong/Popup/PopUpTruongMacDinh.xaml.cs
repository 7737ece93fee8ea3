/*
 * The page's field list, search word and ticked positions are captured once, when the popup is
 * built. Saving appends one entry to the captured list and passes a copy to the callback, which
 * stores it on the page and rebinds the page's list view. Save, cancel and a click on the backdrop
 * all end by hiding the popup.
 */
using AppCRM.Views.HopDong;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.ViewsCongTy.HopDong.Popup
{
    /// <summary>
    /// Interaction logic for PopUpTruongMacDinh.xaml. Picks a default field for the searched word
    /// at the ticked places and hands it back into the contract page's lstTruongThayDoi.
    /// </summary>
    public partial class PopUpTruongMacDinh : UserControl
    {
        List<clsTruongThayDoi.Data> lstTruongThayDoi;
        string TuTimKiem = "";
        string ViTriThayDoi = "";
        Action<List<clsTruongThayDoi.Data>> CapNhat;

        /// <summary>
        /// The page's list object itself is passed in, not a copy, so the Add in the save handler
        /// changes the page's current list before the callback replaces it.
        /// </summary>
        public PopUpTruongMacDinh(ThemMoiHopDong frm)
            : this(frm.lstTruongThayDoi, frm.TuTimKiem, frm.lstTuTimKiem, lst =>
            {
                frm.lstTruongThayDoi = lst;
                frm.lsvTruongThayDoi.ItemsSource = lst;
            })
        {
        }

        /// <summary>
        /// Protected so that the employee variants can supply their own page's lists and callback.
        /// </summary>
        protected PopUpTruongMacDinh(List<clsTruongThayDoi.Data> lstTruong, string tuTimKiem, List<string> lstViTri, Action<List<clsTruongThayDoi.Data>> capNhat)
        {
            InitializeComponent();
            lstTruongThayDoi = lstTruong;
            TuTimKiem = tuTimKiem;
            // The positions become one comma-joined string: "3" and "7" give "3,7", and an empty
            // list gives an empty string.
            ViTriThayDoi = string.Join(",", lstViTri);
            CapNhat = capNhat;
        }

        private void btnLuu_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // When nothing is selected, or the item is not a string, nothing is added and the
            // popup only hides.
            string truongMacDinh = lsvTruongMacDinh.SelectedItem as string;
            if (truongMacDinh != null)
            {
                lstTruongThayDoi.Add(new clsTruongThayDoi.Data() { IdTruong = Guid.NewGuid().ToString(), TenTruong = truongMacDinh, TuTK = TuTimKiem, ViTriThayDoi = ViTriThayDoi, TruongMacDinh = truongMacDinh });
                // ToList gives a new list object, so assigning it as ItemsSource makes the list
                // view rebind.
                CapNhat(lstTruongThayDoi.ToList());
            }
            this.Visibility = Visibility.Hidden;
        }

        private void btnHuy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A click on the backdrop closes the popup without saving.
            this.Visibility = Visibility.Hidden;
        }
    }
}
