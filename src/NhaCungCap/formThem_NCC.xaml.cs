/*
 * Code-behind for a WPF page; constructing it only loads the page's XAML layout.
 */
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using RestSharp;

namespace AppCRM.Views.NhaCungCap
{
    /// <summary>
    /// Interaction logic for formThem_NCC.xaml
    /// </summary>
    public partial class formThem_NCC : System.Windows.Controls.Page
    {
        public formThem_NCC()
        {
            // Must stay first in the constructor, since named elements exist only after it
            // returns.
            InitializeComponent();
        }

    }
}
