using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLHoaDon
{
    /// <summary>
    /// Interaction logic for formXoa_QLHoaDon.xaml
    /// </summary>
    public partial class formXoa_QLHoaDon : Page
    {
        public formXoa_QLHoaDon()
        {
            // Loads this page's markup. All visual content comes from the XAML file.
            InitializeComponent();
        }
    }
}
