/*
 * Runs the main window a company account sees after signing in. On construction it fetches lookup
 * lists from the CRM and timekeeping services with blocking HTTP calls: statuses, sources,
 * customer groups, staff, departments, banks, regions and several customer classifications. It
 * keeps these lists in fields and passes them by reference to the child screens it embeds. Each
 * menu handler builds a Window or Page, detaches its Content and places that element in
 * pnlHienThi, so only one screen shows at a time. A socket connection pushes live notifications
 * into LstThongBaoMoi, which the toolbar list binds to through PropertyChanged, while the
 * right-hand assistant panel saves customers and places calls by turning combo-box text back into
 * ids. A width of 1000 separates the full layout from the compact one, and most handlers check it
 * before switching screens.
 */
using AppCRM.Class;
using AppCRM.Login;
using AppCRM.Model.APIEntity;
using AppCRM.Properties;
using AppCRM.Views;
using AppCRM.Views.ChamSocKhachHang.KhaoSat;
using AppCRM.Views.ChamSocKhachHang.LichChamSocKhachHang;
using AppCRM.Views.ChamSocKhachHang.LichHen;
using AppCRM.Views.ChamSocKhachHang.TongDai;
using AppCRM.Views.ChienDich;
using AppCRM.Views.CoHoi;
using AppCRM.Views.HopDong;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.NhapLieu;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using AppCRM.Views.TiemNang;
using Microsoft.Win32;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;
using SocketIOClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM
{
    /// <summary>
    /// Interaction logic for frmTrangChuSauDangNhapCongTy.xaml
    /// </summary>
    public partial class frmTrangChuSauDangNhapCongTy : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for DataCompany: the login result whose token goes into the Authorization
        /// header of every request and whose com_id scopes the queries; the constructor sets it
        /// before any loader runs.
        /// </summary>
        private DataLogin_Company _DataCompany;
        /// <summary>
        /// Wraps _lstTT; loaders append to that same instance, so a screen handed this list also
        /// sees entries added later.
        /// </summary>
        public List<clsTinhTrangKhachHang.Datum> lstTT { get { return _lstTT; } set { _lstTT = value; } }
        public List<clsNguonKhachHang.Datum> lstNguonKH { get { return _lstNguonKH; } set { _lstNguonKH = value; } }
        /// <summary>
        /// LoadDataKhachHang replaces this with a new empty list and only reads the total, so
        /// frmCustomer receives an empty list after that load.
        /// </summary>
        public List<clsKhachHang.KhachHang> lst { get; set; } = new List<clsKhachHang.KhachHang>();
        /// <summary>
        /// Filled only by LoadDataNhomKH, from the listGroupCustomer endpoint.
        /// </summary>
        List<clsNhomKhachHang> lstNhomKH = new List<clsNhomKhachHang>();
        /// <summary>
        /// Parent groups from listGroup; cboNhomKHCha_SelectionChanged matches the chosen combo
        /// text against gr_name here to find the parent id.
        /// </summary>
        List<clsNhomKhachHangMacDinh.Datum> lstNhomKHMacDinh = new List<clsNhomKhachHangMacDinh.Datum>();
        /// <summary>
        /// Child groups appended on every parent selection in cboNhomKHCha_SelectionChanged; this
        /// is a different list from lstNhomKHConMD, which child screens receive and the save lookup
        /// reads.
        /// </summary>
        List<clsNhomKHConMacDinh.Datum> lstNhomkHConMacDinh = new List<clsNhomKHConMacDinh.Datum>();
        /// <summary>
        /// Shared by both status loaders, so calling both would add the server statuses twice.
        /// </summary>
        List<clsTinhTrangKhachHang.Datum> _lstTT = new List<clsTinhTrangKhachHang.Datum>();
        List<clsNguonKhachHang.Datum> _lstNguonKH = new List<clsNguonKhachHang.Datum>();
        /// <summary>
        /// Customer total as text, set by LoadDataKhachHang and passed to Home and frmCustomer; it
        /// stays an empty string if that load fails.
        /// </summary>
        string TongSoDong = "";
        /// <summary>
        /// Contract total as text, set inside LoadDLHopDong's loop and passed to PageDSHopDong.
        /// </summary>
        string TongSoDongHopDong = "";
        /// <summary>
        /// This and the following public lists are each filled once by a constructor loader and
        /// handed by reference to frmCustomer and the data entry screen.
        /// </summary>
        public List<clsNhanVien.Item> LstNV { get; set; } = new List<clsNhanVien.Item>();
        public List<clsNganHang.Datum> LstNganHang { get; set; } = new List<clsNganHang.Datum>();
        public List<clsDoanhThu.Datum> LstDoanhThu { get; set; } = new List<clsDoanhThu.Datum>();
        public List<clsQuyMoNhanSu.Datum> LstQuyMoNhanSu { get; set; } = new List<clsQuyMoNhanSu.Datum>();
        public List<clsXepHangKhachHang.Datum> LstXepHangKhachHang { get; set; } = new List<clsXepHangKhachHang.Datum>();
        public List<clsLoaiHinhKhachHang.Datum> ListLoaiHinhKH { get; set; } = new List<clsLoaiHinhKhachHang.Datum>();
        public List<clsPhanLoaiKhachHang.Datum> ListPhanLoaiKH { get; set; } = new List<clsPhanLoaiKhachHang.Datum>();
        public List<clsLinhVucKH.Datum> ListLinhVuc { get; set; } = new List<clsLinhVucKH.Datum>();
        public List<clsNganhNgheKH.Datum> ListNganhNghe { get; set; } = new List<clsNganhNgheKH.Datum>();
        public List<clsTinhThanh.Datum> ListTinhThanh { get; set; } = new List<clsTinhThanh.Datum>();
        public List<clsSoLine.Datum> LstSoLine { get; set; } = new List<clsSoLine.Datum>();
        /// <summary>
        /// Replaced wholesale by LoadDuLieuThongBao rather than appended to.
        /// </summary>
        public List<clsThongBao.ListNotification> LstThongBao { get; set; } = new List<clsThongBao.ListNotification>();
        public List<clsPhongBanThuocCongTy.Item> LstPhongBan { get; set; } = new List<clsPhongBanThuocCongTy.Item>();
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers mostly pass the name explicitly; CallerMemberName fills it in only when they
        /// omit it.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // PropertyChanged stays null until a binding subscribes, so the check avoids invoking
            // a null delegate.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises no change notification, so bindings see only the value present when they first
        /// read it.
        /// </summary>
        public DataLogin_Company DataCompany
        {
            get
            {
                return _DataCompany;
            }
            set
            {
                _DataCompany = value;
            }
        }
        string _PathImage;
        /// <summary>
        /// The setter notifies, so the bound logo image reloads each time showImage rebuilds the
        /// path.
        /// </summary>
        public string PathImage
        {
            get
            {
                return _PathImage;
            }
            set
            {
                _PathImage = value;
                OnPropertyChanged("PathImage");
            }
        }
        /// <summary>
        /// Needs DataCompany set first; it is called from the constructor and again whenever a
        /// settings popup opens, so a changed logo file name takes effect.
        /// </summary>
        private void showImage()
        {
            // Joins the timekeeping base setting, a fixed folder path and com_logo; for com_logo
            // "a.png" the result ends in "upload/company/logo/a.png".
            PathImage = Settings.Default.TimekeepingURL + "upload/company/logo/" + DataCompany.com_logo;
        }
        /// <summary>
        /// LoadDLHopDong assigns a new list through this property and then adds through the field,
        /// which works because both refer to the same instance.
        /// </summary>
        public List<clsHopDong.Datum> LstHopDong { get { return lstHopDong; } set { lstHopDong = value; } }
        List<clsHopDong.Datum> lstHopDong = new List<clsHopDong.Datum>();
        List<clsNhomKHConMacDinh.Datum> lstNhomKHConMD = new List<clsNhomKHConMacDinh.Datum>();
        /// <summary>
        /// Holds APINotification objects typed as object; the setter of LstThongBaoMoi exposes it
        /// to the view.
        /// </summary>
        List<object> _lstThongBaoMoi = new List<object>();
        /// <summary>
        /// Phone of the notification last selected in lsvThongBao; it stays empty until one is
        /// picked, and the quick-call button sends whatever it holds.
        /// </summary>
        string SoDienThoaiKH = "";
        /// <summary>
        /// Call history entries used as the source for phone-number suggestions under
        /// tb_SoDienThoai.
        /// </summary>
        List<string> lstDSLS = new List<string>();

        /// <summary>
        /// Needs a valid login: data.token authorizes every request, and lg is kept so logout can
        /// bring the login flow back.
        /// </summary>
        public frmTrangChuSauDangNhapCongTy(DataLogin_Company data, DataLogin_Employee dataE, Login.LoginWindow lg)
        {
            InitializeComponent();
            // Binding to the window itself lets the XAML reach PathImage, LstThongBaoMoi, IsFull
            // and the lookup lists.
            DataContext = this;
            DataCompany = data;
            this.WinLogin = lg;
            // Must follow the DataCompany assignment because it reads com_logo.
            showImage();
            pnlIconMenuDoc.Visibility = Visibility.Hidden;
            pnlTieuDeThuNho.Visibility = Visibility.Hidden;
            // Publishes the company id through the static clsBien before any screen that reads it
            // is created.
            clsBien.IdCongTy = this.DataCompany.com_id;
            // The loaders run one after another on the UI thread, each blocking on its HTTP call;
            // each catches its own exceptions, so one failing endpoint leaves only its list short
            // and the window still opens.
            LoadDLHopDong();
            LoadDataNhomKHMacDinh(data);
            LoadDataTinhTrangKhachHangMacDinh(data);
            LoadDataNguonKhachHang(data);
            LoadDataNhanVien(data);
            loadDLPhanLoaiKH(data);
            loadDLLinhVuc(data);
            loadDLLoaiHinhKH(data);
            loadDLNganhNgheKH(data);
            LoadDLTinhThanh(data);
            LoadDLNganHang(data);
            LoadDLDoanhThu(data);
            LoadDLQuyMoNhanSu(data);
            LoadDLXepHangKH(data);
            LoadDLSoLineNguoiPhuTrach(data);
            LoadDLLichSuCuocGoi();
            LoadDuLieuThongBao();
            LoadDataPhongBan(data);
            // Must run before Home is created, since Home receives TongSoDong as a string at
            // construction time.
            LoadDataKhachHang(data);
            Views.Home frm = new Views.Home(TongSoDong);
            pnlHienThi.Children.Clear();
            // The pattern used by every menu handler: take the window's Content, set it to null so
            // the element has no logical parent, then add it to pnlHienThi. An element with two
            // parents would throw.
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            // Closing the host window is safe once its content has been moved out.
            frm.Close();
            pnlHienThi.Children.Add(uiElement);
            // Connects last, once DataCompany and the notification list are ready to receive
            // pushed items.
            ConnectionSocket();
        }
        /// <summary>
        /// Posts to the timekeeping department service with com_id in the URL and copies each
        /// returned item into LstPhongBan.
        /// </summary>
        public void LoadDataPhongBan(DataLogin_Company data)
        {
            try
            {
                using (System.Net.WebClient wc = new System.Net.WebClient())
                {
                    string URI = Settings.Default.TimekeepingURL + "service/list_department.php?id_com=" + data.com_id;
                    wc.Headers.Add("Authorization", data.token);
                    // UploadValues sends a POST whose form body is wc.QueryString, which is empty
                    // here; the response bytes are decoded as UTF-8.
                    byte[] html = wc.UploadValues(new Uri(URI), wc.QueryString);
                    string response = System.Text.Encoding.UTF8.GetString(html);
                    clsPhongBanThuocCongTy.Root dataPBTCTy = JsonConvert.DeserializeObject<clsPhongBanThuocCongTy.Root>(response);
                    // If the body does not parse at all, dataPBTCTy is null and the property
                    // access throws; the catch below absorbs that and the list stays empty.
                    if (dataPBTCTy.data != null)
                    {
                        foreach (clsPhongBanThuocCongTy.Item item in dataPBTCTy.data.items)
                        {
                            LstPhongBan.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is captured and discarded; whatever items were added before the
                // failure remain.
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Works in two stages: it fetches the parent groups, then makes one request per parent id
        /// for its children, so n parents cost n + 1 requests.
        /// </summary>
        private void LoadDataNhomKHMacDinh(DataLogin_Company data)
        {
            // Collects parent ids in response order for the second stage.
            var lstCha = new List<string>();

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "listGroup";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsNhomKhachHangMacDinh.Root dataNKH = JsonConvert.DeserializeObject<clsNhomKhachHangMacDinh.Root>(strReturnData);
                    if (dataNKH != null)
                    {
                        foreach (clsNhomKhachHangMacDinh.Datum item in dataNKH.data)
                        {
                            lstCha.Add(item.gr_id);
                            lstNhomKHMacDinh.Add(item);
                            // Only names go into the combo; later code recovers ids by matching
                            // names, so two parents with the same name both match.
                            cboNhomKHCha.Items.Add(item.gr_name);
                        }

                        // Runs only after every parent is known, because the child requests are
                        // keyed by gr_id.
                        foreach (string itemCha in lstCha)
                        {
                            using (HttpClient httpclient = new HttpClient())
                            {
                                string URI2 = Properties.Resources.URL + "listGroup?groupId=" + itemCha;
                                httpclient.DefaultRequestHeaders.Add("Authorization", data.token);
                                // The child request goes through the outer client, which already
                                // carries the Authorization header added before the first request.
                                Task<HttpResponseMessage> response2 = client.GetAsync(URI2);
                                string strReturnData2 = response2.Result.Content.ReadAsStringAsync().Result;
                                clsNhomKHConMacDinh.Root dataNKHCon = JsonConvert.DeserializeObject<clsNhomKHConMacDinh.Root>(strReturnData2);
                                if (dataNKHCon != null)
                                {
                                    foreach (clsNhomKHConMacDinh.Datum itemCon in dataNKHCon.data)
                                    {
                                        // Children of all parents are merged into one flat list,
                                        // lstNhomKHConMD, which the save handler searches by name.
                                        lstNhomKHConMD.Add(itemCon);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }


        }
        /// <summary>
        /// Fills lstTT and cboTinhTrangKH in the same order, so position i in both refers to the
        /// same status; the save handler maps the combo text back to stt_id by name.
        /// </summary>
        private void LoadDataTinhTrangKhachHangMacDinh(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "listAllStatusCusCom";

                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsTinhTrangKhachHang.Root dataTrangThai = JsonConvert.DeserializeObject<clsTinhTrangKhachHang.Root>(strReturnData);
                    if (dataTrangThai != null)
                    {
                        foreach (clsTinhTrangKhachHang.Datum item in dataTrangThai.data)
                        {
                            lstTT.Add(item);
                            cboTinhTrangKH.Items.Add(item.stt_name);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Set by ConnectionSocket; it stays null if constructing ConnectSocket throws, and later
        /// calls through it then raise exceptions.
        /// </summary>
        public ConnectSocket Socket { get; set; }



        /// <summary>
        /// Wires the three connection-state handlers before anything else, calls UserDisconnect
        /// with com_id, then registers the notification listener.
        /// </summary>
        public void ConnectionSocket()
        {
            try
            {
                Socket = new ConnectSocket();
                Socket.WIO.OnConnected += WIO_OnConnected;
                Socket.WIO.OnDisconnected += WIO_OnDisconnected;
                Socket.WIO.OnReconnected += WIO_OnReconnected;
                Socket.UserDisconnect(DataCompany.com_id);
                // The event payload is positional: 0 content, 1 customer name, 2 customer id as
                // int, 3 group name, 4 link, 5 type as int, 6 phone. A value of the wrong type
                // makes GetValue throw, and the empty catch drops that notification.
                Socket.WIO.On("CRMNotification", response =>
                {
                    try
                    {
                        APINotification nof = new APINotification();
                        nof.content = response.GetValue<string>(0);
                        nof.customerName = response.GetValue<string>(1);
                        nof.customerId = response.GetValue<int>(2);
                        nof.groupName = response.GetValue<string>(3);
                        nof.link = response.GetValue<string>(4);
                        nof.type = response.GetValue<int>(5);
                        nof.phone = response.GetValue<string>(6);
                        // Dispatcher.Invoke moves the list update onto the window's thread, which
                        // WPF requires before lsvThongBao or bound data is touched.
                        this.Dispatcher.Invoke(() =>
                        {
                            lsvThongBao.Visibility = Visibility.Visible;
                            // Inserting at index 0 keeps the newest notification first.
                            LstThongBaoMoi.Insert(0, nof);
                            // List<T> raises no change events, so a fresh copy is assigned through
                            // the setter to raise PropertyChanged and make the bound view re-read
                            // the list.
                            LstThongBaoMoi = LstThongBaoMoi.ToList();
                        });
                    }
                    catch
                    {

                    }
                });
            }
            catch
            {

            }
        }
        /// <summary>
        /// All three connection handlers send the same two calls and pass com_id for both integer
        /// arguments; if com_id does not convert to int, Convert.ToInt32 throws inside the event
        /// handler.
        /// </summary>
        private void WIO_OnReconnected(object sender, int e)
        {
            Socket.LoginSuccess(Convert.ToInt32(DataCompany.com_id), Convert.ToInt32(DataCompany.com_id), "CRM");
            Socket.UserDisconnect(DataCompany.com_id);
        }

        private void WIO_OnDisconnected(object sender, string e)
        {
            Socket.LoginSuccess(Convert.ToInt32(DataCompany.com_id), Convert.ToInt32(DataCompany.com_id), "CRM");
            Socket.UserDisconnect(DataCompany.com_id);
        }
        private void WIO_OnConnected(object sender, EventArgs e)
        {
            Socket.LoginSuccess(Convert.ToInt32(DataCompany.com_id), Convert.ToInt32(DataCompany.com_id), "CRM");
            Socket.UserDisconnect(DataCompany.com_id);
        }
        /// <summary>
        /// Menu handlers clear the notification panel by assigning a new empty list here, which
        /// notifies the binding.
        /// </summary>
        public List<object> LstThongBaoMoi
        {
            get { return _lstThongBaoMoi; }
            set
            {
                _lstThongBaoMoi = value;
                OnPropertyChanged("LstThongBaoMoi");
            }
        }

        /// <summary>
        /// Every inserted item is an APINotification, so the cast holds; SelectedItem is null when
        /// the selection is cleared, and then the stored phone stays unchanged.
        /// </summary>
        private void lsvThongBao_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ThongBaoChon = (APINotification)lsvThongBao.SelectedItem;
            if (ThongBaoChon != null)
            {
                SoDienThoaiKH = ThongBaoChon.phone;
            }
        }

        /// <summary>
        /// Dismisses the selected notification. If ThongBaoChon is null or already gone, Remove
        /// returns false and only the copy-and-notify step runs; the list hides once it is empty.
        /// </summary>
        private void btnThoatThongBao_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LstThongBaoMoi.Remove(ThongBaoChon);
            LstThongBaoMoi = LstThongBaoMoi.ToList();
            if (LstThongBaoMoi.Count == 0)
            {
                lsvThongBao.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Posts the phone of the selected notification to callCustomer; when the upload completes,
        /// the call history is reloaded so the number appears among the suggestions.
        /// </summary>
        private void btnGoiDienNhanh_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            using (WebClient wc = new WebClient())
            {
                wc.Headers.Add("Authorization", DataCompany.token);
                wc.QueryString.Add("phone", SoDienThoaiKH);
                wc.UploadValuesCompleted += delegate (object sender1, UploadValuesCompletedEventArgs e1)
                {
                    LoadDLLichSuCuocGoi();
                };
                // UploadValuesAsync returns at once and sends the phone as a POST form field; the
                // completion delegate runs later.
                wc.UploadValuesAsync(new Uri(Properties.Resources.URL+"callCustomer"), "POST", wc.QueryString);
            }
        }
        /// <summary>
        /// Fetches the notification list from the notification service, with a fixed suffix on the
        /// base URL, and shows it in both the full and the compact views.
        /// </summary>
        private void LoadDuLieuThongBao()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Settings.Default.NotificationURL + "81259";
                    client.DefaultRequestHeaders.Add("Authorization", DataCompany.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsThongBao.Root dataThongBao = JsonConvert.DeserializeObject<clsThongBao.Root>(strReturnData);
                    if (dataThongBao != null)
                    {
                        LstThongBao = dataThongBao.data;
                        lsvHienThiThongBao.ItemsSource = LstThongBao;
                        // The compact panel gets a new ListView that shares LstThongBao and the
                        // full list's item template; each call adds another one, and the
                        // constructor calls this only once.
                        pnlHienThiThongBaoThuNho.Children.Add(new ListView() { ItemsSource = LstThongBao, ItemTemplate = lsvHienThiThongBao.ItemTemplate, MaxHeight = 400 });
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Reloads the call history used for phone suggestions; it runs from the constructor and
        /// after every call completes.
        /// </summary>
        private void LoadDLLichSuCuocGoi()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "listCallHistory";
                    client.DefaultRequestHeaders.Add("Authorization", DataCompany.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsDanhSachLSCuocGoi.Root dataLSC = JsonConvert.DeserializeObject<clsDanhSachLSCuocGoi.Root>(strReturnData);
                    if (dataLSC != null)
                    {
                        lstDSLS = dataLSC.data;
                    }
                    // Assigned whether or not parsing succeeded, so an unparsable response leaves
                    // the previous history on screen.
                    lsvSDT.ItemsSource = lstDSLS;
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Replaces the contract list, then fills it from listContract, numbering each item by
        /// position.
        /// </summary>
        private void LoadDLHopDong()
        {
            LstHopDong = new List<clsHopDong.Datum>();
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "listContract";
                    client.DefaultRequestHeaders.Add("Authorization", DataCompany.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsHopDong.Root dataHopDong = JsonConvert.DeserializeObject<clsHopDong.Root>(strReturnData);
                    if (dataHopDong != null)
                    {
                        foreach (clsHopDong.Datum item in dataHopDong.data)
                        {
                            // The total is set only inside the loop, so an empty data array leaves
                            // TongSoDongHopDong at its previous value, initially an empty string.
                            TongSoDongHopDong = dataHopDong.total.ToString(); ;
                            lstHopDong.Add(item);
                            // The inner loop writes 1 to Count into the same item and leaves stt
                            // equal to Count, its 1-based position; for the third item it writes
                            // "1", "2", "3" and ends at "3".
                            for (int i = 1; i <= lstHopDong.Count; i++)
                            {
                                item.stt = i.ToString();
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Loads customer groups from listGroupCustomer into lstNhomKH and appends their names to
        /// the same cboNhomKHCha combo the default parents use, without removing duplicates.
        /// </summary>
        public void LoadDataNhomKH(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "listGroupCustomer";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    RootCustomer dataNKH = JsonConvert.DeserializeObject<RootCustomer>(strReturnData);
                    if (dataNKH != null)
                    {
                        foreach (clsNhomKhachHang item in dataNKH.data)
                        {
                            lstNhomKH.Add(item);
                            cboNhomKHCha.Items.Add(item.gr_name);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }


        }

        /// <summary>
        /// Posts to the timekeeping employee service like LoadDataPhongBan does; if the body does
        /// not parse, the null dataNV throws and the catch leaves LstNV empty.
        /// </summary>
        public void LoadDataNhanVien(DataLogin_Company data)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    string URI = Settings.Default.TimekeepingURL + "service/list_all_employee_of_company.php?id_com=" + data.com_id;
                    wc.Headers.Add("Authorization", data.token);
                    byte[] html = wc.UploadValues(new Uri(URI), wc.QueryString);
                    string response = System.Text.Encoding.UTF8.GetString(html);
                    clsNhanVien.Root dataNV = JsonConvert.DeserializeObject<clsNhanVien.Root>(response);
                    if (dataNV.data != null)
                    {
                        foreach (clsNhanVien.Item item in dataNV.data.items)
                        {
                            LstNV.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }

        /// <summary>
        /// Loads statuses from listStatusCustomer, then appends three fixed entries with stt_id
        /// "9", "10" and "12" to both lstTT and the combo, but only when the response parsed.
        /// </summary>
        private void LoadDataTinhTrangKhachHang(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "listStatusCustomer";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsTinhTrangKhachHang.Root dataTrangThai = JsonConvert.DeserializeObject<clsTinhTrangKhachHang.Root>(strReturnData);
                    if (dataTrangThai != null)
                    {
                        foreach (clsTinhTrangKhachHang.Datum item in dataTrangThai.data)
                        {
                            lstTT.Add(item);
                            cboTinhTrangKH.Items.Add(item.stt_name);
                        }
                        lstTT.Add(new clsTinhTrangKhachHang.Datum() { stt_id = "9", stt_name = "Khách hàng VIP - jobs.example", status = 1, is_delete = "0" });
                        cboTinhTrangKH.Items.Add("Khách hàng VIP - jobs.example");
                        lstTT.Add(new clsTinhTrangKhachHang.Datum() { stt_id = "10", stt_name = "Khách hàng từng VIP - jobs.example", status = 1, is_delete = "0" });
                        cboTinhTrangKH.Items.Add("Khách hàng từng VIP - jobs.example");
                        lstTT.Add(new clsTinhTrangKhachHang.Datum() { stt_id = "12", stt_name = "Khách hàng chưa VIP - jobs.example", status = 1, is_delete = "0" });
                        cboTinhTrangKH.Items.Add("Khách hàng chưa VIP - jobs.example");
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// The combo shows each source's value text; btnLuu maps that text back to the source id.
        /// </summary>
        private void LoadDataNguonKhachHang(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "getResouce";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsNguonKhachHang.Root dataNguonKH = JsonConvert.DeserializeObject<clsNguonKhachHang.Root>(strReturnData);
                    if (dataNguonKH != null)
                    {
                        foreach (clsNguonKhachHang.Datum item in dataNguonKH.data)
                        {
                            lstNguonKH.Add(item);
                            cboNguonKH.Items.Add(item.value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }

        /// <summary>
        /// Resets lst and reads only the total count; it runs at startup and again after a
        /// successful save, while screens already built keep the TongSoDong string they were given.
        /// </summary>
        private void LoadDataKhachHang(DataLogin_Company data)
        {
            lst = new List<clsKhachHang.KhachHang>();
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL+"listCustomer";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsKhachHang.Root dataKH = JsonConvert.DeserializeObject<clsKhachHang.Root>(strReturnData);
                    if (dataKH != null)
                    {
                        // Stored as text because Home and frmCustomer take it as a string.
                        TongSoDong = dataKH.total.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }

        /// <summary>
        /// The same pattern as the loaders below: a GET with the token, JSON parsing, then each
        /// datum appended to a public list; a failure leaves the list partly filled or empty.
        /// </summary>
        private void LoadDLXepHangKH(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "getRank";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsXepHangKhachHang.Root dataXH = JsonConvert.DeserializeObject<clsXepHangKhachHang.Root>(strReturnData);
                    if (dataXH != null)
                    {
                        foreach (clsXepHangKhachHang.Datum item in dataXH.data)
                        {
                            LstXepHangKhachHang.Add(item);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Fills LstQuyMoNhanSu from getSizeHuman by the same pattern.
        /// </summary>
        private void LoadDLQuyMoNhanSu(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "getSizeHuman";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsQuyMoNhanSu.Root dataQuyMoNhanSu = JsonConvert.DeserializeObject<clsQuyMoNhanSu.Root>(strReturnData);
                    if (dataQuyMoNhanSu != null)
                    {
                        foreach (clsQuyMoNhanSu.Datum item in dataQuyMoNhanSu.data)
                        {
                            LstQuyMoNhanSu.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Fills LstDoanhThu from getRevenue.
        /// </summary>
        private void LoadDLDoanhThu(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "getRevenue";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsDoanhThu.Root dataDoanhThu = JsonConvert.DeserializeObject<clsDoanhThu.Root>(strReturnData);
                    if (dataDoanhThu != null)
                    {
                        foreach (clsDoanhThu.Datum item in dataDoanhThu.data)
                        {
                            LstDoanhThu.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Fills LstNganHang from getBank.
        /// </summary>
        private void LoadDLNganHang(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "getBank";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsNganHang.Root dataNganHang = JsonConvert.DeserializeObject<clsNganHang.Root>(strReturnData);
                    if (dataNganHang != null)
                    {
                        foreach (clsNganHang.Datum item in dataNganHang.data)
                        {
                            LstNganHang.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Fills ListTinhThanh from getCity.
        /// </summary>
        private void LoadDLTinhThanh(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "getCity";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsTinhThanh.Root dataTThanh = JsonConvert.DeserializeObject<clsTinhThanh.Root>(strReturnData);
                    if (dataTThanh != null)
                    {
                        foreach (clsTinhThanh.Datum item in dataTThanh.data)
                        {
                            ListTinhThanh.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Fills ListNganhNghe from getCategory.
        /// </summary>
        private void loadDLNganhNgheKH(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "getCategory";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsNganhNgheKH.Root dataNgaNgheKH = JsonConvert.DeserializeObject<clsNganhNgheKH.Root>(strReturnData);
                    if (dataNgaNgheKH != null)
                    {
                        foreach (clsNganhNgheKH.Datum item in dataNgaNgheKH.data)
                        {
                            ListNganhNghe.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Fills ListLoaiHinhKH from getBusinessType.
        /// </summary>
        private void loadDLLoaiHinhKH(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "getBusinessType";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsLoaiHinhKhachHang.Root dataLHKH = JsonConvert.DeserializeObject<clsLoaiHinhKhachHang.Root>(strReturnData);
                    if (dataLHKH != null)
                    {
                        foreach (clsLoaiHinhKhachHang.Datum item in dataLHKH.data)
                        {
                            ListLoaiHinhKH.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Fills ListLinhVuc from getBussinessAreas.
        /// </summary>
        private void loadDLLinhVuc(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "getBussinessAreas";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsLinhVucKH.Root dataLinhVuc = JsonConvert.DeserializeObject<clsLinhVucKH.Root>(strReturnData);
                    if (dataLinhVuc != null)
                    {
                        foreach (clsLinhVucKH.Datum item in dataLinhVuc.data)
                        {
                            ListLinhVuc.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Fills ListPhanLoaiKH from getClassify.
        /// </summary>
        private void loadDLPhanLoaiKH(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "getClassify";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsPhanLoaiKhachHang.Root dataPhanLoai = JsonConvert.DeserializeObject<clsPhanLoaiKhachHang.Root>(strReturnData);
                    if (dataPhanLoai != null)
                    {
                        foreach (clsPhanLoaiKhachHang.Datum item in dataPhanLoai.data)
                        {
                            ListPhanLoaiKH.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        /// <summary>
        /// Appends lines to the static clsBien.lstSoLine shared with other screens, so each call
        /// adds to what is already there.
        /// </summary>
        private void LoadDLSoLineNguoiPhuTrach(DataLogin_Company data)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string URI = Properties.Resources.URL + "listLine";
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    Task<HttpResponseMessage> response = client.GetAsync(URI);
                    string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                    clsSoLine.Root dataLine = JsonConvert.DeserializeObject<clsSoLine.Root>(strReturnData);
                    if (dataLine != null)
                    {
                        foreach (clsSoLine.Datum item in dataLine.data)
                        {
                            clsBien.lstSoLine.Add(item);
                            // stt becomes the item's position in the shared list, not in this
                            // response: if the list already held 5 entries, the first new line
                            // gets "6".
                            for (int i = 1; i <= clsBien.lstSoLine.Count; i++)
                            {
                                item.stt = i.ToString();
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                string a = ex.Message;
            }
        }
        private void btnHienThiMenu_Click(object sender, RoutedEventArgs e)
        {
        }


        private void btnTrangChu_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {


        }

        /// <summary>
        /// Opens the full side menu with the customer submenu expanded, using the same four
        /// visibility settings as btnHienThiMenu.
        /// </summary>
        private void btnKhachHang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            pnlMenuDoc.Visibility = Visibility.Visible;
            pnlIconMenuDoc.Visibility = Visibility.Hidden;
            btnHienThiMenu.Visibility = Visibility.Hidden;
            btnThuGonMenu.Visibility = Visibility.Visible;
            pnlMenuKhachHangCon.Visibility = Visibility.Visible;
        }

        private void btnTest_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void btnDSNKH_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void btnDSNKH_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void btnDanhSachKH_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void btnDanhSachKH_MouseLeave(object sender, MouseEventArgs e)
        {
        }



        private void btnDSNKH_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void btnMatKhau_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Detaches the reconnect handlers before disconnecting, so the disconnect this starts does
        /// not reach WIO_OnDisconnected and log the company back in; DisconnectAsync is not
        /// awaited.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Socket != null)
            {
                Socket.WIO.OnConnected -= WIO_OnConnected;
                Socket.WIO.OnDisconnected -= WIO_OnDisconnected;
                Socket.WIO.OnReconnected -= WIO_OnReconnected;
                Socket.WIO.DisconnectAsync();
            }
        }

        private void btnTrangChu1_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void btnTrangChu1_MouseLeave(object sender, MouseEventArgs e)
        {
        }


        private void btnHuongDan_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void btnHuongDan_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void btnTinTuc_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void btnTinTuc_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// In the compact layout (width 1000 or less) the side menu is hidden before a screen is
        /// shown, so it does not cover the content.
        /// </summary>
        private void btnTrangChu_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            frmTrangChu2 frm = new frmTrangChu2();
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            frm.Close();
            pnlHienThi.Children.Add(uiElement);
        }


        private void btnDangXuat_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void btnDangXuat_MouseLeave(object sender, MouseEventArgs e)
        {
        }



        /// <summary>
        /// Rebuilds Home with the current TongSoDong, so a total refreshed by a save shows here.
        /// </summary>
        private void btnTrangChu2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Empties the list in place; no PropertyChanged is raised for this.
            LstThongBaoMoi.Clear();
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            Home frm = new Home(TongSoDong);
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            frm.Close();
            pnlHienThi.Children.Add(uiElement);
        }

        /// <summary>
        /// The inverse of btnHienThiMenu: it hides the full menu and shows the expand button.
        /// </summary>
        private void btnThuGonMenu_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            pnlMenuDoc.Visibility = Visibility.Hidden;
            pnlIconMenuDoc.Visibility = Visibility.Visible;
            btnHienThiMenu.Visibility = Visibility.Visible;
            btnThuGonMenu.Visibility = Visibility.Hidden;

        }

        private void btnHienThiMenu_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            pnlMenuDoc.Visibility = Visibility.Visible;
            pnlIconMenuDoc.Visibility = Visibility.Hidden;
            btnHienThiMenu.Visibility = Visibility.Hidden;
            btnThuGonMenu.Visibility = Visibility.Visible;
        }

        private void btnTrangChu2_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// The test is != Visible, so a Collapsed panel counts as closed and opens on the next
        /// click.
        /// </summary>
        private void menuMarketing_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (pnlMenuMarketing.Visibility != Visibility.Visible)
            {
                pnlMenuMarketing.Visibility = Visibility.Visible;
            }
            else
            {
                pnlMenuMarketing.Visibility = Visibility.Hidden;
            }
        }

        private void menuChamSocKhachHang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (pnlMenuChamSocKH.Visibility != Visibility.Visible)
            {
                pnlMenuChamSocKH.Visibility = Visibility.Visible;
            }
            else
            {
                pnlMenuChamSocKH.Visibility = Visibility.Hidden;
            }
        }

        private void menuQuanLyThuChi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (pnlMenuQuanLyThuChi.Visibility != Visibility.Visible)
            {
                pnlMenuQuanLyThuChi.Visibility = Visibility.Visible;
            }
            else
            {
                pnlMenuQuanLyThuChi.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// frmTongDai receives this window; its Content is moved out, but the host window is not
        /// closed here.
        /// </summary>
        private void btnTongDai_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            frmTongDai frm = new frmTongDai(this);
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            pnlHienThi.Children.Add(uiElement);
            // The breadcrumb copies the label of the menu item that was clicked.
            textDuongDan.Text = textTongDai.Text;
        }

        private void btnLichHen_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            frmLichHen frm = new frmLichHen();
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            frm.Close();
            pnlHienThi.Children.Add(uiElement);
            textDuongDan.Text = textLichHen.Text;
        }

        private void btnLichChamSocKH_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            frmLichChamSocKH frm = new frmLichChamSocKH();
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            frm.Close();
            pnlHienThi.Children.Add(uiElement);
            textDuongDan.Text = textLichChamSocKH.Text;
        }

        private void btnKhaoSat_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            frmKhaoSat frm = new frmKhaoSat();
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            frm.Close();
            pnlHienThi.Children.Add(uiElement);
            textDuongDan.Text = textKhaoSat.Text;
        }

        /// <summary>
        /// The four top-bar popups exclude one another: opening one hides the other three, and
        /// clicking the same icon again hides it. Opening settings also rebuilds the logo path.
        /// </summary>
        private void iconCaiDat_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (testCaiDat.Visibility != Visibility.Visible)
            {
                showImage();
                testThongBao.Visibility = Visibility.Hidden;
                testNhacNho.Visibility = Visibility.Hidden;
                testMessager.Visibility = Visibility.Hidden;
                testCaiDat.Visibility = Visibility.Visible;
            }
            else
            {
                testCaiDat.Visibility = Visibility.Hidden;
            }
        }

        private void iconThongBao_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (testThongBao.Visibility != Visibility.Visible)
            {
                testThongBao.Visibility = Visibility.Visible;
                testNhacNho.Visibility = Visibility.Hidden;
                testMessager.Visibility = Visibility.Hidden;
                testCaiDat.Visibility = Visibility.Hidden;
            }
            else
            {
                testThongBao.Visibility = Visibility.Hidden;
            }
        }

        private void iconNhacNho_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (testNhacNho.Visibility != Visibility.Visible)
            {
                testNhacNho.Visibility = Visibility.Visible;
                testThongBao.Visibility = Visibility.Hidden;
                testCaiDat.Visibility = Visibility.Hidden;
                testMessager.Visibility = Visibility.Hidden;
            }
            else
            {
                testNhacNho.Visibility = Visibility.Hidden;
            }
        }

        private void iconMessager_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (testMessager.Visibility != Visibility.Visible)
            {
                testMessager.Visibility = Visibility.Visible;
                testCaiDat.Visibility = Visibility.Hidden;
                testNhacNho.Visibility = Visibility.Hidden;
                testThongBao.Visibility = Visibility.Hidden;
            }
            else
            {
                testMessager.Visibility = Visibility.Hidden;
            }
        }

        private void menuCaiDat_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void menuCoHoi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            frmCoHoi frm = new frmCoHoi();
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            pnlHienThi.Children.Add(uiElement);
            textDuongDan.Text = textCoHoi.Text;
        }

        private void menuChienDich_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            ChienDich frm = new ChienDich();
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            frm.Close();
            pnlHienThi.Children.Add(uiElement);
            textDuongDan.Text = textChienDich.Text;
        }

        /// <summary>
        /// Toggles the sales-assistant panel; the border is 40 + 305 = 345 wide when collapsed and
        /// 40 + 510 = 550 when expanded.
        /// </summary>
        private void borderQlKinhDoanh_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (pnlQlKinhDoanh.Visibility == Visibility.Visible)
            {
                borderQlKinhDoanh1.Width = 40 + 305;
                btnCloseTroLyKinhDoanh.Visibility = Visibility.Collapsed;
                pnlQlKinhDoanh.Visibility = Visibility.Collapsed;
            }
            else
            {
                borderQlKinhDoanh1.Width = 40 + 510;
                btnCloseTroLyKinhDoanh.Visibility = Visibility.Visible;
                pnlQlKinhDoanh.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Passes the contract list and total loaded at startup; they are not reloaded when this
        /// screen opens.
        /// </summary>
        private void menuHopDong_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LstThongBaoMoi = new List<object>();
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            PageDSHopDong frm = new PageDSHopDong(this, lstHopDong, DataCompany, TongSoDongHopDong);
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            pnlHienThi.Children.Add(uiElement);
            textDuongDan.Text = textHopDong.Text;
        }

        /// <summary>
        /// Unlike the other screens, this one leaves the breadcrumb text unchanged.
        /// </summary>
        private void btnTiemNang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            frmTiemNang frm = new frmTiemNang();
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            pnlHienThi.Children.Add(uiElement);
        }

        private void btnPhanQuyen_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (pnlMenuPhanQuyenCon.Visibility != Visibility.Visible)
            {
                pnlMenuPhanQuyenCon.Visibility = Visibility.Visible;
            }
            else
            {
                pnlMenuPhanQuyenCon.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// At a width of 1000 or less it switches to the compact title bar and hides both menus,
        /// moving any open full-size popup to its compact counterpart; above 1000 it moves them
        /// back. Shrinking from 1200 to 900 with settings open hides testCaiDat and shows
        /// frmCaiDatThuNho.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.Width <= 1000)
            {
                pnlTieuDeThuNho.Visibility = Visibility.Visible;
                pnlTieuDe.Visibility = Visibility.Hidden;
                pnlMenuDoc.Visibility = Visibility.Hidden;
                pnlIconMenuDoc.Visibility = Visibility.Hidden;
                if (testCaiDat.Visibility == Visibility.Visible)
                {
                    testCaiDat.Visibility = Visibility.Hidden;
                    frmCaiDatThuNho.Visibility = Visibility.Visible;
                }
                if (testThongBao.Visibility == Visibility.Visible)
                {
                    testThongBao.Visibility = Visibility.Hidden;
                    frmThongBaoThuNho.Visibility = Visibility.Visible;
                }
                if (testNhacNho.Visibility == Visibility.Visible)
                {
                    testNhacNho.Visibility = Visibility.Hidden;
                    frmNhacNhoThuNho.Visibility = Visibility.Visible;
                }
                if (testMessager.Visibility == Visibility.Visible)
                {
                    testMessager.Visibility = Visibility.Hidden;
                    frmMessagerThuNho.Visibility = Visibility.Visible;
                }
            }
            else
            {
                pnlTieuDeThuNho.Visibility = Visibility.Hidden;
                pnlMenuDoc.Visibility = Visibility.Visible;
                pnlTieuDe.Visibility = Visibility.Visible;
                pnlIconMenuDoc.Visibility = Visibility.Hidden;
                btnThuGonMenu.Visibility = Visibility.Visible;
                if (frmCaiDatThuNho.Visibility == Visibility.Visible)
                {
                    testCaiDat.Visibility = Visibility.Visible;
                    frmCaiDatThuNho.Visibility = Visibility.Hidden;
                }
                if (frmThongBaoThuNho.Visibility == Visibility.Visible)
                {
                    testThongBao.Visibility = Visibility.Visible;
                    frmThongBaoThuNho.Visibility = Visibility.Hidden;
                }
                if (frmNhacNhoThuNho.Visibility == Visibility.Visible)
                {
                    frmNhacNhoThuNho.Visibility = Visibility.Hidden;
                    testNhacNho.Visibility = Visibility.Visible;
                }
                if (frmMessagerThuNho.Visibility == Visibility.Visible)
                {
                    frmMessagerThuNho.Visibility = Visibility.Hidden;
                    testMessager.Visibility = Visibility.Visible;
                }
            }
        }

        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Both branches hide the icon menu and show the collapse button; only the full menu's
        /// visibility flips.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (pnlMenuDoc.Visibility != Visibility.Visible)
            {
                pnlMenuDoc.Visibility = Visibility.Visible;
                pnlIconMenuDoc.Visibility = Visibility.Hidden;
                btnThuGonMenu.Visibility = Visibility.Visible;
            }
            else
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
                pnlIconMenuDoc.Visibility = Visibility.Hidden;
                btnThuGonMenu.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// In the compact layout only the settings and notification popups exclude each other; the
        /// reminder and messenger ones below toggle on their own.
        /// </summary>
        private void iconCaiDatThuNho_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (frmCaiDatThuNho.Visibility != Visibility.Visible)
            {
                showImage();
                frmCaiDatThuNho.Visibility = Visibility.Visible;
                frmThongBaoThuNho.Visibility = Visibility.Hidden;
            }
            else
            {
                frmCaiDatThuNho.Visibility = Visibility.Hidden;
            }
        }

        private void iconThongBaoThuNho_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (frmThongBaoThuNho.Visibility != Visibility.Visible)
            {
                frmThongBaoThuNho.Visibility = Visibility.Visible;
                frmCaiDatThuNho.Visibility = Visibility.Hidden;
            }
            else
            {
                frmThongBaoThuNho.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Closes this window and opens frmTrangChu2 as a new top-level window.
        /// </summary>
        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
            frmTrangChu2 frm = new frmTrangChu2();
            frm.Show();
        }

        private void btnMaximize_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // The IsFull setter then resets WindowState to Normal and sizes the window to the work
            // area, so the maximized state lasts only until that line runs.
            this.WindowState = WindowState.Maximized;
            this.IsFull = 1;
            btnMaximize.Visibility = Visibility.Hidden;
            btnNomal.Visibility = Visibility.Visible;
        }

        private void btnNomal_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = WindowState.Normal;
            this.IsFull = 0;
            btnMaximize.Visibility = Visibility.Visible;
            btnNomal.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 0 gives a resizable window 180 narrower and 100 shorter than the work area, centred
        /// using ActualWidth and ActualHeight; a 1920 by 1040 work area yields 1740 by 940. 1 fills
        /// the work area, which excludes the taskbar, and disables resizing. Any other value is
        /// stored and notified with no layout change.
        /// </summary>
        public int IsFull
        {
            get
            {
                return _IsFull;
            }
            set
            {
                _IsFull = value;
                System.Windows.Rect workingArea = SystemParameters.WorkArea;
                switch (_IsFull)
                {
                    case 0:
                        this.WindowState = WindowState.Normal;
                        this.Width = workingArea.Right-180;
                        this.Height = workingArea.Bottom - 100;
                        this.Left = (workingArea.Right / 2) - (this.ActualWidth / 2);
                        this.Top = (workingArea.Bottom / 2) - (this.ActualHeight / 2);
                        this.ResizeMode = ResizeMode.CanResize;
                        break;
                    case 1:
                        this.WindowState = WindowState.Normal;
                        this.Left = workingArea.TopLeft.X;
                        this.Top = workingArea.TopLeft.Y;
                        this.Width = workingArea.Width;
                        this.Height = workingArea.Height;
                        this.ResizeMode = ResizeMode.NoResize;
                        break;
                }
                OnPropertyChanged("IsFull");
            }
        }
        private void pnlTieuDe1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a press on the title panel itself starts a drag, so clicks on its child buttons
            // are left alone; DragMove needs the left button held, which this MouseLeftButtonDown
            // event guarantees.
            if (e.OriginalSource == pnlTieuDe1)
                this.DragMove();
        }

        private void btnMinimize_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        public Login.LoginWindow WinLogin { get; set; }
        /// <summary>
        /// Logout closes this window and reopens the login flow's main window, copying IsFull, size
        /// and position from the LoginWindow so it reappears where that window was.
        /// </summary>
        private void btnDangXuat_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
            WinLogin.WinMain.IsFull = WinLogin.IsFull;
            WinLogin.WinMain.Width = WinLogin.ActualWidth;
            WinLogin.WinMain.Height = WinLogin.ActualHeight;
            WinLogin.WinMain.Left = WinLogin.Left;
            WinLogin.WinMain.Top = WinLogin.Top;
            WinLogin.WinMain.Show();
        }

        /// <summary>
        /// The compact title bar's logout, identical to btnDangXuat.
        /// </summary>
        private void btnDangXuatThuNho_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
            WinLogin.WinMain.IsFull = WinLogin.IsFull;
            WinLogin.WinMain.Width = WinLogin.ActualWidth;
            WinLogin.WinMain.Height = WinLogin.ActualHeight;
            WinLogin.WinMain.Left = WinLogin.Left;
            WinLogin.WinMain.Top = WinLogin.Top;
            WinLogin.WinMain.Show();
        }

        /// <summary>
        /// Sets clsBien.DanhSachKH to false, whereas the F5 path sets it to true; otherwise both
        /// build frmCustomer with the same lookup lists, passed by reference.
        /// </summary>
        private void btnDanhSachKhachHang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            clsBien.DanhSachKH = false;
            LstThongBaoMoi = new List<object>();
            lsvThongBao.Visibility = Visibility.Hidden;
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            frmCustomer frm = new frmCustomer(this, DataCompany, lst, TongSoDong, lstNguonKH, lstNhomKHMacDinh, lstNhomKHConMD, lstTT, LstNV,ListPhanLoaiKH,ListLinhVuc,ListLoaiHinhKH,ListNganhNghe,ListTinhThanh,LstNganHang,LstDoanhThu,LstQuyMoNhanSu,LstXepHangKhachHang, LstPhongBan);
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            pnlHienThi.Children.Add(uiElement);

            textDuongDan.Text = textDanhSachKhachHang.Text;
        }
        /// <summary>
        /// F5 rebuilds the customer list screen from scratch, whatever screen is showing.
        /// </summary>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.F5)
            {
                clsBien.DanhSachKH = true;
                LstThongBaoMoi = new List<object>();
                lsvThongBao.Visibility = Visibility.Hidden;
                if (this.Width <= 1000)
                {
                    pnlMenuDoc.Visibility = Visibility.Hidden;
                }
                frmCustomer frm = new frmCustomer(this, DataCompany, lst, TongSoDong, lstNguonKH, lstNhomKHMacDinh, lstNhomKHConMD, lstTT, LstNV, ListPhanLoaiKH, ListLinhVuc, ListLoaiHinhKH, ListNganhNghe, ListTinhThanh, LstNganHang, LstDoanhThu, LstQuyMoNhanSu, LstXepHangKhachHang, LstPhongBan);
                pnlHienThi.Children.Clear();
                UIElement uiElement = frm.Content as UIElement;
                frm.Content = null;
                pnlHienThi.Children.Add(uiElement);

                textDuongDan.Text = textDanhSachKhachHang.Text;
            }
        }
        /// <summary>
        /// Clears notifications and shows the customer-group screen, which receives this window.
        /// </summary>
        private void btnNhomKhachHang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LstThongBaoMoi = new List<object>();
            lsvThongBao.Visibility = Visibility.Hidden;
            lsvThongBao.Visibility = Visibility.Hidden;
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            frmNhomKhachHang frm = new frmNhomKhachHang(DataCompany, this);
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            pnlHienThi.Children.Add(uiElement);

            textDuongDan.Text = textNhomKhachHang.Text;
        }

        private void btnTinhTrangKhachHang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LstThongBaoMoi = new List<object>();
            lsvThongBao.Visibility = Visibility.Hidden;
            LoadFormTinhTrangKhachHang();
        }
        /// <summary>
        /// Public and handed this window through frmTinhTrangKhachHang's constructor; the company
        /// name comes from the title text block.
        /// </summary>
        public void LoadFormTinhTrangKhachHang()
        {
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            frmTinhTrangKhachHang frm = new frmTinhTrangKhachHang(textTenCongTy.Text, DataCompany, this);
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            pnlHienThi.Children.Add(uiElement);

            textDuongDan.Text = textTinhTrangKhachHang.Text;
        }

        /// <summary>
        /// The data entry screen receives the source, group, staff and status lists in the order
        /// its constructor expects.
        /// </summary>
        private void menuNhapLieu_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LstThongBaoMoi = new List<object>();
            lsvThongBao.Visibility = Visibility.Hidden;
            if (this.Width <= 1000)
            {
                pnlMenuDoc.Visibility = Visibility.Hidden;
            }
            frmThemKhachHang frm = new frmThemKhachHang(this, lstNguonKH, lstNhomKHConMD, lstNhomKHMacDinh, LstNV, lstTT, DataCompany);
            pnlHienThi.Children.Clear();
            UIElement uiElement = frm.Content as UIElement;
            frm.Content = null;
            pnlHienThi.Children.Add(uiElement);

            textDuongDan.Text = textNhapLieu.Text;
        }

        private void menuKhachHang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (pnlMenuKhachHangCon.Visibility != Visibility.Visible)
            {
                pnlMenuKhachHangCon.Visibility = Visibility.Visible;
            }
            else
            {
                pnlMenuKhachHangCon.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Sends the assistant-panel form to addCustomerByAssistant as a synchronous multipart
        /// POST. Empty phone, email or description fields are replaced by a fixed placeholder text,
        /// and combos still on their prompt text send "0".
        /// </summary>
        private void btnLuu_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            using (var client = new RestClient(new Uri(Properties.Resources.URL + "addCustomerByAssistant")))
            {
                try
                {
                    var request = new RestRequest();
                    request.Method = RestSharp.Method.Post;
                    request.AlwaysMultipartFormData = true;
                    request.AddHeader("Authorization", DataCompany.token);
                    request.AddParameter("name", tb_TenKhachHang.Text);
                    if (tb_SoDienThoai.Text == "")
                    {
                        request.AddParameter("phone", "Chưa cập nhật");
                    }
                    else
                    {
                        request.AddParameter("phone", tb_SoDienThoai.Text);
                    }
                    if (tb_EmailKH.Text == "")
                    {
                        request.AddParameter("email", "Chưa cập nhật");
                    }
                    else
                    {
                        request.AddParameter("email", tb_EmailKH.Text);
                    }
                    request.AddParameter("content_call", tb_NoiDungCuocGoi.Text);
                    if (tb_MoTaKH.Text == "")
                    {
                        request.AddParameter("description", "Chưa cập nhật");
                    }
                    else
                    {
                        request.AddParameter("description", tb_MoTaKH.Text);
                    }
                    // The source id is found by matching the combo text to each item's value; if
                    // nothing matches, no resoure field is sent, and if several items share the
                    // text, each adds its own field.
                    if (cboNguonKH.Text == "Chọn nguồn khách hàng")
                    {
                        request.AddParameter("resoure", "0");
                    }
                    else
                    {
                        foreach (clsNguonKhachHang.Datum item in lstNguonKH)
                        {
                            if (cboNguonKH.Text == item.value)
                            {
                                request.AddParameter("resoure", item.id.ToString());
                            }
                        }
                    }
                    // A group id is sent only when both parent and child are chosen; the child id
                    // is looked up by name in the flat list of children from every parent, so a
                    // name shared across parents adds more than one group field.
                    if (cboNhomKHCha.Text == "Chọn nhóm khách hàng")
                    {
                        request.AddParameter("group", "0");
                    }
                    else
                    {
                        if (cboNhomKHCon.Text == "Chọn nhóm khách hàng")
                        {
                            request.AddParameter("group", "0");
                        }
                        else
                        {
                            foreach (clsNhomKHConMacDinh.Datum itemCha in lstNhomKHConMD)
                            {
                                if (cboNhomKHCon.Text == itemCha.gr_name)
                                {
                                    request.AddParameter("group", itemCha.gr_id.ToString());
                                }
                            }
                        }
                    }
                    // Status ids come from lstTT by name, including the fixed entries when
                    // LoadDataTinhTrangKhachHang has run.
                    if (cboTinhTrangKH.Text == "Chọn tình trạng khách hàng")
                    {
                        request.AddParameter("status", "0");
                    }
                    else
                    {
                        foreach (clsTinhTrangKhachHang.Datum item in lstTT)
                        {
                            if (cboTinhTrangKH.Text == item.stt_name)
                            {
                                request.AddParameter("status", item.stt_id.ToString());
                            }
                        }
                    }
                    // The dates go as the pickers' displayed text.
                    request.AddParameter("start_date", dtpTuNgay.Text);
                    request.AddParameter("end_date", dtpDenNgay.Text);
                    var response = client.Execute(request);
                    string returnMessage = response.Content;
                    // On failure it shows the client error or the response body and returns before
                    // the form is cleared, so the entries stay for another try.
                    if (!response.IsSuccessful)
                    {
                        MessageBox.Show(response.ErrorMessage ?? returnMessage);
                        return;
                    }
                    // Refreshes the customer total before clearing the form.
                    LoadDataKhachHang(DataCompany);
                    tb_SoDienThoai.Text = "";
                    tb_TenKhachHang.Text = "";
                    tb_EmailKH.Text = "";
                    tb_MoTaKH.Text = "";
                    tb_NoiDungCuocGoi.Text = "";
                    cboNhomKHCha.Text = "Chọn nhóm khách hàng";
                    cboNhomKHCon.Text = "Chọn nhóm khách hàng";
                    cboTinhTrangKH.Text = "Chọn tình trạng khách hàng";
                    cboNguonKH.Text = "Chọn nguồn khách hàng";
                    // If the socket was never created, this throws and the catch shows the
                    // message, after the form has already been cleared.
                    Socket.UserDisconnect(DataCompany.com_id);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Rebuilds the child combo for the chosen parent: with no selection or the prompt it is
        /// emptied; otherwise it gets the prompt plus the children fetched for every parent whose
        /// name matches.
        /// </summary>
        private void cboNhomKHCha_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string IdNhomCha = "";
            if (cboNhomKHCha.SelectedValue == null || cboNhomKHCha.SelectedValue.ToString() == "Chọn nhóm khách hàng")
            {
                cboNhomKHCon.Items.Clear();
                cboNhomKHCon.Text = "Chọn nhóm khách hàng";
            }
            else
            {
                cboNhomKHCon.Items.Clear();
                cboNhomKHCon.Items.Add("Chọn nhóm khách hàng");
                foreach (var item in lstNhomKHMacDinh)
                {
                    try
                    {
                        if (cboNhomKHCha.SelectedValue.ToString() == item.gr_name)
                        {
                            IdNhomCha = item.gr_id;
                            using (HttpClient client = new HttpClient())
                            {
                                string URI = Properties.Resources.URL + "listGroup?groupId=" + IdNhomCha;
                                client.DefaultRequestHeaders.Add("Authorization", DataCompany.token);
                                Task<HttpResponseMessage> response = client.GetAsync(URI);
                                string strReturnData = response.Result.Content.ReadAsStringAsync().Result;
                                clsNhomKHConMacDinh.Root dataNKH = JsonConvert.DeserializeObject<clsNhomKHConMacDinh.Root>(strReturnData);
                                if (dataNKH != null)
                                {

                                    foreach (clsNhomKHConMacDinh.Datum item1 in dataNKH.data)
                                    {
                                        // Appends to lstNhomkHConMacDinh on every selection, while
                                        // the save lookup reads lstNhomKHConMD, the list loaded at
                                        // startup.
                                        lstNhomkHConMacDinh.Add(item1);
                                        cboNhomKHCon.Items.Add(item1.gr_name);
                                    }

                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // The catch sits inside the loop, so a failed fetch for one matching
                        // parent does not stop the others.
                        string Error = ex.Message;
                    }
                }
            }

        }

        /// <summary>
        /// Calls the number typed in tb_SoDienThoai and reloads the call history when the upload
        /// completes; exceptions thrown while the call is being started are swallowed.
        /// </summary>
        private void btnGoiDien_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            using (WebClient wc = new WebClient())
            {
                try
                {
                    wc.Headers.Add("Authorization", DataCompany.token);
                    wc.QueryString.Add("phone", tb_SoDienThoai.Text);
                    wc.UploadValuesCompleted += delegate (object sender1, UploadValuesCompletedEventArgs e1) {
                        LoadDLLichSuCuocGoi();
                    };
                    wc.UploadValuesAsync(new Uri(Properties.Resources.URL+"callCustomer"), "POST", wc.QueryString);
                }
                catch(Exception ex)
                {

                }
            }
        }
        /// <summary>
        /// The notification last selected in lsvThongBao; the dismiss button removes this one.
        /// </summary>
        APINotification ThongBaoChon;
        /// <summary>
        /// Filters the history by substring on every keystroke into a new list; empty text matches
        /// every entry, because Contains("") is true.
        /// </summary>
        private void tb_SoDienThoai_TextChanged(object sender, TextChangedEventArgs e)
        {
            lsvSDT.Visibility = Visibility.Visible;
            lstSearchSDT = new List<string>();
            foreach (var item in lstDSLS)
            {
                if (item.Contains(tb_SoDienThoai.Text))
                {
                    lstSearchSDT.Add(item);
                }
            }
            lsvSDT.ItemsSource = lstSearchSDT;
        }
        /// <summary>
        /// Starts at 0 without running the IsFull setter, so the initial geometry comes from the
        /// XAML.
        /// </summary>
        private int _IsFull=0;
        List<string> lstSearchSDT = new List<string>();

        /// <summary>
        /// A click elsewhere closes the phone suggestion list.
        /// </summary>
        private void formMain_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            lsvSDT.Visibility = Visibility.Hidden;
        }

        private void pnlQlKinhDoanh_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            lsvSDT.Visibility = Visibility.Hidden;
        }

        private void lsvSDT_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lsvSDT.SelectedItem == null)
            {
                return;
            }
            // The text before the first '-' becomes the phone: "A-B" gives "A", and an entry with
            // no dash is used whole. Setting the text fires TextChanged, which filters again and
            // shows the list again.
            var td = lsvSDT.SelectedItem.ToString().Split(Convert.ToChar("-"));
            tb_SoDienThoai.Text = td[0];
        }

        private void iconNhacNhoThuNho_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (frmNhacNhoThuNho.Visibility != Visibility.Visible)
            {
                frmNhacNhoThuNho.Visibility = Visibility.Visible;
            }
            else
            {
                frmNhacNhoThuNho.Visibility = Visibility.Hidden;
            }
        }

        private void iconMessagerThuNho_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (frmMessagerThuNho.Visibility != Visibility.Visible)
            {
                frmMessagerThuNho.Visibility = Visibility.Visible;
            }
            else
            {
                frmMessagerThuNho.Visibility = Visibility.Hidden;
            }
        }

        private void btnThongTinCaNhan_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Builds a URL from com_id and the escaped pass value and hands it to Process.Start,
            // which opens it outside the app.
            System.Diagnostics.Process.Start("https://account.example/thong-bao.html?s=YOUR_SSO_KEY." + DataCompany.com_id + "." + Uri.EscapeDataString(DataCompany.pass) + "&link=https://portal.example/quan-ly-thong-tin-tai-khoan-cong-ty.html");
        }
        /// <summary>
        /// The compact title bar's copy of btnThongTinCaNhan.
        /// </summary>
        private void btnThongTinCaNhanThuNho_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("https://account.example/thong-bao.html?s=YOUR_SSO_KEY." + DataCompany.com_id + "." + Uri.EscapeDataString(DataCompany.pass) + "&link=https://portal.example/quan-ly-thong-tin-tai-khoan-cong-ty.html");
        }

        /// <summary>
        /// Typing a name hides the phone suggestions.
        /// </summary>
        private void tb_TenKhachHang_TextChanged(object sender, TextChangedEventArgs e)
        {
            lsvSDT.Visibility = Visibility.Hidden;

        }

        private void tb_TenKhachHang_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            lsvSDT.Visibility = Visibility.Hidden;

        }

        private void tb_TenKhachHang_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            lsvSDT.Visibility = Visibility.Hidden;

        }

        private void textDuongDan_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
