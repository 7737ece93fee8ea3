using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLKhuyenMai
{
    /// <summary>
    /// Interaction logic for ChuaChay.xaml
    /// </summary>
    public partial class ChuaChay : Page
    {
        public ChuaChay()
        {
            // tbInput1 and datagrid1 stay null until InitializeComponent has loaded the XAML.
            InitializeComponent();
        }
    }
}
