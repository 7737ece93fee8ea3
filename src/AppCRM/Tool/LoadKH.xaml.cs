using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Tool
{
    /// <summary>
    /// Interaction logic for LoadKH.xaml
    /// </summary>
    public partial class LoadKH : UserControl
    {
        /// <summary>
        /// Has no behaviour of its own beyond building its XAML.
        /// </summary>
        public LoadKH()
        {
            InitializeComponent();
        }
    }
}
