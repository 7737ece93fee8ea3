/*
 * WPF page that uses itself as the data context for its XAML bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.Views.QLKhuyenMai
{
    public partial class ThemMoiKM : Page
    {
        public ThemMoiKM()
        {
            // Set before the markup loads so elements pick up this page as their binding source
            // when they are created.
            DataContext = this;
            InitializeComponent();

        }
        #region [Event]
        #endregion
        private void checkBoxHTTuSinh_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
