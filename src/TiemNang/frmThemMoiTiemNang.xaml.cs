/*
 * Page code-behind whose constructor only loads the layout defined in its XAML.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System.Windows;
using System.Windows.Controls;


namespace AppCRM.Views.TiemNang
{
    public partial class frmThemMoiTiemNang : Page
    {
        public frmThemMoiTiemNang()
        {
            InitializeComponent();
        }
    }
}
