using AppCRM.Model.APIEntity;
using AppCRM.Views.HopDong;
using System.Collections.Generic;
using System.Windows.Controls;

namespace AppCRM.Views.NhanVien.HopDong
{
    public partial class PageDSHopDongNhanVien : Page
    {
        public PageDSHopDongNhanVien(frmThanhMenuDoc main, List<clsHopDong.Datum> lstHopDong, DataLogin_Employee data, string TongSoDong)
        {
            // Loads the XAML, which defines only an empty grid.
            InitializeComponent();
        }
    }
}
