/*
 * Runs a WPF page for creating or editing an employee contract template from a Word file. Picking
 * a .docx uploads it to readFileContract, which returns page images and a server file id and path.
 * Editing an existing contract instead loads the same kind of data from detailContract. The user
 * searches the file for a text, ticks which numbered occurrences to replace, and builds a list of
 * changed fields through popups that receive this page. Saving joins those fields into delimited
 * strings, posts them to addContract or updateContract, then reloads the contract list and shows
 * it in place of the page. IdFile and PathFile come from those loads and are sent by every later
 * search and save request.
 */
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword

using AppCRM.Model.APIEntity;
using AppCRM.Tool;
using AppCRM.Views.HopDong.Popup;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RestSharp;
using MessageBox = System.Windows.Forms.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using AppCRM.Class.HopDong;
using AppCRM.Views.NhanVien.HopDong;

namespace AppCRM.Views.HopDong
{
    /// <summary>
    /// Interaction logic for ThemMoiHopDong.xaml
    /// </summary>
    public partial class ThemMoiHopDongNhanVien : System.Windows.Controls.Page, INotifyPropertyChanged
    {
        /// <summary>
        /// In this class only the LstViTriHienThi setter raises this, so bindings to the other
        /// properties do not refresh through it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Login data whose token goes into the Authorization header of every request made here.
        /// </summary>
        private DataLogin_Employee dt;
        /// <summary>
        /// Host window. Popups are added to its pnlShowPopup panel, and it is handed on to the
        /// contract list page after saving.
        /// </summary>
        private frmThanhMenuDoc frm;
        /// <summary>
        /// Filled by LoadDLHopDong after a save and passed to the list page. The setter raises no
        /// change notification.
        /// </summary>
        public List<clsHopDong.Datum> LstHD
        {
            get { return lstHD; }
            set { lstHD = value; }
        }
        public clsDanhSachAnhHopDong Danhsachanh
        {
            get { return danhsachanh; }
            set { danhsachanh = value; }
        }
        /// <summary>
        /// Local path of the chosen .docx. In edit mode it stays empty until a new file is picked,
        /// and the update request uses that to decide whether to attach a file.
        /// </summary>
        string DuongDanFile = "";
        private List<clsHopDong.Datum> lstHD = new List<clsHopDong.Datum>();
        /// <summary>
        /// Total count from listContract, kept as text and passed to the list page.
        /// </summary>
        private string TongSoDong = "";
        private clsDanhSachAnhHopDong danhsachanh = new clsDanhSachAnhHopDong();
        /// <summary>
        /// Changed fields. Each pairs the searched text (TuTK) with a new name, its comma-separated
        /// occurrence numbers and a default value. Save sends them as parallel delimited strings.
        /// </summary>
        public List<clsTruongThayDoi.Data> lstTruongThayDoi = new List<clsTruongThayDoi.Data>();
        /// <summary>
        /// Empty means a new contract. It selects the add or update endpoint on save, and a
        /// non-empty value triggers loading in the constructor.
        /// </summary>
        private string IdHD = "";
        private string LinkFileHD = "";
        private string TenFileHD = "";
        private List<BitmapImage> lstBI = new List<BitmapImage>();
        /// <summary>
        /// Server-side file id. It is set by readFileContract or detailContract and sent back by
        /// the search and save requests, together with PathFile below.
        /// </summary>
        private string IdFile = "";
        private string PathFile = "";

        public string TuTimKiem = "";
        /// <summary>
        /// One entry per occurrence of the searched text, shown in lsvTuTimKiem with its Check
        /// flag.
        /// </summary>
        public List<clsViTri> lstVT = new List<clsViTri>();
        public List<clsDanhSachViTri> lstDSVT = new List<clsDanhSachViTri>();
        private List<object> _lstViTriHienThi = new List<object>();
        /// <summary>
        /// Occurrence numbers currently ticked, as strings such as "2". The create-field and
        /// default-field buttons refuse to open their popups while it is empty.
        /// </summary>
        public List<string> lstTuTimKiem = new List<string>();

