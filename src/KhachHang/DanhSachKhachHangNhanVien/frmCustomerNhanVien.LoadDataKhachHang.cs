/*
 * Fetches the employee's customer list from the server and resets the shared filter and paging
 * values in clsBien to their defaults. It then rewrites each record's group, status, source and
 * employee ids as display names, using lookup lists the page already holds (lstNhomKHConMacDinh,
 * lstTT, lstNguonKH, LstNV). Each record also gets its own option lists, and the finished list is
 * bound to dgv. Those lookup lists have to be filled before this runs, or the ids stay as the
 * server sent them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AppCRM.Model.APIEntity;
using System.Net.Http;
using RestSharp;
using Newtonsoft.Json;
using AppCRM.Views.KhachHang;
using AppCRM.Views.KhachHang.DanhSachKhachHang;
using AppCRM.Views.KhachHang.NhomKhachHang;
using System.Windows.Threading;

namespace AppCRM.Views.KhachHang.DanhSachKhachHangNhanVien
{
    /// <summary>
    /// Interaction logic for frmCustomerNhanVien.xaml
    /// </summary>
    public partial class frmCustomerNhanVien : Page
    {
        /// <summary>
        /// The token from the login data is sent as the raw Authorization header value, with no
        /// scheme prefix added.
        /// </summary>
        public void LoadDataKhachHang(AppCRM.Model.APIEntity.DataLogin_Employee data)
        {
            // Time, date, search and paging values become empty and the select filters become "Tất
            // cả", so the shared state describes an unfiltered first load.
            clsBien.Gio1 = "";
            clsBien.Phut1 = "";
            clsBien.Gio2 = "";
            clsBien.Phut2 = "";
            clsBien.DateTuNgay = "";
            clsBien.DateDenNgay = "";
            clsBien.NguonKH = "Tất cả";
            clsBien.NhomKhCha = "Tất cả";
            clsBien.NhomKHCon = "Tất cả";
            clsBien.NhanVienPT = "Tất cả";
            clsBien.NhanVienTao = "Tất cả";
            clsBien.TimKiem = "";
            clsBien.Trang = "";
            clsBien.DuLieuToiDa = "";
            clsBien.TongSoTrang = "";
            clsBien.DanhSachKH = false;
            // Each call builds a fresh list, and that list is the one later bound to the grid.
            lst = new List<AppCRM.Views.KhachHang.DanhSachKhachHang.clsKhachHang.KhachHang>();
            List<string> lstTinhTrang = new List<string>();
            using (var client = new HttpClient())
            {
                var url = Properties.Resources.URL + "listCustomer";
                client.DefaultRequestHeaders.Add("Authorization", data.token);
                // The request is not awaited; reading .Result here and on ReadAsStringAsync blocks
                // the calling thread until the full reply arrives.
                var response = client.GetAsync(url);
                var root = Newtonsoft.Json.JsonConvert.DeserializeObject<AppCRM.Views.KhachHang.DanhSachKhachHang.clsKhachHang.Root>(response.Result.Content.ReadAsStringAsync().Result);
                if (root != null)
                {
                    // The displayed row count is the server's total field, not the number of
                    // records in data.
                    txtTongSoDong.Text = root.total.ToString();
                    foreach (var x in root.data)
                    {
                        if (x.cus_from == null)
                        {
                            x.cus_from = "";
                        }

                        foreach (var itemNhomKH in lstNhomKHConMacDinh)
                        {
                            // The id is overwritten in place with the group name, so after a match
                            // the field holds text rather than an id.
                            if (x.group_id == itemNhomKH.gr_id)
                            {
                                x.group_id = itemNhomKH.gr_name;
                            }
                        }

                        foreach (var itemTinhTrang in lstTT)
                        {
                            if (x.status == itemTinhTrang.stt_id)
                            {
                                x.status = itemTinhTrang.stt_name;
                            }
                            // This "0" check sits inside the status loop, so it only runs when
                            // lstTT has at least one entry; with an empty lstTT a status of "0"
                            // stays "0".
                            if (x.status == "0")
                            {
                                x.status = "Chưa cập nhật";
                            }
                        }

                        foreach (var itemDataNguonKH in lstNguonKH)
                        {
                            // The numeric id is compared as text, so id 3 matches a resoure of
                            // "3"; a "0" becomes "Chưa cập nhật" only while lstNguonKH has
                            // entries.
                            if (itemDataNguonKH.id.ToString() == x.resoure)
                            {
                                x.resoure = itemDataNguonKH.value;
                            }
                            else
                            {
                                if (x.resoure == "0")
                                {
                                    x.resoure = "Chưa cập nhật";
                                }
                            }
                        }


                        x.DanhSachNguonKH = new List<string>();
                        x.DanhSachNhomKH = new List<string>();
                        x.DanhSachTinhTrang = new List<string>();

                        // Only statuses whose status flag is 1 are offered as choices, while the
                        // name mapping above used every status in lstTT.
                        foreach (var itemTrangThai in lstTT)
                        {
                            if (itemTrangThai.status == 1)
                            {
                                x.DanhSachTinhTrang.Add(itemTrangThai.stt_name);
                            }
                        }
                        foreach (var itemNhomKH in lstNhomKHConMacDinh)
                        {
                            x.DanhSachNhomKH.Add(itemNhomKH.gr_name);
                        }

                        foreach (var itemDataNguonKH in lstNguonKH)
                        {
                            x.DanhSachNguonKH.Add(itemDataNguonKH.value);
                        }

                        foreach (var itemNV in LstNV)
                        {
                            // One pass over the employees resolves all three employee id fields;
                            // an id with no matching employee keeps its raw value.
                            if (x.user_create_id == itemNV.ep_id)
                            {
                                x.user_create_id = itemNV.ep_name;
                            }
                            if (x.user_handing_over_work == itemNV.ep_id)
                            {
                                x.user_handing_over_work = itemNV.ep_name;
                            }
                            if (x.emp_id == itemNV.ep_id)
                            {
                                x.emp_id = itemNV.ep_name;
                            }
                        }

                        // Only ids still left as "0" or null get the placeholder text.
                        if (x.user_create_id == "0" || x.user_create_id == null)
                        {
                            x.user_create_id = "Chưa cập nhật";
                        }
                        if (x.user_handing_over_work == "0" || x.user_handing_over_work == null)
                        {
                            x.user_handing_over_work = "Chưa cập nhật";
                        }
                        if (x.emp_id == "0" || x.emp_id == null)
                        {
                            x.emp_id = "Chưa cập nhật";
                        }

                        lst.Add(x);
                    }

                    // The grid is rebound only when the reply parsed; otherwise it keeps its
                    // previous items.
                    dgv.ItemsSource = lst;
                }
                // The loading timer and indicator are cleared once a reply has been read, even one
                // that parses to no root.
                dispatcherTimer.Stop();
                LoadKH.Visibility = Visibility.Hidden;
            }
        }
    }
}
