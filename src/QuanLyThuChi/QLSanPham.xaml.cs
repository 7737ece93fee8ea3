using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QuanLyThuChi
{
    /// <summary>
    /// Interaction logic for QLSanPham.xaml
    /// </summary>
    public partial class QLSanPham : Page
    {
        public QLSanPham()
        {
            // tbInput1 and datagrid1 stay null until InitializeComponent has loaded the XAML.
            InitializeComponent();
        }
    }
}
