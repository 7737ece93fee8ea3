using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLKhuyenMai
{
    /// <summary>
    /// Interaction logic for formXoaKM.xaml
    /// </summary>
    public partial class formXoaKM : Page
    {
        public formXoaKM()
        {
            // The XAML holds only an empty Grid, so no named control fields exist.
            InitializeComponent();
        }
    }
}
