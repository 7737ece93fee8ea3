using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLKhuyenMai
{
    /// <summary>
    /// Interaction logic for DangChay.xaml
    /// </summary>
    public partial class DangChay : Page
    {
        public DangChay()
        {
            // tbInput1 and datagrid1 stay null until InitializeComponent has loaded the XAML.
            InitializeComponent();
        }
    }
}
