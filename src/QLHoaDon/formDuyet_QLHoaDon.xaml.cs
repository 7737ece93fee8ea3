/*
 * Code-behind for a WPF page; constructing it runs the XAML loader and does no other work.
 */
using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLHoaDon
{
    /// <summary>
    /// Interaction logic for formDuyet_QLHoaDon.xaml
    /// </summary>
    public partial class formDuyet_QLHoaDon : Page
    {
        public formDuyet_QLHoaDon()
        {
            InitializeComponent();
        }
    }
}
