/*
 * A WPF window constructed with one string argument; it only loads its XAML layout.
 */
using System.Windows;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien
{
    public partial class frmKiemTraTrungNhanVien : Window
    {
        public frmKiemTraTrungNhanVien(string TruongKiemTra)
        {
            InitializeComponent();
        }
    }
}
