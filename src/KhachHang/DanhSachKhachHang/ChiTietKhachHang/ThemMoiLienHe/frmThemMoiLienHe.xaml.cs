/*
 * A WPF window taking a title, a clsLienHe.Datum and a customer id, then loading its XAML.
 */
using System.Windows;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang.ChiTietKhachHang.ThemMoiLienHe
{
    public partial class frmThemMoiLienHe : Window
    {
        public frmThemMoiLienHe(string TieuDe, clsLienHe.Datum lienHe, string IdKhachHang)
        {
            InitializeComponent();
        }
    }
}
