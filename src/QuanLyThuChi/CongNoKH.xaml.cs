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
    /// Interaction logic for CongNoKH.xaml
    /// </summary>
    public partial class CongNoKH : Page
    {
        public List<string> LayDLCongNoKH { get; set; } = new List<string> { "j234kjkl", "k2l34l2k3" };
        public CongNoKH()
        {
            // Lets XAML bindings resolve LayDLCongNoKH by name against this page instance.
            this.DataContext = this;
            InitializeComponent();
        }
    }
}
