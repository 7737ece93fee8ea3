using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QuanLyThuChi
{
    /// <summary>
    /// Interaction logic for SuaQLPhieuThu.xaml
    /// </summary>
    public partial class SuaQLPhieuThu : Page
    {
        public SuaQLPhieuThu()
        {
            // tbInput1 and tbInput2 stay null until InitializeComponent has loaded the XAML.
            InitializeComponent();
        }
    }
}
