/*
 * WPF page with an empty code-behind: constructing it builds the XAML-defined controls and nothing
 * more.
 */
using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLDonHang
{
    /// <summary>
    /// Interaction logic for formBanGiaoCV_QLDonHang.xaml
    /// </summary>
    public partial class formBanGiaoCV_QLDonHang : Page
    {
        public formBanGiaoCV_QLDonHang()
        {
            InitializeComponent();
        }
    }
}
