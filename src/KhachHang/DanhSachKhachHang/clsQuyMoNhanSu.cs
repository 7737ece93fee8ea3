/*
 * Root holds a list of Datum rows without properties, filled from the getSizeHuman reply.
 */
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang
{
    public class clsQuyMoNhanSu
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
