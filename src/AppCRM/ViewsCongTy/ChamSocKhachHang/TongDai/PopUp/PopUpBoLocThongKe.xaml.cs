/*
 * Code-behind for a user control that hides itself when its rectangle is pressed or btnHuy gets a
 * left mouse button release.
 */
using Newtonsoft.Json;
using RestSharp;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.ViewsCongTy.ChamSocKhachHang.TongDai.PopUp
{
    public partial class PopUpBoLocThongKe : UserControl
    {
        public PopUpBoLocThongKe()
        {
            InitializeComponent();
        }

        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Hidden, not Collapsed, so the control keeps its layout space.
            Visibility = Visibility.Hidden;
        }

        private void btnHuy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Visibility = Visibility.Hidden;
        }
    }
}
