/*
 * Root holds a list of Datum rows without properties, loaded from getBussinessAreas.
 */
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    public class clsLinhVucKH
    {
        public class Datum
        {
        }
        public class Root
        {
            public List<Datum> data { get; set; }
        }
    }
}
