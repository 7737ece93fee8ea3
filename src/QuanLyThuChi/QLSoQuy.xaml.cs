using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QuanLyThuChi
{
    /// <summary>
    /// Interaction logic for QLSoQuy.xaml
    /// </summary>
    public partial class QLSoQuy : Page
    {
        public QLSoQuy()
        {
            // tbInput1 and datagrid1 stay null until InitializeComponent has loaded the XAML.
            InitializeComponent();
        }
    }
}
