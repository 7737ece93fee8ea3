/*
 * Window that adds a customer status or renames an existing one by posting to the server. The
 * caller's title string sets the mode. The constructor compares it to one fixed title to prefill
 * the id and name of the given status. The confirm handler compares it to another fixed title to
 * choose between the add and update endpoints. Both posts send the login token as the
 * Authorization header plus form fields, and close the window only after a completion without
 * error; cancel and close simply close it.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Properties;
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AppCRM.Views.KhachHang.TinhTrangKhachHang
{
    /// <summary>
    /// Interaction logic for frmThemMoiTinhTrangKH.xaml
    /// </summary>
    public partial class frmThemMoiTinhTrangKH : Window
    {
        /// <summary>
        /// tinhtrang is read only when the title matches the edit title, so in add mode its
        /// contents are ignored.
        /// </summary>
        public frmThemMoiTinhTrangKH(DataLogin_Company data, string TieuDe, clsTinhTrangKhachHang.Datum tinhtrang)
        {
            InitializeComponent();
            textTieuDe.Text = TieuDe;
            Dt = data;
            // The mode rests on exact title text; with any other title MaTinhTrang stays empty and
            // the name box starts blank.
            if (textTieuDe.Text == "Chỉnh sửa tình trạng khách hàng")
            {
                MaTinhTrang = tinhtrang.stt_id;
                tb_TenTinhTrang.Text = tinhtrang.stt_name;
            }
            else
            {
                tb_TenTinhTrang.Text = "";
            }
        }

        private void btnHuy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void btnDongY_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Any title other than the add title takes the update path, which sends MaTinhTrang,
            // and that id is empty unless the constructor matched the edit title.
            if (textTieuDe.Text == "Thêm mới tình trạng khách hàng")
            {
                using (var client = new WebClient())
                {
                    try
                    {
                        //adding headers if necessary  
                        client.Headers.Add("Authorization", Dt.token);
                        // The QueryString collection is passed as the form data to
                        // UploadValuesAsync below, so fields added here are what gets posted.
                        client.QueryString.Add("name", tb_TenTinhTrang.Text);
                        // The window closes only when the post has completed without error; a
                        // failed post is shown and the window stays open.
                        client.UploadValuesCompleted += async (sender1, e1) =>
                        {
                            if (e1.Error != null)
                            {
                                MessageBox.Show(e1.Error.Message);
                                return;
                            }
                            this.Close();
                        };
                        // The URL is the configured base resource followed by the action name; the
                        // call returns at once and the outcome arrives in the completed handler
                        // above.
                        client.UploadValuesAsync(new Uri(AppCRM.Properties.Resources.URL + "addStatusCustomer"), "POST", client.QueryString);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else
            {
                using (var w = new WebClient())
                {
                    try
                    {
                        //adding headers if necessary  
                        w.Headers.Add("Authorization", Dt.token);
                        // id names the status to rename and name carries the new text.
                        w.QueryString.Add("id", MaTinhTrang);
                        w.QueryString.Add("name", tb_TenTinhTrang.Text);
                        // As when adding, the window closes once the post completes without error,
                        // so the list reloaded after it shows the new name.
                        w.UploadValuesCompleted += async (sender1, e1) =>
                        {
                            if (e1.Error != null)
                            {
                                MessageBox.Show(e1.Error.Message);
                                return;
                            }
                            this.Close();
                        };
                        w.UploadValuesAsync(new Uri(AppCRM.Properties.Resources.URL + "updateStatusCustomer"), "POST", w.QueryString);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Supplies the token sent as the Authorization header on both posts.
        /// </summary>
        public DataLogin_Company Dt { get; set; }

        /// <summary>
        /// Holds the status id, set only in edit mode.
        /// </summary>
        string MaTinhTrang = "";
    }
}
