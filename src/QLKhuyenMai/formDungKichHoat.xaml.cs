using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLKhuyenMai
{
    /// <summary>
    /// Interaction logic for formDungKichHoat.xaml
    /// </summary>
    public partial class formDungKichHoat : Page
    {
        public formDungKichHoat()
        {
            // The XAML holds only an empty Grid, so no named control fields exist.
            InitializeComponent();
        }
    }
}
