/*
 * Contact list shape: Root carries an integer total and Datum rows. Each row holds an stt, an id,
 * a name, a phone and a social value, all as strings.
 */
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang.ChiTietKhachHang
{
    public class clsLienHe
    {
        public class Datum
        {
            public string stt { get; set; }
            public string contact_id { get; set; }
            public string fullname { get; set; }
            public string personal_phone { get; set; }
            public string social { get; set; }
        }
        public class Root
        {
            public int total { get; set; }
            public List<Datum> data { get; set; }
        }
    }
}
