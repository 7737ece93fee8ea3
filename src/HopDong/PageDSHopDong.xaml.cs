using AppCRM.Model.APIEntity;
using System.Collections.Generic;
using System.Windows.Controls;

namespace AppCRM.Views.HopDong
{
    public partial class PageDSHopDong : Page
    {
        public PageDSHopDong(frmTrangChuSauDangNhapCongTy main, List<clsHopDong.Datum> lstHopDong, DataLogin_Company data, string TongSoDong)
        {
            // Loads the XAML, which defines only an empty grid.
            InitializeComponent();
        }
    }
}
