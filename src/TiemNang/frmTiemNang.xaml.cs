/*
 * A WPF window whose constructor only builds its XAML-defined content.
 */
using System.Windows;

namespace AppCRM.Views.TiemNang
{
    public partial class frmTiemNang : Window
    {
        public frmTiemNang()
        {
            InitializeComponent();
        }
    }
}
