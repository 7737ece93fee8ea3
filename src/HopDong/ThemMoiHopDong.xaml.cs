/*
 * Runs a WPF page that creates or edits a contract built from a Word file. Reading a .docx uploads
 * it, and the server returns page images plus a file handle (IdFile, PathFile) that every later
 * search and save sends back. A text search returns how many times the text occurs; each
 * occurrence becomes a checkbox named "text(n)", and ticked numbers collect in lstTuTimKiem before
 * the page passes itself to the field popups. Saving flattens lstTruongThayDoi into four parallel
 * delimited parameters, posts them to addContract or updateContract depending on whether IdHD is
 * empty, then reloads the contract list and moves that page's content into pnlHienThi. Every
 * request runs synchronously on the UI thread with the login token as the Authorization header.
 */
using AppCRM.Class;
using AppCRM.Model.APIEntity;
using AppCRM.Tool;
using AppCRM.ViewsCongTy.HopDong.Popup;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Linq;


namespace AppCRM.Views.HopDong
{
    /// <summary>
    /// Interaction logic for ThemMoiHopDong.xaml
    /// </summary>
    public partial class ThemMoiHopDong : Page
    {
        /// <summary>
        /// Login data; its token is sent as the Authorization header on every request this page
        /// makes.
        /// </summary>
        DataLogin_Company dt;
        /// <summary>
        /// Main window; its pnlShowPopup hosts the notice and field popups opened from this page.
        /// </summary>
        frmTrangChuSauDangNhapCongTy frm ;
        /// <summary>
        /// Raised only through OnPropertyChanged, which the LstViTriHienThi setter calls.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Local path of the chosen .docx. Create mode always uploads it, while update mode uploads
        /// it only when it is non-empty, so an edit without a new file keeps the stored one.
        /// </summary>
        String DuongDanFile = "";
        /// <summary>
        /// Filled by LoadDLHopDong after a save and handed to PageDSHopDong together with
        /// TongSoDong.
        /// </summary>
        List<clsHopDong.Datum> _lstHD = new List<clsHopDong.Datum>();
        public List<clsHopDong.Datum> LstHD
        {
            get => _lstHD;
            set { _lstHD = value; }
        }
        String TongSoDong = "";
        clsDanhSachAnhHopDong danhsachanh = new clsDanhSachAnhHopDong();
        public clsDanhSachAnhHopDong Danhsachanh
        {
            get => danhsachanh;
            set { danhsachanh = value; }
        }
        /// <summary>
        /// Configured fields; on save each item's TuTK, TenTruong, ViTriThayDoi and TruongMacDinh
        /// become one entry in four parallel request parameters, so their order must stay aligned.
        /// </summary>
        public List<clsTruongThayDoi.Data> lstTruongThayDoi = new List<clsTruongThayDoi.Data>();
        /// <summary>
        /// Empty means create mode; any other value is the contract id used for detailContract and
        /// updateContract.
        /// </summary>
        String IdHD = "";
        String LinkFileHD = "";
        String TenFileHD = "";
        /// <summary>
        /// Page images currently shown in lsvImageHD; each load or search replaces the whole list.
        /// </summary>
        List<BitmapImage> lstBI = new List<BitmapImage>();
        /// <summary>
        /// Server handle for the uploaded file, set by readFileContract or detailContract and
        /// required by findFileContract and both save calls.
        /// </summary>
        string IdFile = "";
        string PathFile = "";
        /// <summary>
        /// Copy of the last searched text, set each time a search or edit-search runs.
        /// </summary>
        public string TuTimKiem = "";
        /// <summary>
        /// One checkbox item per occurrence of the searched text, named "text(n)" with Check "0" or
        /// "1".
        /// </summary>
        public List<AppCRM.Class.HopDong.clsViTri> lstVT = new List<AppCRM.Class.HopDong.clsViTri>();
        public List<AppCRM.Class.HopDong.clsDanhSachViTri> lstDSVT = new List<AppCRM.Class.HopDong.clsDanhSachViTri>();
        private List<Object> _lstViTriHienThi = new List<Object>();

        /// <summary>
        /// Occurrence numbers (as strings) the user has ticked; the Checked and Unchecked handlers
        /// keep it in step with the checkboxes.
        /// </summary>
        public List<String> lstTuTimKiem = new List<String>();


