/*
 * A WPF window constructed from one clsLienHe.Datum; it just loads its XAML.
 */
using System.Windows;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang.ChiTietKhachHang
{
    public partial class frmChiTietLienHe : Window
    {
        public frmChiTietLienHe(clsLienHe.Datum lienHe)
        {
            InitializeComponent();
        }
    }
}
