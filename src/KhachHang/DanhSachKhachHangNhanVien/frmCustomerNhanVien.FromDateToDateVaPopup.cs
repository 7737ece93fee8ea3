/*
 * Fetches an employee's customers for a date range from the HTTP API and turns each record's ids
 * into display names using lookup lists the page already holds (lstNhomKHConMacDinh, lstTT,
 * lstNguonKH, LstNV), so those lists must be filled before loading. The results go into the shared
 * kh list and the server's total goes into txtTongSoDong. The remaining handlers close the filter
 * panel, open an update popup for a clicked phone number, and swap an edit form into pnlHienThi.
 */
using AppCRM.Model.APIEntity;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.NhomKhachHang;
using AppCRM.Views.KhachHang.TinhTrangKhachHang;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien
{
    /// <summary>
    /// Interaction logic for frmCustomerNhanVien.xaml
    /// </summary>
    public partial class frmCustomerNhanVien : Page
    {
        /// <summary>
        /// Rebuilds kh from one blocking GET request, editing each returned record in place before
        /// adding it.
        /// </summary>
        private void LoadDataKhachHangFromDateToDate(DataLogin_Employee data)
        {
            try
            {
                // kh is replaced before the request, so earlier results are gone even if the
                // request then fails.
                kh = new List<clsKhachHang.KhachHang>();
                using (var client = new HttpClient())
                {
                    // Both dates are sent exactly as the date pickers display them.
                    var uri = Properties.Resources.URL + "listCustomer?startDate=" + dtpTuNgay.Text + "&endDate=" + dtpDenNgay.Text;
                    client.DefaultRequestHeaders.Add("Authorization", data.token);
                    var results = client.GetAsync(uri);
                    // Reading .Result blocks the calling thread until the response body has
                    // arrived.
                    var root = JsonConvert.DeserializeObject<clsKhachHang.Root>(results.Result.Content.ReadAsStringAsync().Result);
                    if (root != null)
                    {
                        // The count shown is the server's total, not the number of records added
                        // to kh.
                        txtTongSoDong.Text = root.total.ToString();
                        foreach (var item in root.data)
                        {
                            foreach (var nhom in lstNhomKHConMacDinh)
                            {
                                // After a match, group_id holds a name, so later groups are
                                // compared against that name.
                                if (item.group_id == nhom.gr_id)
                                {
                                    item.group_id = nhom.gr_name;
                                }
                            }
                            // A status of "0" is set to "Chưa cập nhật" at the first entry that
                            // doesn't match it; for example, with a first entry whose stt_id is
                            // "3", the else branch fires at once. If lstTT is empty, "0" stays as
                            // it is.
                            foreach (var tt in lstTT)
                            {
                                if (item.status == tt.stt_id)
                                {
                                    item.status = tt.stt_name;
                                }
                                else if (item.status == "0")
                                {
                                    item.status = "Chưa cập nhật";
                                }
                            }
                            // Source ids are compared as text through id.ToString(), and "0"
                            // becomes "Chưa cập nhật" in the same way as status.
                            foreach (var nkh in lstNguonKH)
                            {
                                if (nkh.id.ToString() == item.resoure)
                                {
                                    item.resoure = nkh.value;
                                }
                                else if (item.resoure == "0")
                                {
                                    item.resoure = "Chưa cập nhật";
                                }
                            }
                            item.DanhSachNguonKH = new List<string>();
                            item.DanhSachNhomKH = new List<string>();
                            item.DanhSachTinhTrang = new List<string>();
                            // Only statuses with status == 1 are offered as choices, while every
                            // group and every source is added.
                            foreach (var tt in lstTT)
                            {
                                if (tt.status == 1)
                                {
                                    item.DanhSachTinhTrang.Add(tt.stt_name);
                                }

                            }
                            foreach (var nhom in lstNhomKHConMacDinh)
                            {
                                item.DanhSachNhomKH.Add(nhom.gr_name);

                            }
                            foreach (var nkh in lstNguonKH)
                            {
                                item.DanhSachNguonKH.Add(nkh.value);
                            }
                            // The creator, handover and assigned employee ids are each replaced by
                            // the matching employee's name.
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
                // The failure is shown; kh keeps whatever was added before it and txtTongSoDong
                // may already show the new total.
                MessageBox.Show(ex.Message);
            }
        }
        #region --Popup--
        /// <summary>
        /// Restores the main horizontal scrollbar when the main window is set, then hides the
        /// filter panel.
        /// </summary>
        private void bd_Huy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Main != null)
                Main.scrollMain.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
            pnlBoLoc.Visibility = Visibility.Hidden;
        }
        #endregion
        private void tb_SoDienThoai_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The popup updates the customer of the row whose phone was clicked.
            Main.pnlShowPopup.Children.Add(new AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien.Popup.dialogCapNhatKhachHangTuKDNhanVien(this, ((clsKhachHang.KhachHang)((FrameworkElement)sender).DataContext).cus_id, lstTT, lstNguonKH, lstNhomKH, lstNhomKHConMacDinh, dt));
        }
        /// <summary>
        /// Builds the edit form from the selected customer and every lookup list, then hosts its
        /// content inside this page.
        /// </summary>
        private void mnuChinhSua_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when no row or more than one row is selected.
            if (dgv.SelectedItems.Count == 1)
            {
                clsKhachHang.KhachHang item = (clsKhachHang.KhachHang)dgv.SelectedItem;
                frmThemMoiKhachHangNhanVien frmThemMoiKhachHang = new frmThemMoiKhachHangNhanVien(Main, "Chỉnh sửa khách hàng", item, LstNV, lstTT, lstNhomKHConMacDinh, lstNhomKH, dt, lstNguonKH, lst, txtTongSoDong.Text, LstNganHang, LstDoanhThu, LstQuyMoNhanSu, LstXepHangKhachHang,
                ListLoaiHinhKH, ListPhanLoaiKH, ListLinhVuc, ListNganhNghe, ListTinhThanh, lstPhongBan);
                pnlHienThi.Children.Clear();
                var content = frmThemMoiKhachHang.Content;
                // The content is detached from the form first, because a WPF element can have only
                // one logical parent.
                frmThemMoiKhachHang.Content = null;
                pnlHienThi.Children.Add(content as UIElement);
            }
        }
    }
}
