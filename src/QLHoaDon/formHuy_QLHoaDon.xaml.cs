using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLHoaDon
{
    /// <summary>
    /// Interaction logic for formHuy_QLHoaDon.xaml
    /// </summary>
    public partial class formHuy_QLHoaDon : Page
    {
        public formHuy_QLHoaDon()
        {
            // Assigns tbInput1 from the XAML. The field stays null until this call runs.
            InitializeComponent();
        }
    }
}
