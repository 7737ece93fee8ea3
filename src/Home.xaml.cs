/*
 * Window that shows a caller-supplied string after loading its layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace AppCRM.Views
{
    /// <summary>
    /// Interaction logic for Home.xaml
    /// </summary>
    public partial class Home : Window
    {
        public Home(String TongSoDong)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates this named text element from the
            // XAML.
            textTongSoKhachHang.Text = TongSoDong;
        }
    }
}
