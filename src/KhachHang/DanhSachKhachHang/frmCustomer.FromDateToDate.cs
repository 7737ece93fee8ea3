/*
 * Part of the customer list window. It fetches customers created between the two date pickers from
 * the server at Properties.Resources.URL, using the employee's token, and swaps each group,
 * status, source and employee id for a display name. The name lookups come from lists held on the
 * window (lstNhomKHConMacDinh, lstTT, lstNguonKH, LstNV), which need to be filled before loading;
 * a code with no match stays as its raw value. Filter, context menu and phone handlers hide the
 * filter panel, open the update popup, or move the edit form for one selected row into pnlHienThi.
 */
using AppCRM.Class;
using AppCRM.Model.APIEntity;
using AppCRM.Views.KhachHang.DanhSachKhachHang.Popup;
using AppCRM.Views.KhachHang.NhomKhachHang;
using Microsoft.Win32;
using Newtonsoft.Json;
using SocketIOClient;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.DanhSachKhachHang.Popup;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using static AppCRM.Views.KhachHang.TinhTrangKhachHang.clsTinhTrangKhachHang;
using static AppCRM.Views.KhachHang.NhomKhachHang.clsNhomKHConMacDinh;
using static AppCRM.Views.KhachHang.NhomKhachHang.clsNhomKhachHangMacDinh;
using AppCRM.Views.KhachHang.NhomKhachHang;
using static AppCRM.Views.KhachHang.NhomKhachHang.clsNhanVien;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    /// <summary>
    /// Interaction logic for frmCustomer.xaml
    /// </summary>
    public partial class frmCustomer : Window
    {
        #region Tải dữ liệu
        /// <summary>
        /// Loads customers created between the two picker dates and swaps code fields for display
        /// names. Any failure (network, bad JSON, null data) is shown to the user, leaving kh
        /// empty or partly filled.
        /// </summary>
        private void LoadDataKhachHangFromDateToDate(DataLogin_Employee data)
        {
            try
            {
                // A new list on each call replaces the earlier result instead of adding to it.
                kh = new List<clsKhachHang.KhachHang>();
                using (var client = new HttpClient())
                {
                    // The pickers' Text values go into the query string as they are, so the server
                    // gets dates in the pickers' display format.
                    string link = Properties.Resources.URL + "listCustomer?startDate=" + dtpTuNgay.Text + "&endDate=" + dtpDenNgay.Text;
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    var response = client.GetAsync(link);
                    // Blocks the calling thread until the response body is read; an error status
                    // code throws into the catch before the body is parsed.
                    var content = response.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
                    var result = JsonConvert.DeserializeObject<clsKhachHang.Root>(content);
                    if (result != null)
                    {
                        // The row count shows the server's total, not the number of items added to
                        // kh.
                        txtTongSoDong.Text = result.total.ToString();
                        foreach (var item in result.data)
                        {
                            // Every group entry is checked, so when two match, the last one's name
                            // wins. Once replaced, group_id holds a name, so later entries are
                            // compared against that name.
                            foreach (var item1 in lstNhomKHConMacDinh)
                            {
                                if (item.group_id == item1.gr_id)
                                {
                                    item.group_id = item1.gr_name;
                                }
                            }
                            // A status of "0" becomes "Chưa cập nhật" at the first entry whose
                            // stt_id isn't "0". The continue only moves on to the next entry,
                            // where the new text no longer equals "0". Example: status "0" with
                            // stt_id values "2","3" gives the placeholder at "2".
                            foreach (var tt in lstTT)
                            {
                                if (item.status == tt.stt_id)
                                {
                                    item.status = tt.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                    continue;
                                }
                            }
                            // Source ids are numbers, so they are turned into strings before
                            // comparing. A "0" gets the same placeholder rule as status.
                            foreach (var nn in lstNguonKH)
                            {
                                if (nn.id.ToString() == item.resoure)
                                {
                                    item.resoure = nn.value;
                                }
                                else if (item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                    continue;
                                }
                            }
                            // Each row gets its own new option lists: only statuses whose status
                            // flag is 1, plus every group and every source name.
                            item.DanhSachNguonKH = new List<string>();
                            item.DanhSachNhomKH = new List<string>();
                            item.DanhSachTinhTrang = new List<string>();
                            foreach (var z in lstTT)
                            {
                                if (z.status == 1)
                                {
                                    item.DanhSachTinhTrang.Add(z.stt_name);
                                }
                            }
                            foreach (var z in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(z.gr_name);
                            }
                            foreach (var z in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(z.value);
                            }
                            // Creator, handover user and assigned employee are each checked
                            // against every employee, so one employee can fill more than one
                            // field.
                            foreach (var nv in LstNV)
                            {
                                if (item.user_create_id == nv.ep_id)
                                {
                                    item.user_create_id = nv.ep_name;
                                }
                                if (item.user_handing_over_work == nv.ep_id)
                                {
                                    item.user_handing_over_work = nv.ep_name;
                                }
                                if (item.emp_id == nv.ep_id)
                                {
                                    item.emp_id = nv.ep_name;
                                }
                            }
                            kh.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is shown; whatever was added to kh before the error stays.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Bộ lọc
        private void bd_Huy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Hiding the filter panel turns the main window's horizontal scroll bar back on.
            Main.scrollMain.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
            pnlBoLoc.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region ContextMenu
        private void tb_SoDienThoai_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The popup gets the current MaKH and the lookup lists, and is placed on Main's popup
            // overlay panel.
            Main.pnlShowPopup.Children.Add(new dialogCapNhatKHTuTroLyKD(this, MaKH, lstTT, lstNguonKH,lstNhomKH, lstNhomKHConMacDinh,dt));
        }

        private void mnuChinhSua_Click(object sender, RoutedEventArgs e)
        {
            // Editing runs only when exactly one row is selected; no selection or several rows do
            // nothing.
            if (dgv.SelectedItems.Count == 1)
            {
                clsKhachHang.KhachHang fillData = (clsKhachHang.KhachHang)dgv.SelectedItem;
                frmThemMoiKhachHang frm = new frmThemMoiKhachHang
                    (Main, "Chỉnh sửa khách hàng", fillData, LstNV, lstTT, lstNhomKHConMacDinh, lstNhomKH, dt, lstNguonKH, lst, txtTongSoDong.Text, LstNganHang, LstDoanhThu,
                    LstQuyMoNhanSu, LstXepHangKhachHang, ListLoaiHinhKH, ListPhanLoaiKH, ListLinhVuc, ListNganhNghe, ListTinhThanh, LstPhongBan);
                pnlHienThi.Children.Clear();
                object content = frm.Content;
                // The edit window is never shown. Its content is moved into pnlHienThi instead,
                // and clearing frm.Content first detaches it, because a WPF element can have only
                // one logical parent.
                frm.Content = null;
                pnlHienThi.Children.Add(content as UIElement);
            }
        }
        #endregion
    }
}
