/*
 * A WPF user control for picking customer statuses. On construction it fetches the status list
 * from the server and fills the combo box with the names of entries whose status is 1. Each pick
 * is appended to both LstTinhTrangChon and clsBien.listTinhTrang, and clicking a tag's remove text
 * takes that string out of both. After every change LstTinhTrangChon is replaced with a fresh copy
 * so its binding refreshes.
 */
using AppCRM.Properties;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Contexts;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.Tool
{
    /// <summary>
    /// Interaction logic for ComboboxTinhTrangKhachHang.xaml
    /// </summary>
    public partial class ComboboxTinhTrangKhachHang : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private List<clsTinhTrangKhachHang.Datum> _listTinhTrang = new List<clsTinhTrangKhachHang.Datum>();
        private List<object> _lstTinhTrangChon = new List<object>();

        public ComboboxTinhTrangKhachHang()
        {
            InitializeComponent();
            // Lets the XAML bind straight to this control's own properties, such as LstTinhTrangChon.
            DataContext = this;
            LoadDataTinhTrangKhachHang();
        }

        // Domain
        public List<clsTinhTrangKhachHang.Datum> ListTinhTrang { get => _listTinhTrang; set => _listTinhTrang = value; }

        // function load data
        private void LoadDataTinhTrangKhachHang()
        {
            try
            {
                cbx.Items.Clear();
                // The call is blocked on with .Result, so the constructor waits for the server;
                // any network or JSON error lands in the catch below and leaves the box empty.
                using (var httpClient = new HttpClient())
                {
                    string apiUrl = Properties.Resources.URL + "listStatusCustomer";
                    // The stored token is sent as the raw Authorization header value, with no
                    // scheme prefix added here.
                    httpClient.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
                    var response = httpClient.GetAsync(apiUrl);
                    var json = JsonConvert.DeserializeObject<clsTinhTrangKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                    if (json != null)
                    {
                        foreach (var item in json.data)
                        {
                            // Only entries with status 1 are offered; every other entry is
                            // skipped.
                            if (item.status == 1)
                            {
                                cbx.Items.Add(item.stt_name);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Clicking the border flips the drop-down between open and shut.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (cbx.IsDropDownOpen == false)
            {
                cbx.IsDropDownOpen = true;
            }
            else
            {
                cbx.IsDropDownOpen = false;
            }
        }

        public List<object> LstTinhTrangChon
        {
            get
            {
                return _lstTinhTrangChon;
            }
            set
            {
                _lstTinhTrangChon = value;
                OnPropertyChanged("LstTinhTrangChon");
            }
        }

        private void cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the text after the last ':'. For "A:B" that is "B", and a name with no colon
            // stays whole.
            string[] parts = cbx.SelectedItem.ToString().Split(Convert.ToChar(":"));
            string tinhTrang = parts[parts.Length-1];
            LstTinhTrangChon.Add(tinhTrang);
            // ToList makes a new list, so the setter receives a new reference and raises
            // PropertyChanged, letting the bound tag list redraw.
            LstTinhTrangChon = LstTinhTrangChon.ToList();
            // clsBien.listTinhTrang is kept in step with LstTinhTrangChon, so both hold the same picks.
            clsBien.listTinhTrang.Add(tinhTrang);
        }

        private void btnXoaPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Each tag's DataContext is its string from LstTinhTrangChon.
            string selectedItem = (sender as TextBlock).DataContext as string;
            // List.Remove drops only the first equal string and does nothing if the string is
            // absent.
            LstTinhTrangChon.Remove(selectedItem);
            LstTinhTrangChon = LstTinhTrangChon.ToList();
            clsBien.listTinhTrang.Remove(selectedItem);
        }
    }
}
