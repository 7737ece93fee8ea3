using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views
{
    /// <summary>
    /// Interaction logic for BaoGia.xaml
    /// </summary>
    public partial class BaoGia : Page
    {
        public BaoGia()
        {
            // The textbox field stays null until InitializeComponent assigns it.
            InitializeComponent();
        }
    }
}
