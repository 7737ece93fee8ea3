/*
 * Root.data is the list that both status screens bind to their grids; each Datum holds stt_id and
 * stt_name, an int status, and is_delete kept as a string.
 */
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.TinhTrangKhachHang
{
    public class clsTinhTrangKhachHang
    {
        public class Datum
        {
            public string stt_id { get; set; }
            public string stt_name { get; set; }
            public int status { get; set; }
            public string is_delete { get; set; }
        }
        public class Root
        {
            public List<Datum> data { get; set; }
        }
    }
}
