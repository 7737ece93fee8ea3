/*
 * WPF page that loads its XAML layout on construction and holds no other logic.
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
    /// Interaction logic for formXoa_ChinhSachGia.xaml
    /// </summary>
    public partial class formXoa_ChinhSachGia : System.Windows.Controls.Page
    {
        public formXoa_ChinhSachGia()
        {
            // Builds the declared controls; without this call the page would show nothing.
            InitializeComponent();
        }

    }
}
