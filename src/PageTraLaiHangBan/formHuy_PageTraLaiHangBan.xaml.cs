/*
 * Code-behind for a WPF page that does nothing beyond building the UI its XAML markup declares.
 */
using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.PageTraLaiHangBan
{
    /// <summary>
    /// Interaction logic for formHuy_PageTraLaiHangBan.xaml
    /// </summary>
    public partial class formHuy_PageTraLaiHangBan : Page
    {
        public formHuy_PageTraLaiHangBan()
        {
            InitializeComponent();
        }
    }
}