        public ThemMoiHopDong(String IdHopDong , frmTrangChuSauDangNhapCongTy main ,DataLogin_Company data , string link , string name)
        {
            InitializeComponent();
            // Binding against the page itself lets XAML bind to its public properties.
            this.DataContext = this;
            frm = main;
            dt = data;
            this.IdHD = IdHopDong;
            this.LinkFileHD = link;
            this.TenFileHD = name;
            // Starts the field list empty so the edit load below only appends server fields.
            lstTruongThayDoi = new List<clsTruongThayDoi.Data>();
            // An empty id leaves the panels at their XAML defaults until a file is read.
            if (IdHopDong == "")
            {
               
            }
            else
            {
                pnlTimKiemThongTinThayDoi.Visibility = Visibility.Visible;
                pnlThietLapThongTinThayDoi.Visibility = Visibility.Visible;
                pnlHienThiAnhHD.Visibility = Visibility.Visible;
                // Loading here fills IdFile and PathFile, so in edit mode the user can search
                // without reading a file again.
                LoadDuLieuHDTrongChinhSua(IdHopDong);

            }

        }

        private void btnDocFile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var openFileDialog = new System.Windows.Forms.OpenFileDialog();
                // Only .docx files can be picked.
                openFileDialog.Filter = "Word documents (.docx)|*.docx";
                System.Windows.Forms.DialogResult dialogResult = openFileDialog.ShowDialog();

                // Cancelling the dialog changes nothing on the page.
                if (dialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Kept for the save call, which uploads this path again with the field
                    // settings.
                    DuongDanFile = openFileDialog.FileName;
                    // The search box is cleared because previous matches belong to the previous
                    // file.
                    textTimKiem.Text = "";
 
                    // Going through the LstViTriHienThi setter raises PropertyChanged; lsvTuTimKiem
                    // is then cleared of the previous file's matches.
                    LstViTriHienThi = new List<Object>();
                    lsvTuTimKiem.ItemsSource = LstViTriHienThi;
                    pnlHienThiAnhHD.Visibility = Visibility.Visible;
                    pnlThietLapThongTinThayDoi.Visibility = Visibility.Visible;
                    pnlTimKiemThongTinThayDoi.Visibility = Visibility.Visible;
                    // LoadDLAnhHopDong also resets lstBI, so the preview never mixes pages of two
                    // files.
                    lstBI = new List<BitmapImage>();
                    // Upload and image decoding happen here; any exception from them lands in the
                    // catch below.
                    LoadDLAnhHopDong(openFileDialog.FileName);
                    pnlThietLapThongTinThayDoi.Visibility = Visibility.Visible;
                    pnlTimKiemThongTinThayDoi.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // Every failure, whatever its cause, shows this fixed message about loading taking
                // too long and leaves the previous image list displayed.
                System.Windows.Forms.MessageBox.Show("Mất quá nhiều thời gian để tải dữ liệu");
            }

        }
        
