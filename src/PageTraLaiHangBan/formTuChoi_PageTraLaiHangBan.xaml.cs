/*
 * WPF page with no code-side behaviour; creating an instance only runs the generated XAML loader
 * for its controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.PageTraLaiHangBan
{
    /// <summary>
    /// Interaction logic for formTuChoi_PageTraLaiHangBan.xaml
    /// </summary>
    public partial class formTuChoi_PageTraLaiHangBan : Page
    {
        public formTuChoi_PageTraLaiHangBan()
        {
            InitializeComponent();
        }
    }
}
