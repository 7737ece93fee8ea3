/*
 * WPF page code-behind with no logic of its own; constructing it only builds the UI declared in
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net.Http;
using System.ComponentModel.Design;
using AppCRM.Views.QLKhuyenMai;
using System.Windows.Threading;
using System.IO.Packaging;

namespace AppCRM.Views.PageTraLaiHangBan
{
    /// <summary>
    /// Interaction logic for formCapNhat_PageTraLaiHangBan.xaml
    /// </summary>
    public partial class formCapNhat_PageTraLaiHangBan : Page
    {
        public formCapNhat_PageTraLaiHangBan()
        {
            // Must run before any named control is used.
            InitializeComponent();
        }
    }
}
