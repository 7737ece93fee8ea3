/*
 * A WPF window whose constructor only loads its XAML-defined content.
 */
using System.Windows;

namespace AppCRM.Views.ChamSocKhachHang.KhaoSat
{
    public partial class frmKhaoSat : Window
    {
        public frmKhaoSat()
        {
            InitializeComponent();
        }
    }
}
