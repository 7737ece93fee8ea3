/*
 * Page code-behind whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace AppCRM.Views
{
    public partial class FormThongTin : Page
    {
        public FormThongTin()
        {
            InitializeComponent();
        }
    }
}
