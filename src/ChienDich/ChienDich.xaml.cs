/*
 * A WPF window whose constructor only runs InitializeComponent on its XAML.
 */
using System.Windows;

namespace AppCRM.Views.ChienDich
{
    public partial class ChienDich : Window
    {
        public ChienDich()
        {
            InitializeComponent();
        }
    }
}
