/*
 * WPF page whose code-behind holds no logic; its constructor just loads the layout and controls
 * declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.PageTraLaiHangBan
{
    /// <summary>
    /// Interaction logic for formDuyet_PageTraLaiHangBan.xaml
    /// </summary>
    public partial class formDuyet_PageTraLaiHangBan : Page
    {
        public formDuyet_PageTraLaiHangBan()
        {
            InitializeComponent();
        }
    }
}
