/*
 * Code-behind for a WPF page that adds no logic; its constructor only instantiates the
 * XAML-declared UI.
 */
using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLDonHang
{
    /// <summary>
    /// Interaction logic for formDuyet_QLDonHang.xaml
    /// </summary>
    public partial class formDuyet_QLDonHang : Page
    {
        public formDuyet_QLDonHang()
        {
            InitializeComponent();
        }
    }
}
