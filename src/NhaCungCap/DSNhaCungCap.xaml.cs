/*
 * WPF page code-behind that only builds the layout declared in its XAML.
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
    /// Interaction logic for DSNhaCungCap.xaml
    /// </summary>
    public partial class DSNhaCungCap : System.Windows.Controls.Page
    {
        public DSNhaCungCap()
        {
            // Loads the markup; named controls are null until this runs.
            InitializeComponent();
        }

    }
}
