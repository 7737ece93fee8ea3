using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLKhuyenMai
{
    /// <summary>
    /// Interaction logic for formKichHoatKM.xaml
    /// </summary>
    public partial class formKichHoatKM : Page
    {
        public formKichHoatKM()
        {
            // The XAML holds only an empty Grid, so no named control fields exist.
            InitializeComponent();
        }
    }
}
