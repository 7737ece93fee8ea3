/*
 * Supplies a fixed two-item string list to the page's XAML by making the page its own data
 * context.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace AppCRM.Views.QuanLyThuChi
{
    /// <summary>
    /// Interaction logic for CongNoNCC.xaml
    /// </summary>
    public partial class CongNoNCC : Page
    {
        public List<string> LayDLCongNoNCC { get; set; } = new List<string> { "111111", "21323233" };
        public CongNoNCC()
        {
            // Lets XAML bindings resolve LayDLCongNoNCC by name against this page instance.
            this.DataContext = this;
            InitializeComponent();
        }
    }
}
