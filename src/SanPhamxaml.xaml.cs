/*
 * Window code-behind whose constructor only loads its XAML-defined layout.
 */
using System.Windows;

namespace AppCRM.Views
{
    public partial class SanPhamxaml : Window
    {
        public SanPhamxaml()
        {
            InitializeComponent();
        }
    }
}
