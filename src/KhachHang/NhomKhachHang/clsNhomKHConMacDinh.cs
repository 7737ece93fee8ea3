/*
 * A Root wraps a flat data list of Datum entries, each a pair of gr_id and gr_name strings.
 */
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.NhomKhachHang
{
    public class clsNhomKHConMacDinh
    {
        public class Datum
        {
            public string gr_id { get; set; }
            public string gr_name { get; set; }
        }
        public class Root
        {
            public List<Datum> data { get; set; }
        }
    }
}
