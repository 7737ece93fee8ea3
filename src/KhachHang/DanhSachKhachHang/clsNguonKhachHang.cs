/*
 * Each Datum pairs an integer id with a value. frmCustomer matches value against the combobox text
 * and sends the id as text.
 */
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    public class clsNguonKhachHang
    {
        public class Datum
        {
            public int id { get; set; }
            public string value { get; set; }
        }
        public class Root
        {
            public List<Datum> data { get; set; }
        }
    }
}