        /// <summary>
        /// Fetches a saved contract, shows its original page images, rebuilds lstTruongThayDoi from
        /// detail_form_contract and restores the file handle so search and update can reuse it.
        /// </summary>
        private void LoadDuLieuHDTrongChinhSua(String Id)
        {
            lstBI = new List<BitmapImage>();
            // The edit load runs synchronously on the UI thread. A failed request is shown to the
            // user and an empty body loads nothing.
            using (var restclient = new RestSharp.RestClient(Properties.Resources.URL + "detailContract"))
            {
                var request = new RestSharp.RestRequest();
                request.Method = RestSharp.Method.Post;
                request.AlwaysMultipartFormData = true;
                request.AddHeader("Authorization", dt.token);
                // The contract id is the only form field; the server answers with images, the path
                // and the saved field settings.
                request.AddParameter("id_contract", Id, true);
                var response = restclient.Execute(request); 
                var content = response.Content;
                if (!response.IsSuccessful)
                {
                    MessageBox.Show(response.ErrorException.Message);
                }
                // Only a successful response is deserialized; on failure chiTietHopDong is null
                // and the null-conditional check below skips all loading.
                AppCRM.Class.HopDong.clsChiTietHopDong.Root chiTietHopDong = response.IsSuccessful ? JsonConvert.DeserializeObject<AppCRM.Class.HopDong.clsChiTietHopDong.Root>(content) : null;
                if (chiTietHopDong?.data != null)
                {
                    // Set first from the contract; each detail entry below may overwrite it with
                    // its own path_file.
                    PathFile = chiTietHopDong.data.path;
                    foreach (var base64 in chiTietHopDong.data.img_org_base64)
                    {

                        // Splitting on the data-URI prefix and taking the last piece accepts both
                        // forms: a prefixed string splits into an empty piece and the payload,
                        // while a bare payload stays as a single piece.
                        string[] ChiTiet = base64.Split(new string[] { "data:image/png;base64," }, StringSplitOptions.None);

                        string Base64 = ChiTiet[ChiTiet.Length - 1];

                        byte[] binaryData = Convert.FromBase64String(Base64);
                        // StreamSource can only be set between BeginInit and EndInit, and the
                        // MemoryStream stays attached to the image after EndInit.
                        BitmapImage bi = new BitmapImage();
                        bi.BeginInit();
                        bi.StreamSource = new MemoryStream(binaryData);
                        bi.EndInit();
                        lstBI.Add(bi);
                    }

                    // A new list instance is assigned so the ListView rebinds to the decoded
                    // pages.
                    lsvImageHD.ItemsSource = lstBI;
                    var detailFormContract = new clsTruongThayDoi.Data();
                    foreach (var data in chiTietHopDong.data.detail_form_contract)
                    {
                        detailFormContract = new clsTruongThayDoi.Data();
                        // The loop rewrites the same fields on each pass, so only the last pass
                        // counts and IdTruong becomes the count before the add; with two fields
                        // already loaded it runs for 0, 1 and 2 and leaves "2", giving zero-based
                        // ids in server order.
                        for (int i = 0; i <= lstTruongThayDoi.Count; i++)
                        {
                            detailFormContract.IdTruong = i.ToString();
                            detailFormContract.TenTruong = data.new_field;
                            detailFormContract.TuTK = data.old_field;
                            detailFormContract.ViTriThayDoi = data.index_field;
                            detailFormContract.TruongMacDinh = data.default_field;
                        }

                        lstTruongThayDoi.Add(detailFormContract);
                        // When there are several entries, the last one's id_file and path_file
                        // win.
                        IdFile = data.id_file;
                        PathFile = data.path_file;

                    }

                    lsvTruongThayDoi.ItemsSource = lstTruongThayDoi;

                }
            }
        }
         
