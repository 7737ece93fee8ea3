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
    /// Interaction logic for PopUpTaoTruong.xaml. Names a field that changes the searched word at
    /// the ticked places, and hands it back into the contract page's lstTruongThayDoi, which its
    /// save sends. The edit title changes the field whose IdTruong it is given instead.
    /// </summary>
    public partial class PopUpTaoTruong : UserControl
    {
        List<clsTruongThayDoi.Data> lstTruongThayDoi;
        string TuTimKiem = "";
        string ViTriThayDoi = "";
        string MaTruong = "";
        Action<List<clsTruongThayDoi.Data>> CapNhat;

        public PopUpTaoTruong(ThemMoiHopDong frm, string TieuDe, string TenTruong, string IdTruong)
            : this(TieuDe, TenTruong, IdTruong, frm.lstTruongThayDoi, frm.TuTimKiem, frm.lstTuTimKiem, lst =>
            {
                frm.lstTruongThayDoi = lst;
                frm.lsvTruongThayDoi.ItemsSource = lst;
            })
        {
        }

        protected PopUpTaoTruong(string TieuDe, string TenTruong, string IdTruong, List<clsTruongThayDoi.Data> lstTruong, string tuTimKiem, List<string> lstViTri, Action<List<clsTruongThayDoi.Data>> capNhat)
        {
            InitializeComponent();
            textTieuDe.Text = TieuDe;
            if (TieuDe == "Chỉnh sửa trường thay đổi thông tin")
            {
                tb_TenTruong.Text = TenTruong;
                MaTruong = IdTruong;
            }
            lstTruongThayDoi = lstTruong;
            TuTimKiem = tuTimKiem;
            // The ticked places, e.g. "1,3".
            ViTriThayDoi = string.Join(",", lstViTri);
            CapNhat = capNhat;
        }

        private void btnLuu_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MaTruong == "")
            {
                lstTruongThayDoi.Add(new clsTruongThayDoi.Data() { IdTruong = Guid.NewGuid().ToString(), TenTruong = tb_TenTruong.Text, TuTK = TuTimKiem, ViTriThayDoi = ViTriThayDoi, TruongMacDinh = "" });
            }
            else
            {
                foreach (var item in lstTruongThayDoi)
                {
                    if (item.IdTruong == MaTruong)
                    {
                        item.TenTruong = tb_TenTruong.Text;
                        item.TuTK = TuTimKiem;
                        item.ViTriThayDoi = ViTriThayDoi;
                    }
                }
            }
            // A new list makes the ListView show the change.
            CapNhat(lstTruongThayDoi.ToList());
            this.Visibility = Visibility.Hidden;
        }

        private void btnHuy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }
    }
}
