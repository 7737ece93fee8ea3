/*
 * Page with only generated XAML setup; its constructor loads the markup and holds no other logic.
 */
using AppCRM.Model.APIEntity;
using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.KhachHang.TinhTrangKhachHangNhanVien
{
    /// <summary>
    /// Interaction logic for frmThemMoiTinhTrangKHNhanVien.xaml
    /// </summary>
    public partial class frmThemMoiTinhTrangKHNhanVien : Page
    {
        public frmThemMoiTinhTrangKHNhanVien()
        {
            InitializeComponent();
        }
    }
}
