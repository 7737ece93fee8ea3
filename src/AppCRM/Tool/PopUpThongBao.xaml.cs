/*
 * A notice overlay that shows the text passed to its constructor. Clicking the backdrop rectangle
 * or the close button sets Visibility.Hidden, which hides the overlay but keeps its layout space.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.Tool
{
    /// <summary>
    /// Interaction logic for PopUpThongBao.xaml
    /// </summary>
    public partial class PopUpThongBao : UserControl
    {
        public PopUpThongBao(string ThongBao)
        {
            InitializeComponent();
            textThongBao.Text = ThongBao;
        }
        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        private void btnDong_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }
    }
}
