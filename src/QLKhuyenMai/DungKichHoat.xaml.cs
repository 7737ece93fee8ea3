using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLKhuyenMai
{
    /// <summary>
    /// Interaction logic for DungKichHoat.xaml
    /// </summary>
    public partial class DungKichHoat : Page
    {
        public DungKichHoat()
        {
            // tbInput1 and datagrid1 stay null until InitializeComponent has loaded the XAML.
            InitializeComponent();
        }
    }
}
