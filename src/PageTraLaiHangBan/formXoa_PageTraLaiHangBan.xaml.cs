/*
 * WPF page code-behind; the constructor only loads its XAML, so all content comes from the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.PageTraLaiHangBan
{
    /// <summary>
    /// Interaction logic for formXoa_PageTraLaiHangBan.xaml
    /// </summary>
    public partial class formXoa_PageTraLaiHangBan : Page
    {
        public formXoa_PageTraLaiHangBan()
        {
            InitializeComponent();
        }
    }
}