        /// <summary>
        /// Id, name and positions of the field being edited. They are set by btnSuaTruongTimKiem
        /// and passed to the edit popup.
        /// </summary>
        private string IdTruongTD = "";
        private string TenTruongTD = "";
        private string ViTriTD = "";
        /// <summary>
        /// Match count from the last edit-mode search, stored as text.
        /// </summary>
        private string TongSoTuTK = "";
        /// <summary>
        /// A non-empty IdHopDong opens edit mode. The search, settings and image panels are made
        /// visible, and the saved contract is fetched synchronously before the constructor returns.
        /// With an empty id nothing is fetched, and the panels are made visible once a file is
        /// read.
        /// </summary>
        public ThemMoiHopDongNhanVien(string IdHopDong, frmThanhMenuDoc main, DataLogin_Employee data, string link, string name)
        {
            InitializeComponent();
            // Makes the page its own binding source, so XAML bindings such as LstViTriHienThi
            // resolve against these properties.
            DataContext = this;
            frm = main;
            dt = data;
            IdHD = IdHopDong;
            LinkFileHD = link;
            TenFileHD = name;
            lstTruongThayDoi = new List<clsTruongThayDoi.Data>();
            if (IdHopDong != "")
            {
                pnlTimKiemThongTinThayDoi.Visibility = Visibility.Visible;
                pnlThietLapThongTinThayDoi.Visibility = Visibility.Visible;
                pnlHienThiAnhHD.Visibility = Visibility.Visible;
                LoadDuLieuHDTrongChinhSua(IdHopDong);
            }

        }
        /// <summary>
        /// Only .docx files can be chosen, and cancelling leaves all state unchanged. Any exception
        /// from the upload or the image decoding ends in the same message, not only a timeout.
        /// </summary>
        private void btnDocFile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog op = new System.Windows.Forms.OpenFileDialog();
                op.Filter = "Word documents (.docx)|*.docx";
                System.Windows.Forms.DialogResult result = op.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // Remembered for save, where addContract attaches this file.
                    DuongDanFile = op.FileName;
                    // A new file invalidates earlier search results, so the search box and the
                    // occurrence list are cleared before the upload.
                    textTimKiem.Text = "";
                    LstViTriHienThi = new List<object>();
                    lsvTuTimKiem.ItemsSource = LstViTriHienThi;
                    pnlHienThiAnhHD.Visibility = Visibility.Visible;
                    pnlThietLapThongTinThayDoi.Visibility = Visibility.Visible;
                    pnlTimKiemThongTinThayDoi.Visibility = Visibility.Visible;
                    lstBI = new List<BitmapImage>();
                    LoadDLAnhHopDong(op.FileName);
                    pnlThietLapThongTinThayDoi.Visibility = Visibility.Visible;
                    pnlTimKiemThongTinThayDoi.Visibility = Visibility.Visible;
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Mất quá nhiều thời gian để tải dữ liệu");
            }
        }

        /// <summary>
        /// Fetches a saved contract for editing and rebuilds the page images and the changed-field
        /// list from it. Fields are appended to lstTruongThayDoi, which the constructor has just
        /// created empty.
        /// </summary>
        private void LoadDuLieuHDTrongChinhSua(string Id)
        {
            lstBI = new List<BitmapImage>();
            using (var client = new RestClient(Properties.Resources.URL + "detailContract"))
            {
                var request = new RestRequest();
                request.Method = Method.Post;
                request.AlwaysMultipartFormData = true;
                request.AddHeader("Authorization", dt.token);
                request.AddParameter("id_contract", Id);
                RestResponse response = client.Execute(request);
                string content = response.Content;

                // A failed request is shown to the user and leaves receivedInfo null, as does an
                // empty response, and then nothing is loaded.
                if (!response.IsSuccessful)
                {
                    MessageBox.Show(response.ErrorException.Message);
                }
                clsChiTietHopDong.Root receivedInfo = response.IsSuccessful ? JsonConvert.DeserializeObject<clsChiTietHopDong.Root>(content) : null;

                if (receivedInfo?.data != null)
                {
                    // Set from the contract first and then overwritten by each detail row below,
                    // so the last row's file id and path win. With no rows, IdFile stays empty.
                    PathFile = receivedInfo.data.path;
                    foreach (var b64 in receivedInfo.data.img_org_base64)
                    {
                        // Each image may be a data URL. Splitting on the prefix and taking the
                        // last piece keeps only the Base64 payload, and a bare Base64 string
                        // passes through whole. For "data:image/png;base64,AAAA" the pieces are ""
                        // and "AAAA".
                        string[] ChiTiet = b64.Split(new string[] { "data:image/png;base64," }, StringSplitOptions.None);
                        string Base64 = ChiTiet[ChiTiet.Length - 1];
                        byte[] binaryData = Convert.FromBase64String(Base64);
                        BitmapImage bi = new BitmapImage();
                        bi.BeginInit();
                        bi.StreamSource = new MemoryStream(binaryData);
                        bi.EndInit();

                        lstBI.Add(bi);
                    }

                    // Binding a new list instance is what refreshes the image list, since List<T>
                    // raises no change events.
                    lsvImageHD.ItemsSource = lstBI;

                    clsTruongThayDoi.Data detailFormContract = new clsTruongThayDoi.Data();

                    foreach (var data in receivedInfo.data.detail_form_contract)
                    {
                        detailFormContract = new clsTruongThayDoi.Data();

                        // The loop assigns the same values Count+1 times, so IdTruong ends as the
                        // list's count before the add, which is the new item's zero-based
                        // position. With two fields loaded, the third gets IdTruong "2".
                        for (int i = 0; i <= lstTruongThayDoi.Count; i++)
                        {

                            detailFormContract.IdTruong = i.ToString();
                            detailFormContract.TenTruong = data.new_field;
                            detailFormContract.TuTK = data.old_field;
                            detailFormContract.ViTriThayDoi = data.index_field;
                            detailFormContract.TruongMacDinh = data.default_field;
                        }
                        lstTruongThayDoi.Add(detailFormContract);

                        IdFile = data.id_file;
                        PathFile = data.path_file;
                    }
                    lsvTruongThayDoi.ItemsSource = lstTruongThayDoi;
                }
            }
        }
        /// <summary>
        /// The upload and decoding run synchronously on the UI thread before the click handler
        /// returns, so their exceptions reach the handler's catch.
        /// </summary>
        private void LoadDLAnhHopDong(string duongDan)
        {
            // Uploads the chosen file to readFileContract and replaces the page images. IdFile and
            // PathFile come from the reply, and the later search and save requests refer to the
            // file through them.
            lstBI = new List<BitmapImage>();
            using (var restclient = new RestClient(Properties.Resources.URL + "readFileContract"))
            {
                var request = new RestRequest();
                request.Method = Method.Post;
                request.AlwaysMultipartFormData = true;
                request.AddHeader("Authorization", dt.token);
                request.AddFile("file", duongDan);


                RestResponse response = restclient.Execute(request);
                string content = response.Content;
                clsDanhSachAnhHopDong.RootDanhSachAnhHopDong receivedInfo = JsonConvert.DeserializeObject<clsDanhSachAnhHopDong.RootDanhSachAnhHopDong>(content);

                if (receivedInfo.data != null)
                {
                    IdFile = receivedInfo.data.id_file;
                    PathFile = receivedInfo.data.path;
                    foreach (var b64 in receivedInfo.data.lists_image)
                    {
                        string[] ChiTiet = b64.Split(new string[] { "data:image/png;base64," }, StringSplitOptions.None);
                        string Base64 = ChiTiet[ChiTiet.Length - 1];
                        byte[] binaryData = Convert.FromBase64String(Base64);
                        BitmapImage bi = new BitmapImage();
                        bi.BeginInit();
                        bi.StreamSource = new MemoryStream(binaryData);
                        bi.EndInit();

                        lstBI.Add(bi);
                    }

                    lsvImageHD.ItemsSource = lstBI;
                }
            }
        }

        /// <summary>
        /// Saves the field list. Old names, new names and defaults are joined with commas, while
        /// positions are joined with '|' because each field's positions are already a comma list:
        /// "1,3" and "2" become "1,3|2". The four strings stay aligned by index. On success the
        /// contract list is reloaded and its content replaces this page inside pnlHienThi. Any
        /// failure, including an HTTP error raised by ThrowIfError, is shown and the page stays.
        /// </summary>
        private void bd_Luu_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IdHD == "")
            {
                using (var restclient = new RestClient(Properties.Resources.URL + "addContract"))
                {
                    try
                    {
                        var request = new RestRequest();
                        request.Method = Method.Post;
                        request.AlwaysMultipartFormData = true;
                        request.AddHeader("Authorization", dt.token);
                        request.AddParameter("id_file", IdFile);
                        request.AddParameter("path_file", PathFile);
                        // A new contract always uploads the chosen .docx, along with the id and
                        // path that readFileContract returned.
                        request.AddFile("file", DuongDanFile);

                        List<string> lstTuTK = new List<string>();
                        foreach (var tdtt in lstTruongThayDoi)
                        {
                            lstTuTK.Add(tdtt.TuTK);
                        }

                        string TTruongTD = "";
                        foreach (var t in lstTuTK)
                        {
                            TTruongTD += t + ",";
                        }
                        // This drops the trailing separator. "a" and "b" build "a,b," and then
                        // become "a,b". With no fields the string is empty, and Remove(-1) throws
                        // ArgumentOutOfRangeException. The catch below shows it, so no request is
                        // sent and the page stays open.
                        TTruongTD = TTruongTD.Remove(TTruongTD.Length - 1);
                        request.AddParameter("old_field", TTruongTD);

                        List<string> lstTen = new List<string>();
                        foreach (var ttdoi in lstTruongThayDoi)
                        {
                            lstTen.Add(ttdoi.TenTruong);
                        }

                        string Ten = "";
                        foreach (var t in lstTen)
                        {
                            Ten += t + ",";
                        }
                        // Same trailing-comma trim. With no fields the first Remove has already
                        // thrown, so this line is reached only with at least one field.
                        Ten = Ten.Remove(Ten.Length - 1);
                        request.AddParameter("new_field", Ten);

                        List<string> lstViTriThayDoi = new List<string>();
                        foreach (var vt in lstTruongThayDoi)
                        {
                            lstViTriThayDoi.Add(vt.ViTriThayDoi);
                        }

                        string ViTri = "";
                        foreach (var v in lstViTriThayDoi)
                        {
                            ViTri += v + "|";
                        }
                        // The trailing '|' is trimmed the same way.
                        ViTri = ViTri.Remove(ViTri.Length - 1);
                        request.AddParameter("index_field", ViTri);

                        List<string> lstMD = new List<string>();
                        foreach (var md in lstTruongThayDoi)
                        {
                            lstMD.Add(md.TruongMacDinh);
                        }

                        string MD = "";
                        foreach (var m in lstMD)
                        {
                            MD += m + ",";
                        }
                        MD = MD.Remove(MD.Length - 1);
                        request.AddParameter("default_field", MD);
                        
                        RestResponse response = restclient.Execute(request);
                        // Throws on a failed response, so the list is not reloaded and the catch
                        // reports the error.
                        response.ThrowIfError();
                        LoadDLHopDong();
                        // The list page is built only to borrow its content. LstHD and TongSoDong
                        // come from the reload just above.
                        PageDSHopDongNhanVien danhsach = new PageDSHopDongNhanVien(frm, LstHD, dt, TongSoDong);
                        pnlHienThi.Children.Clear();
                        var content = danhsach.Content;
                        // The content is detached from its page first because WPF allows an
                        // element only one logical parent, and Add would throw otherwise.
                        danhsach.Content = null;
                        pnlHienThi.Children.Add(content as UIElement);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }


            }
            else
            {
                // An update sends the contract id on top of the fields that an add sends.
                using (var restclient = new RestClient(Properties.Resources.URL + "updateContract"))
                {
                    try
                    {
                        var request = new RestRequest();
                        request.Method = Method.Post;
                        request.AlwaysMultipartFormData = true;
                        request.AddHeader("Authorization", dt.token);
                        request.AddParameter("id_contract", IdHD);
                        request.AddParameter("id_file", IdFile);
                        request.AddParameter("path_file", PathFile);
                        // A file is attached only when the user picked a new .docx during this
                        // edit. Otherwise the request refers to the file only through id_file and
                        // path_file.
                        if(DuongDanFile != "")
                        {
                            request.AddFile("file", DuongDanFile);
                        }

                        List<string> lstOF = new List<string>();
                        foreach (var ttdoi in lstTruongThayDoi)
                        {
                            lstOF.Add(ttdoi.TuTK);
                        }

                        string receiveOF = "";
                        foreach (var t in lstOF)
                        {
                            receiveOF += t + ",";
                        }
                        // With an empty field list this Remove(-1) throws and the catch shows the
                        // message, so no update is sent.
                        receiveOF = receiveOF.Remove(receiveOF.Length - 1);
                        request.AddParameter("old_field", receiveOF);

                        List<string> lstNF = new List<string>();
                        foreach (var ttdoi in lstTruongThayDoi)
                        {
                            lstNF.Add(ttdoi.TenTruong);
                        }

                        string receiveNF = "";
                        foreach (var t in lstNF)
                        {
                            receiveNF += t + ",";
                        }
                        receiveNF = receiveNF.Remove(receiveNF.Length - 1);
                        request.AddParameter("new_field", receiveNF);

                        List<string> lstViTriThayDoi = new List<string>();
                        foreach (var ttdoi in lstTruongThayDoi)
                        {
                            lstViTriThayDoi.Add(ttdoi.ViTriThayDoi);
                        }

                        string receiveVT = "";
                        foreach (var t in lstViTriThayDoi)
                        {
                            receiveVT += t + "|";
                        }
                        // Positions are separated by '|', as in the add branch.
                        receiveVT = receiveVT.Remove(receiveVT.Length - 1);
                        request.AddParameter("index_field", receiveVT);

                        List<string> lstDF = new List<string>();
                        foreach (var ttdoi in lstTruongThayDoi)
                        {
                            lstDF.Add(ttdoi.TruongMacDinh);
                        }

                        string receiveDF = "";
                        foreach (var t in lstDF)
                        {
                            receiveDF += t + ",";
                        }
                        receiveDF = receiveDF.Remove(receiveDF.Length - 1);
                        request.AddParameter("default_field", receiveDF);


                        RestResponse response = restclient.Execute(request);
                        response.ThrowIfError();
                        // Same reload and content swap as after an add.
                        LoadDLHopDong();
                        PageDSHopDongNhanVien danhsach = new PageDSHopDongNhanVien(frm, LstHD, dt, TongSoDong);
                        pnlHienThi.Children.Clear();
                        var content = danhsach.Content;
                        danhsach.Content = null;
                        pnlHienThi.Children.Add(content as UIElement);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }

            
        }

        /// <summary>
        /// Fetches all contracts with a blocking GET on the UI thread and rebuilds LstHD and
        /// TongSoDong. Any failure is shown and leaves LstHD empty, so the list page opened
        /// afterwards starts empty.
        /// </summary>
        private void LoadDLHopDong()
        {
            LstHD = new List<clsHopDong.Datum>();
            try
            {
                using (var client = new HttpClient())
                {
                    //Passing service base url  
                    string Baseurl = Properties.Resources.URL + "listContract";
                    client.DefaultRequestHeaders.Add("Authorization", dt.token);
                    Task<HttpResponseMessage> Res = client.GetAsync(Baseurl);
                    // Both .Result calls block until the response and its body have arrived.
                    clsHopDong.Root listHopDong = JsonConvert.DeserializeObject<clsHopDong.Root>(Res.Result.Content.ReadAsStringAsync().Result);
                    if (listHopDong != null)
                    {
                        TongSoDong = listHopDong.total.ToString();
                        foreach (var item in listHopDong.data)
                        {
                            LstHD.Add(item);

                            // After each add the inner loop finishes with i equal to the new
                            // count, so each item's stt is its 1-based position. The third item
                            // gets "3".
                            for (int i = 1; i <= LstHD.Count; i++)
                            {
                                item.stt = i.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region create new field 27/07/2023

        /// <summary>
        /// Searches the loaded file for the typed text through findFileContract and lists one
        /// checkbox entry per occurrence. It switches the buttons to create mode and clears ticked
        /// positions, since occurrence numbers from an earlier search no longer apply. An empty box
        /// only shows a popup.
        /// </summary>
        private void btnSearch_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            lstVT = new List<clsViTri>();
            btnTaoTruong.Visibility = Visibility.Visible;
            btnSuaTruong.Visibility = Visibility.Collapsed;
            btnHuy.Visibility = Visibility.Collapsed;

            if (textTimKiem.Text == "")
            {
                frm.pnlShowPopup.Children.Add(new PopUpThongBao("Bạn chưa nhập nội dung cần tìm kiếm"));
            }
            else
            {
                TuTimKiem = textTimKiem.Text;
                pnlHienThiAnhHD.Visibility = Visibility.Visible;
                LstViTriHienThi = new List<object>();

                lstTuTimKiem = new List<string>();

                // The image list is rebuilt from the search reply. If the reply has no images, the
                // previous pictures stay bound.
                lstBI = new List<BitmapImage>();
                using (var restclient = new RestClient(Properties.Resources.URL + "findFileContract"))
                {
                    var request = new RestRequest();
                    request.Method = Method.Post;
                    request.AlwaysMultipartFormData = true;
                    request.AddHeader("Authorization", dt.token);
                    request.AddParameter("id_file", IdFile);
                    request.AddParameter("path_file", PathFile);
                    request.AddParameter("find_text", textTimKiem.Text);
                    RestResponse response = restclient.Execute(request);
                    string content = response.Content;
                    if (!response.IsSuccessful)
                    {
                        MessageBox.Show(response.ErrorException.Message);
                    }
                    clsTimKiemTu.Root receivedInfo = response.IsSuccessful ? JsonConvert.DeserializeObject<clsTimKiemTu.Root>(content) : null;
                    if (receivedInfo?.data != null)
                    {
                        if(receivedInfo.data.image != null)
                        {
                            foreach (var b64 in receivedInfo.data.image)
                            {
                                string[] ChiTiet = b64.Split(new string[] { "data:image/png;base64," }, StringSplitOptions.None);
                                string Base64 = ChiTiet[ChiTiet.Length - 1];
                                byte[] binaryData = Convert.FromBase64String(Base64);
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                bi.StreamSource = new MemoryStream(binaryData);
                                bi.EndInit();

                                lstBI.Add(bi);
                            }

                            lsvImageHD.ItemsSource = lstBI;
                        }

                        pnlTaoTruong.Visibility = Visibility.Visible;

                        // number_text is the match count. Entries are labelled with a 1-based
                        // index, so "abc" with 3 matches gives "abc(1)", "abc(2)" and "abc(3)",
                        // and the checkbox handlers parse this index back out.
                        for (int i = 1; i <= receivedInfo.data.number_text; i++)
                        {
                            clsViTri vt = new clsViTri();
                            vt.TenVT = textTimKiem.Text + "(" + i.ToString() + ")";
                            vt.Check = "0";
                            lstVT.Add(vt);
                        }
                    }
                }
                // Set even when the request failed, which then shows an empty list.
                lsvTuTimKiem.ItemsSource = lstVT;
            }
        }
        


        /// <summary>
        /// Setting this raises PropertyChanged under the name "LstViTriHienThi" so that bindings
        /// to it refresh. Assigning to the backing field would not notify.
        /// </summary>
        public List<object> LstViTriHienThi
        {
            get { return _lstViTriHienThi; }
            set
            {
                _lstViTriHienThi = value;
                OnPropertyChanged("LstViTriHienThi");
            }
        }

        /// <summary>
        /// Needs at least one ticked occurrence. The popup gets this page and the current field
        /// name and id, which keep the values from the last edit-mode selection, or stay empty if
        /// there was none.
        /// </summary>
        private void btnTaoTruong_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if(lstTuTimKiem.Count == 0)
            {
                frm.pnlShowPopup.Children.Add(new PopUpThongBao("Hãy chọn ít nhất 1 trường thông tin để thiết lập"));
            }
            else
            {
                frm.pnlShowPopup.Children.Add(new PopUpTaoTruongNhanVien(this, "Tạo trường thay đổi thông tin", TenTruongTD, IdTruongTD));
            }
            
        }

        /// <summary>
        /// Reads the occurrence number back out of a label such as "abc(2)". Splitting on '(' and
        /// taking the last piece gives "2)", and splitting that on ')' gives "2". Taking the last
        /// piece keeps the result right when the search text itself contains '('. Remove drops only
        /// the first matching entry.
        /// </summary>
        private void chkTuTimKiem_Unchecked(object sender, RoutedEventArgs e)
        {
            clsViTri vt = (clsViTri)((System.Windows.Controls.CheckBox)sender).DataContext;

            string[] tachMoNgoac = vt.TenVT.Split('(');
            string sauMoNgoac = tachMoNgoac[tachMoNgoac.Length - 1];

            string[] tachDongNgoac = sauMoNgoac.Split(')');
            string soViTri = tachDongNgoac[0];
            lstTuTimKiem.Remove(soViTri);


            // Updates every lstVT entry with the same label, which is normally just the checkbox's
            // own item.
            foreach (var item in lstVT)
            {
                if (vt.TenVT == item.TenVT)
                {
                    item.Check = "0";
                }
            }
        }

        /// <summary>
        /// Deletes the selected changed field. With nothing selected, the list is only rebound.
        /// </summary>
        private void btnXoaTruongTimKiem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var truong = (clsTruongThayDoi.Data)lsvTruongThayDoi.SelectedItem;

            if (truong != null)
            {
                lstTruongThayDoi.Remove(truong);
                // A copy is made so the ListView gets a new ItemsSource instance and rebuilds,
                // since List<T> raises no change events.
                lstTruongThayDoi = lstTruongThayDoi.ToList();
            }
            lsvTruongThayDoi.ItemsSource = lstTruongThayDoi;
        }

        /// <summary>
        /// Same guard as field creation. The default-field popup receives this page.
        /// </summary>
        private void btnTruongMacDinh_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (lstTuTimKiem.Count == 0)
            {
                frm.pnlShowPopup.Children.Add(new PopUpThongBao("Hãy chọn ít nhất 1 trường thông tin để thiết lập"));
            }
            else
            {
                frm.pnlShowPopup.Children.Add(new PopUpTruongMacDinhNhanVien(this));
            }
            
        }

        /// <summary>
        /// Puts the selected changed field into edit mode. Its search text, name, id and positions
        /// are loaded, the buttons switch to edit mode, and the search is rerun so that occurrences
        /// saved for the field come back ticked. With nothing selected, the current search text and
        /// the previous edit values are used.
        /// </summary>
        private void btnSuaTruongTimKiem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ticked positions start empty before the search is rerun.
            lstTuTimKiem = new List<string>();
            LstViTriHienThi = new List<object>();
            btnTaoTruong.Visibility = Visibility.Collapsed;
            btnSuaTruong.Visibility = Visibility.Visible;
            btnHuy.Visibility = Visibility.Visible;
            var truong = (clsTruongThayDoi.Data)lsvTruongThayDoi.SelectedItem;

            if (truong != null)
            {
                textTimKiem.Text = truong.TuTK;
                TenTruongTD = truong.TenTruong;
                IdTruongTD = truong.IdTruong;
                ViTriTD = truong.ViTriThayDoi;
            }
            lstVT = new List<clsViTri>();

            TuTimKiem = textTimKiem.Text;
            pnlHienThiAnhHD.Visibility = Visibility.Visible;

            lstBI = new List<BitmapImage>();
            using (var restclient = new RestClient(Properties.Resources.URL + "findFileContract"))
            {
                var request = new RestRequest();
                request.Method = Method.Post;
                request.AlwaysMultipartFormData = true;
                request.AddHeader("Authorization", dt.token);
                request.AddParameter("id_file", IdFile);
                request.AddParameter("path_file", PathFile);
                request.AddParameter("find_text", textTimKiem.Text);
                RestResponse response = restclient.Execute(request);
                string content = response.Content;
                if (!response.IsSuccessful)
                {
                    MessageBox.Show(response.ErrorException.Message);
                }
                clsTimKiemTu.Root receivedInfo = response.IsSuccessful ? JsonConvert.DeserializeObject<clsTimKiemTu.Root>(content) : null;
                if (receivedInfo?.data != null)
                {
                    TongSoTuTK = receivedInfo.data.number_text.ToString();
                    if (receivedInfo.data.image != null)
                    {
                        foreach (var b64 in receivedInfo.data.image)
                        {
                            string[] ChiTiet = b64.Split(new string[] { "data:image/png;base64," }, StringSplitOptions.None);
                            string Base64 = ChiTiet[ChiTiet.Length - 1];
                            byte[] binaryData = Convert.FromBase64String(Base64);
                            BitmapImage bi = new BitmapImage();
                            bi.BeginInit();
                            bi.StreamSource = new MemoryStream(binaryData);
                            bi.EndInit();

                            lstBI.Add(bi);
                        }

                        lsvImageHD.ItemsSource = lstBI;
                    }

                    pnlTaoTruong.Visibility = Visibility.Visible;

                    // Saved positions are a comma list such as "1,3". With 3 matches this ticks
                    // "abc(1)" and "abc(3)" and leaves "abc(2)" unticked. The comparison is by
                    // exact string, so " 3" would not match.
                    string[] lstViTriDaLuu = ViTriTD.Split(',');
                    // The loop bound is the match count, read back from the text stored in
                    // TongSoTuTK.
                    for (int i = 1; i <= int.Parse(TongSoTuTK); i++)
                    {
                        clsViTri vt = new clsViTri();
                        vt.Check = "0";
                        vt.TenVT = textTimKiem.Text + "(" + i.ToString() + ")";
                        
                        foreach(var viTriDaLuu in lstViTriDaLuu)
                        {
                            if (viTriDaLuu == i.ToString())
                            {
                                vt.Check = "1";
                            }
                        }
                        lstVT.Add(vt);
                    }
                }
            }
              
            lsvTuTimKiem.ItemsSource = lstVT;
        }

        /// <summary>
        /// Opens the same popup as creation, with the edit title and the field chosen by
        /// btnSuaTruongTimKiem.
        /// </summary>
        private void btnSuaTruong_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            frm.pnlShowPopup.Children.Add(new PopUpTaoTruongNhanVien(this, "Chỉnh sửa trường thay đổi thông tin", TenTruongTD, IdTruongTD));
        }

        /// <summary>
        /// Only returns the buttons to create mode. The stored edit name, id and positions are
        /// kept.
        /// </summary>
        private void btnHuy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            btnTaoTruong.Visibility = Visibility.Visible;
            btnSuaTruong.Visibility = Visibility.Collapsed;
            btnHuy.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Mirror of the unchecked handler. It parses the occurrence number from the label and
        /// appends it, so numbers are kept in click order, not sorted.
        /// </summary>
        private void chkTuTimKiem_Checked(object sender, RoutedEventArgs e)
        {
            clsViTri vt = (clsViTri)((System.Windows.Controls.CheckBox)sender).DataContext;

            string[] tachMoNgoac = vt.TenVT.Split('(');
            string sauMoNgoac = tachMoNgoac[tachMoNgoac.Length - 1];

            string[] tachDongNgoac = sauMoNgoac.Split(')');
            string soViTri = tachDongNgoac[0];
            lstTuTimKiem.Add(soViTri);

            foreach (var item in lstVT)
            {
                if (vt.TenVT == item.TenVT)
                {
                    item.Check = "1";
                }
            }
        }

        /// <summary>
        /// Forwards the wheel to the outer ScrollViewer. Subtracting Delta scrolls up when the
        /// wheel rolls away from the user: a Delta of 120 lowers the offset by 120.
        /// </summary>
        private void lsvImageHD_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            scrollImageHD.ScrollToVerticalOffset(scrollImageHD.VerticalOffset - e.Delta);
        }
        #endregion
    }
}
#pragma warning restore CS0108 // Member hides inherited member; missing new keyword
