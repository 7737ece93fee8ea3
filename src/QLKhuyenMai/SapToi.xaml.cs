using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLKhuyenMai
{
    /// <summary>
    /// Interaction logic for SapToi.xaml
    /// </summary>
    public partial class SapToi : Page
    {
        public SapToi()
        {
            // The XAML holds only an empty Grid, so no named control fields exist.
            InitializeComponent();
        }
    }
}
