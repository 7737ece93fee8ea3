using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QuanLyThuChi
{
    /// <summary>
    /// Interaction logic for SuaQLPhieuChi.xaml
    /// </summary>
    public partial class SuaQLPhieuChi : Page
    {
        public SuaQLPhieuChi()
        {
            // tbInput1 to tbInput3 stay null until InitializeComponent has loaded the XAML.
            InitializeComponent();
        }
    }
}
