/*
 * Reply shape for listCustomer: an integer total plus one KhachHang per row. Every id arrives as a
 * string, which lets frmCustomer overwrite group_id, status, resoure and the three staff ids with
 * display names in place after loading.
 */
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    public class clsKhachHang
    {
        public class KhachHang
        {
            public string cus_id { get; set; }
            public string name { get; set; }
            public string phone { get; set; }
            public string description { get; set; }
            public string link { get; set; }
            public string group_id { get; set; }
            public string status { get; set; }
            /// <summary>
            /// The name is used as it stands. It holds a source id as text, which is compared with
            /// lookup ids turned into strings.
            /// </summary>
            public string resoure { get; set; }
            public string cus_from { get; set; }
            public string emp_id { get; set; }
            public string user_create_id { get; set; }
            public string user_handing_over_work { get; set; }
            // Filled locally for the row's group, source and status combo boxes.
            public List<string> DanhSachNhomKH { get; set; }
            public List<string> DanhSachNguonKH { get; set; }
            public List<string> DanhSachTinhTrang { get; set; }
        }
        public class Root
        {
            public int total { get; set; }
            public List<KhachHang> data { get; set; }
        }
    }
}