        /// <summary>
        /// Runs synchronously, so its exceptions reach the caller's catch.
        /// </summary>
        private void LoadDLAnhHopDong(string duongDan)
        {
            // Reset here as well as in the caller, so every upload starts from an empty preview.
            lstBI = new List<BitmapImage>();
            using (var restclient = new RestSharp.RestClient(Properties.Resources.URL + "readFileContract"))
            {
                var request = new RestSharp.RestRequest();
                request.Method = RestSharp.Method.Post;
                request.AlwaysMultipartFormData = true;
                request.AddHeader("Authorization", dt.token);
                // The chosen .docx is sent as the multipart part named "file".
                request.AddFile("file", duongDan);
                var response = restclient.Execute(request);
                var content = response.Content;
               // No success check is made: a null or non-JSON body leaves receivedInfo null or
               // throws, and either way the exception reaches btnDocFile's catch.
               clsDanhSachAnhHopDong.RootDanhSachAnhHopDong receivedInfo = JsonConvert.DeserializeObject<clsDanhSachAnhHopDong.RootDanhSachAnhHopDong>(content);
                if (receivedInfo.data != null)
                {
                    // These two values identify the uploaded copy on the server; search and save
                    // send them back instead of re-uploading.
                    IdFile = receivedInfo.data.id_file;
                    PathFile = receivedInfo.data.path; 
                        // Same prefix handling as the edit load: the last piece after the data-URI
                        // prefix is decoded.
                        foreach (var base64 in receivedInfo.data.lists_image)
                        {

                            string[] ChiTiet = base64.Split(new string[] { "data:image/png;base64," }, StringSplitOptions.None);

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
        /// Saves the configured fields: create mode posts the file to addContract, and edit mode
        /// posts the contract id to updateContract. On success both reload the list and swap to the
        /// list page; on any exception they show its message and stay here.
        /// </summary>
        private void bd_Luu_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        { 
            if (IdHD == "")
            {
                using (var restclient = new RestSharp.RestClient(Properties.Resources.URL + "addContract"))
                {
                    try
                    {
                        var request = new RestSharp.RestRequest();
                        request.Method = RestSharp.Method.Post;
                        request.AlwaysMultipartFormData = true;
                        request.AddHeader("Authorization", dt.token);
                        // Handle and path from the earlier read tie the saved fields to the copy
                        // the server already holds.
                        request.AddParameter("id_file", IdFile, true);
                        request.AddParameter("path_file", PathFile, true);
                        // Create mode always attaches DuongDanFile, so a contract can only be
                        // created after a file has been read.
                        request.AddFile("file", DuongDanFile);
                        List<String> lstOldField = new List<String>();
                        // Builds old_field: each field's searched text, comma-joined in list
                        // order; fields "A" and "B" give "A,B".
                        foreach (var item  in lstTruongThayDoi)
                        {
                            lstOldField.Add(item.TuTK);
                        }
                        string OldField = "";

                        foreach (var item in lstOldField)
                        {
                            OldField += item + ",";
                        }
                        // Remove(Length - 1) strips the trailing comma. With no fields, OldField
                        // is empty and Remove(-1) throws ArgumentOutOfRangeException, which the
                        // catch shows, so nothing is sent and the page stays open.
                        OldField = OldField.Remove(OldField.Length - 1);
                        // Posted as a form field; the server pairs entries by position across the
                        // four lists.
                        request.AddParameter("old_field", OldField, true);
                        // new_field holds each field's name in the same order as old_field.
                        List<String> lstNewField = new List<String>();
                        foreach (var item in lstTruongThayDoi)
                        {
                            lstNewField.Add(item.TenTruong);
                        }
                        string NewField = "";

                        foreach (var item in lstNewField)
                        {
                            NewField += item + ",";
                        }
                        NewField = NewField.Remove(NewField.Length - 1);
                        request.AddParameter("new_field", NewField, true);


                        // index_field joins each field's ViTriThayDoi with "|", because each of
                        // those values is itself a comma list; "1,3" and "2" give "1,3|2".
                        List<String> lstIndexField = new List<String>();
                        foreach (var item in lstTruongThayDoi)
                        {
                            lstIndexField.Add(item.ViTriThayDoi);
                        }
                        string IndexField = "";

                        foreach (var item in lstIndexField)
                        {
                            IndexField += item + "|";
                        }
                        IndexField = IndexField.Remove(IndexField.Length - 1);
                        request.AddParameter("index_field", IndexField, true);


                        // default_field holds each field's TruongMacDinh, comma-joined in the same
                        // order.
                        List<String> lstDefaultField = new List<String>();
                        foreach (var item in lstTruongThayDoi)
                        {
                            lstDefaultField.Add(item.TruongMacDinh);
                        }
                        string DefaultField = "";

                        foreach (var item in lstDefaultField)
                        {
                            DefaultField += item + ",";
                        }
                        DefaultField = DefaultField.Remove(DefaultField.Length - 1);
                        request.AddParameter("default_field", DefaultField, true);

                        var response = restclient.Execute(request);
                        // ThrowIfError turns a failed response into an exception, so the
                        // navigation below only runs after the server accepts the save.
                        response.ThrowIfError();

                        // Refreshes LstHD and TongSoDong before they are handed to the list page.
                        LoadDLHopDong();
                        PageDSHopDong danhSach = new PageDSHopDong(frm, LstHD, dt, TongSoDong);
                        pnlHienThi.Children.Clear();
                        // An element can only have one parent, so the list page's content is
                        // detached by setting Content to null before it is added to pnlHienThi.
                        var uiElement = danhSach.Content as UIElement;
                        danhSach.Content = null;
                        pnlHienThi.Children.Add(uiElement);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
               
            }
            else
            {
                // The update posts the same four field lists plus id_contract.
                using (var restclient = new RestSharp.RestClient(Properties.Resources.URL + "updateContract"))
                {
                    try
                    {
                        var request = new RestSharp.RestRequest();
                        request.Method = RestSharp.Method.Post;
                        request.AlwaysMultipartFormData = true;
                        request.AddHeader("Authorization", dt.token);
                        request.AddParameter("id_contract", IdHD, true);
                        request.AddParameter("id_file", IdFile, true);
                        request.AddParameter("path_file", PathFile, true);
                       
                        // Without a newly chosen file, only the stored handle and path are sent.
                        if (DuongDanFile != "")
                        {
                            request.AddFile("file", DuongDanFile);
                        }
                        else {

                        }
                        List<String> lstOldField = new List<String>();
                        foreach (var item in lstTruongThayDoi)
                        {
                            lstOldField.Add(item.TuTK);
                        }
                        string OldField = "";

                        foreach (var item in lstOldField)
                        {
                            OldField += item + ",";
                        }
                        // As in create mode, an empty field list makes Remove(-1) throw, and the
                        // catch shows the error without sending.
                        OldField = OldField.Remove(OldField.Length - 1);
                        request.AddParameter("old_field", OldField, true);
                        List<String> lstNewField = new List<String>();
                        foreach (var item in lstTruongThayDoi)
                        {
                            lstNewField.Add(item.TenTruong);
                        }
                        string NewField = "";

                        foreach (var item in lstNewField)
                        {
                            NewField += item + ",";
                        }
                        NewField = NewField.Remove(NewField.Length - 1);
                        request.AddParameter("new_field", NewField, true);


                        List<String> lstIndexField = new List<String>();
                        foreach (var item in lstTruongThayDoi)
                        {
                            lstIndexField.Add(item.ViTriThayDoi);
                        }
                        string IndexField = "";

                        foreach (var item in lstIndexField)
                        {
                            IndexField += item + "|";
                        }
                        // Fields are separated by "|" here too, because each ViTriThayDoi is
                        // already comma-separated.
                        IndexField = IndexField.Remove(IndexField.Length - 1);
                        request.AddParameter("index_field", IndexField, true);


                        List<String> lstDefaultField = new List<String>();
                        foreach (var item in lstTruongThayDoi)
                        {
                            lstDefaultField.Add(item.TruongMacDinh);
                        }
                        string DefaultField = "";

                        foreach (var item in lstDefaultField)
                        {
                            DefaultField += item + ",";
                        }
                        DefaultField = DefaultField.Remove(DefaultField.Length - 1);
                        request.AddParameter("default_field", DefaultField, true);

                        var response = restclient.Execute(request);
                        // A rejected update throws here, so the page stays open and shows the
                        // message.
                        response.ThrowIfError();
                        LoadDLHopDong();
                        PageDSHopDong danhSach = new PageDSHopDong(frm, LstHD, dt, TongSoDong);
                        pnlHienThi.Children.Clear();
                        var uiElement = danhSach.Content as UIElement;
                        danhSach.Content = null;
                        pnlHienThi.Children.Add(uiElement);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
 
             
        }
       
        /// <summary>
        /// Reloads the contract list into LstHD with 1-based row numbers and stores the server's
        /// total in TongSoDong; errors only show a message and leave LstHD empty.
        /// </summary>
        private void LoadDLHopDong()
        {
            // Replaced first, so a failed load yields an empty list rather than a stale one.
            LstHD = new List<clsHopDong.Datum>();
            try
            {

                using (var httpClient = new HttpClient())
                {
                    var url = Properties.Resources.URL + "listContract";
                    // The token is added to this client's default headers, and the client is
                    // disposed when the block ends.
                    httpClient.DefaultRequestHeaders.Add("Authorization", dt.token);
                    var response = httpClient.GetAsync(url);

                    // .Result blocks the UI thread until the response arrives. A null body
                    // deserializes to null and is skipped; any exception is caught below and its
                    // message shown.
                    clsHopDong.Root listHopDong = JsonConvert.DeserializeObject<clsHopDong.Root>(response.Result.Content.ReadAsStringAsync().Result);
                    if (listHopDong != null)
                    {
                        // The server's total, kept as text for PageDSHopDong, which may differ
                        // from the number of rows returned.
                        TongSoDong = listHopDong.total.ToString();
                        foreach (var item in listHopDong.data)
                        {
                            LstHD.Add(item);
                            // After each add the loop writes 1 to Count into stt and keeps only
                            // the last value, so the third row gets "3"; a null data list throws
                            // and is caught below.
                            for (int j = 1; j <= LstHD.Count; j++)
                            {
                                item.stt = j.ToString();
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

        /// <summary>
        /// Searches the uploaded file for the typed text, replaces the preview with the returned
        /// images and lists one unticked checkbox per occurrence.
        /// </summary>
        private void btnSearch_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            lstVT = new List<AppCRM.Class.HopDong.clsViTri>();
            // A plain search switches the buttons back to create mode, leaving edit mode if it was
            // active.
            btnTaoTruong.Visibility = Visibility.Visible;
            btnSuaTruong.Visibility = Visibility.Collapsed;
            btnHuy.Visibility = Visibility.Collapsed;
            // Empty text opens a notice popup and sends no request.
            if (textTimKiem.Text == "")
            { 
                frm.pnlShowPopup.Children.Add(new AppCRM.Tool.PopUpThongBao("Bạn chưa nhập nội dung cần tìm kiếm"));
            }
            else
            {
               
                TuTimKiem = textTimKiem.Text;
                pnlHienThiAnhHD.Visibility = Visibility.Visible;
                LstViTriHienThi = new List<object>();
                // Clearing lstTuTimKiem drops ticks from any earlier search, since the new
                // checkboxes all start unticked.
                lstTuTimKiem = new List<string>();
                lstBI = new List<BitmapImage>();
                using (var restclient = new RestSharp.RestClient(Properties.Resources.URL + "findFileContract"))
                {
                    var request = new RestSharp.RestRequest();
                    request.Method = RestSharp.Method.Post;
                    request.AlwaysMultipartFormData = true;
                    request.AddHeader("Authorization", dt.token);
                    // Searching relies on IdFile and PathFile from a prior file read or edit load.
                    request.AddParameter("id_file", IdFile, true);
                    request.AddParameter("path_file", PathFile, true);
                    request.AddParameter("find_text", textTimKiem.Text, true);
                    var response = restclient.Execute(request);
                    var content = response.Content;
                    if (!response.IsSuccessful)
                    {
                        MessageBox.Show(response.ErrorException.Message);
                    }
                    // A failed request leaves ketQuaTimKiem null, so only the checkbox list (now
                    // empty) is rebound below.
                    clsTimKiemTu.Root ketQuaTimKiem = response.IsSuccessful ? JsonConvert.DeserializeObject<clsTimKiemTu.Root>(content) : null;
                    if (ketQuaTimKiem?.data != null)
                    {
                        // Without images in the result, the previous preview stays bound even
                        // though lstBI was reset.
                        if (ketQuaTimKiem.data.image!=null)
                        {
                            foreach (var base64 in ketQuaTimKiem.data.image)
                            {

                                string[] ChiTiet = base64.Split(new string[] { "data:image/png;base64," }, StringSplitOptions.None);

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
                        // number_text is the count of occurrences; for 3 this adds "text(1)",
                        // "text(2)" and "text(3)", and the bracketed number is what the checkbox
                        // handlers parse.
                        for (int i = 1; i <= ketQuaTimKiem.data.number_text; i++)
                        {
                            AppCRM.Class.HopDong.clsViTri vt = new AppCRM.Class.HopDong.clsViTri();
                            vt.TenVT = textTimKiem.Text + '(' + i + ')';
                            vt.Check = "0";
                            lstVT.Add(vt);
                        }
                    }
                }
                // Rebound even after a failure, so old occurrence boxes never outlive a new
                // search.
                lsvTuTimKiem.ItemsSource = lstVT;
            }
        }

        /// <summary>
        /// Display list of positions; its setter raises PropertyChanged, and the page reassigns it
        /// to clear it.
        /// </summary>
        public List<Object> LstViTriHienThi
        {
            get
            {
                return _lstViTriHienThi;
            }
            set
            {
                _lstViTriHienThi = value;
                OnPropertyChanged("LstViTriHienThi");
            }
        }

        /// <summary>
        /// Opening the field popup requires at least one ticked occurrence; otherwise a notice is
        /// shown.
        /// </summary>
        private void btnTaoTruong_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if(lstTuTimKiem.Count == 0)
                frm.pnlShowPopup.Children.Add(new AppCRM.Tool.PopUpThongBao("Hãy chọn ít nhất 1 trường thông tin để thiết lập"));
            else{
                // TenTruongTD and IdTruongTD keep whatever an earlier edit selection left in them,
                // or empty strings if none has been made.
                frm.pnlShowPopup.Children.Add(new PopUpTaoTruong(this , "Tạo trường thay đổi thông tin" , TenTruongTD,IdTruongTD));
            }
        }
        /// <summary>
        /// Removes the occurrence number parsed from "text(n)" and marks the matching item
        /// unticked.
        /// </summary>
        private void chkTuTimKiem_Unchecked(object sender, RoutedEventArgs e)
        {
            var vt = (sender as CheckBox).DataContext as AppCRM.Class.HopDong.clsViTri;
            // Splitting on '(' and taking the last piece handles text that contains brackets:
            // "x(y)(2)" gives "2)", and splitting that on ')' gives "2".
            String[] tachMoNgoac = vt.TenVT.Split('(');
            string sauMoNgoac = tachMoNgoac[tachMoNgoac.Length - 1];
            String[] tachDongNgoac = sauMoNgoac.Split(')');
            string soViTri = tachDongNgoac[0];
            // Remove takes out the first equal string only, matching the single Add made by the
            // Checked handler.
            lstTuTimKiem.Remove(soViTri);
            // Items are matched by name, and every item with that name is updated.
            foreach (var item in lstVT)
            {
                if (vt.TenVT == item.TenVT)
                {
                    item.Check = "0";
                }
            }
        }

        /// <summary>
        /// Deletes the selected field row; with no selection the list is only rebound.
        /// </summary>
        private void btnXoaTruongTimKiem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var truong =(clsTruongThayDoi.Data) lsvTruongThayDoi.SelectedItem;
            if(truong!=null)
            {
                lstTruongThayDoi.Remove(truong);
                // ToList makes a new instance, so the ItemsSource assignment below is a real
                // change and the ListView drops the removed row; assigning the same instance would
                // leave the dependency property unchanged.
                lstTruongThayDoi = lstTruongThayDoi.ToList();
            }
            lsvTruongThayDoi.ItemsSource = lstTruongThayDoi;
        }

        private void btnTruongMacDinh_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Default-field setup uses the same precondition as field creation: at least one
            // ticked occurrence.
            if (lstTuTimKiem.Count == 0)
                frm.pnlShowPopup.Children.Add(new AppCRM.Tool.PopUpThongBao("Hãy chọn ít nhất 1 trường thông tin để thiết lập"));
            else
            {
                frm.pnlShowPopup.Children.Add(new PopUpTruongMacDinh(this));
            }
        }
        /// <summary>
        /// Values of the field picked for editing; they persist until another field is picked, even
        /// after Huy.
        /// </summary>
        String IdTruongTD = "";
        String TenTruongTD = "";
        String ViTriTD = "";
        /// <summary>
        /// Loads the selected field for editing: puts its searched text back in the box, re-runs
        /// the search and re-ticks the occurrences saved in its ViTriThayDoi.
        /// </summary>
        private void btnSuaTruongTimKiem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ticks are cleared first; the Checked handler re-adds the saved ones as their boxes
            // become ticked.
            lstTuTimKiem = new List<string>();
            LstViTriHienThi = new List<object>();
            btnTaoTruong.Visibility = Visibility.Collapsed;
            btnSuaTruong.Visibility = Visibility.Visible;
            btnHuy.Visibility =Visibility.Visible;
            // With no selection, the search runs on the current box text and the previous field's
            // stored values.
            var detail = (clsTruongThayDoi.Data)lsvTruongThayDoi.SelectedItem;
            if(detail!=null)
            {
                textTimKiem.Text = detail.TuTK;
                TenTruongTD = detail.TenTruong;
                IdTruongTD = detail.IdTruong;
                ViTriTD = detail.ViTriThayDoi;
            }
            lstVT = new List<AppCRM.Class.HopDong.clsViTri>();
            TuTimKiem = textTimKiem.Text;
            pnlHienThiAnhHD.Visibility = Visibility.Visible;
            lstBI = new List<BitmapImage>();
            using (var restclient = new RestSharp.RestClient(Properties.Resources.URL + "findFileContract"))
            {
                var request = new RestSharp.RestRequest();
                request.Method = RestSharp.Method.Post;
                request.AlwaysMultipartFormData = true;
                request.AddHeader("Authorization", dt.token);
                request.AddParameter("id_file", IdFile, true);
                request.AddParameter("path_file", PathFile, true);
                // textTimKiem now holds the selected field's TuTK, so the search matches its saved
                // occurrences.
                request.AddParameter("find_text", textTimKiem.Text, true);
                var response = restclient.Execute(request);
                var content = response.Content;
                if (!response.IsSuccessful)
                {
                    MessageBox.Show(response.ErrorException.Message);
                }
                clsTimKiemTu.Root ketQuaTimKiem = response.IsSuccessful ? JsonConvert.DeserializeObject<clsTimKiemTu.Root>(content) : null;
                if (ketQuaTimKiem?.data != null)
                {
                    // Stored as text and parsed back by Int32.Parse in the loop below.
                    TongSoTuTK = ketQuaTimKiem.data.number_text.ToString();
                    if (ketQuaTimKiem.data.image != null)
                    {
                        foreach (var base64 in ketQuaTimKiem.data.image)
                        {

                            string[] ChiTiet = base64.Split(new string[] { "data:image/png;base64," }, StringSplitOptions.None);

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
                    // Shown whenever data came back, whether or not images were included.
                    pnlTaoTruong.Visibility = Visibility.Visible;
                    // ViTriThayDoi is a comma list of occurrence numbers such as "1,3". The matching
                    // "word(n)" boxes below start with Check "1"; the DataTrigger ticks them, and
                    // Checked puts each number back into lstTuTimKiem.
                    String[] lstViTriDaLuu = ViTriTD.Split(',');
                    // For a count of 4 and ViTriTD "1,3", boxes 1 and 3 start at Check "1" and
                    // boxes 2 and 4 at "0".
                    for (int i = 1; i <= Int32.Parse(TongSoTuTK); i++)
                    {
                        AppCRM.Class.HopDong.clsViTri vt = new AppCRM.Class.HopDong.clsViTri();
                        vt.Check = "0";
                        vt.TenVT = textTimKiem.Text + '(' + i + ')';
                        foreach (var item in lstViTriDaLuu)
                        {
                            // The comparison is textual, so the saved numbers must match exactly,
                            // without spaces or leading zeros.
                            if (item == i.ToString()) {
                                vt.Check = "1";
                                
                            }
                        }
                        lstVT.Add(vt);
                    }
                }
            }
            // Rebound after the loop so the view shows the pre-ticked items.
            lsvTuTimKiem.ItemsSource = lstVT;
        }

        private void btnSuaTruong_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
           
            // Reuses the create popup with the edit title and the stored name and id of the field
            // being edited.
            frm.pnlShowPopup.Children.Add(new PopUpTaoTruong(this, "Chỉnh sửa trường thay đổi thông tin", TenTruongTD,IdTruongTD));
             
        }

        /// <summary>
        /// Only switches the buttons back to create mode; stored edit values and ticks are kept.
        /// </summary>
        private void btnHuy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            btnTaoTruong.Visibility = Visibility.Visible;
            btnSuaTruong.Visibility = Visibility.Collapsed;
            btnHuy.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Occurrence count from the last edit-search, kept as text.
        /// </summary>
        string TongSoTuTK = "";

        /// <summary>
        /// Adds the occurrence number parsed from "text(n)" and marks the matching item ticked;
        /// both the user and the pre-ticking in edit-search trigger it.
        /// </summary>
        private void chkTuTimKiem_Checked(object sender, RoutedEventArgs e)
        {
            var vt = (sender as CheckBox).DataContext as AppCRM.Class.HopDong.clsViTri;
            String[] tachMoNgoac = vt.TenVT.Split('(');
            string sauMoNgoac = tachMoNgoac[tachMoNgoac.Length - 1];
            String[] tachDongNgoac = sauMoNgoac.Split(')');
            string soViTri = tachDongNgoac[0];
            // Each tick adds one entry, and Unchecked removes one, so the list holds the currently
            // ticked numbers.
            lstTuTimKiem.Add(soViTri);
            foreach (var item in lstVT)
            {
                if (vt.TenVT == item.TenVT)
                {
                    item.Check = "1";
                }
            }
        }

        private void lsvImageHD_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls the outer viewer by the wheel delta: with an offset of 500, one notch up
            // (delta 120) moves it to 380.
            scrollImageHD.ScrollToVerticalOffset(scrollImageHD.VerticalOffset - e.Delta);
        }

        private void lsvImageHD_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("ok");
        }
    }
}
