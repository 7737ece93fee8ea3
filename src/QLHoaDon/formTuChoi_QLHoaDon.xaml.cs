/*
 * WPF page with no logic in code; the constructor only creates the elements described by its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLHoaDon
{
    /// <summary>
    /// Interaction logic for formTuChoi_QLHoaDon.xaml
    /// </summary>
    public partial class formTuChoi_QLHoaDon : Page
    {
        public formTuChoi_QLHoaDon()
        {
            InitializeComponent();
        }
    }
}
