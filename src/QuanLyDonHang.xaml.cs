/*
 * Page code-behind whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace AppCRM.Views
{
    public partial class QuanLyDonHang : Page
    {
        public QuanLyDonHang()
        {
            InitializeComponent();
        }
    }
}
