/*
 * WPF page whose only code-side work is loading the controls and layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLHoaDon
{
    /// <summary>
    /// Interaction logic for formBanGiaoCongViec_QLHoaDon.xaml
    /// </summary>
    public partial class formBanGiaoCongViec_QLHoaDon : Page
    {
        public formBanGiaoCongViec_QLHoaDon()
        {
            InitializeComponent();
        }
    }
}
