/*
 * WPF page whose constructor only loads its XAML-defined layout and adds no behavior of its own.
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
    /// Interaction logic for formSua_ChinhSachGia.xaml
    /// </summary>
    public partial class formSua_ChinhSachGia : System.Windows.Controls.Page
    {
        public formSua_ChinhSachGia()
        {
            // Creates the elements declared in markup and connects any event handlers named there.
            InitializeComponent();
        }

    }
}
