using System.Windows;
using System.Windows.Controls;


namespace AppCRM.Views
{
    /// <summary>
    /// Interaction logic for PhieuThu.xaml
    /// </summary>
    public partial class PhieuThu : Window
    {
        public PhieuThu()
        {
            // Loads the XAML, which defines only an empty grid.
            InitializeComponent();
        }
    }
}
