using AppCRM.Model.APIEntity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.Views.HopDong
{
    /// <summary>
    /// Interaction logic for PageDSHopDong.xaml. Lists the contracts it is handed; add opens
    /// ThemMoiHopDong with an empty id, a row's edit opens it for that contract.
    /// </summary>
    public partial class PageDSHopDong : Page
    {
        /// <summary>
        /// Opens the contract page for (id, link, name) in the main window.
        /// </summary>
        Action<string, string, string> MoHopDong;

        public PageDSHopDong(frmTrangChuSauDangNhapCongTy main, List<clsHopDong.Datum> lstHopDong, DataLogin_Company data, string TongSoDong)
            : this(lstHopDong, TongSoDong, (id, link, name) =>
            {
                ThemMoiHopDong frm = new ThemMoiHopDong(id, main, data, link, name);
                main.pnlHienThi.Children.Clear();
                UIElement uiElement = frm.Content as UIElement;
                frm.Content = null;
                main.pnlHienThi.Children.Add(uiElement);
            })
        {
        }

        protected PageDSHopDong(List<clsHopDong.Datum> lstHopDong, string TongSoDong, Action<string, string, string> moHopDong)
        {
            InitializeComponent();
            MoHopDong = moHopDong;
            textTongSoDong.Text = TongSoDong;
            dgv.ItemsSource = lstHopDong;
        }

        private void btnThemMoi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MoHopDong("", "", "");
        }

        private void btnChinhSua_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            clsHopDong.Datum hopDong = (clsHopDong.Datum)((FrameworkElement)sender).DataContext;
            MoHopDong(hopDong.id, hopDong.link, hopDong.name);
        }
    }
}
