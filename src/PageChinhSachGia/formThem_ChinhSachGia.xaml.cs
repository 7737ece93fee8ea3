/*
 * WPF page code-behind; creating an instance just loads the layout from its XAML.
 */
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using RestSharp;
namespace AppCRM.Views.PageChinhSachGia
{
    /// <summary>
    /// Interaction logic for formThem_ChinhSachGia.xaml
    /// </summary>
    public partial class formThem_ChinhSachGia : System.Windows.Controls.Page
    {
        public formThem_ChinhSachGia()
        {
            // Generated from the XAML; any later constructor code that touches named controls
            // belongs after this call.
            InitializeComponent();
        }
    }
}
