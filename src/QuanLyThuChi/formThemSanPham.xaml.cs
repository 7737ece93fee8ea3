using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QuanLyThuChi
{
    /// <summary>
    /// Interaction logic for formThemSanPham.xaml
    /// </summary>
    public partial class formThemSanPham : Page
    {
        public formThemSanPham()
        {
            // tbInput1 and tbInput3 to tbInput11 stay null until InitializeComponent has loaded
            // the XAML.
            InitializeComponent();
        }
    }
}
