using System.Windows;
using System.Windows.Controls;

namespace AppCRM.Views.QLKhuyenMai
{
    /// <summary>
    /// Interaction logic for ChinhSuaKM.xaml
    /// </summary>
    public partial class ChinhSuaKM : Page
    {
        public ChinhSuaKM()
        {
            // Named controls, including checkBoxHTTuSinh and datagrid1, stay null until
            // InitializeComponent returns.
            InitializeComponent();
        }
    }
}
