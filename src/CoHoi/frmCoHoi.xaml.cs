/*
 * A WPF window that only loads its XAML content when constructed.
 */
using System.Windows;

namespace AppCRM.Views.CoHoi
{
    public partial class frmCoHoi : Window
    {
        public frmCoHoi()
        {
            InitializeComponent();
        }
    }
}
