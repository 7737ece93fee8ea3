/*
 * RootDanhSachAnhHopDong wraps one Data record holding a file id, a path and a list of image
 * strings in lists_image.
 */
using System.Collections.Generic;

namespace AppCRM.Views.HopDong
{
    public class clsDanhSachAnhHopDong
    {
        public class Data
        {
            public string id_file { get; set; }
            public string path { get; set; }
            public List<string> lists_image { get; set; }
        }
        public class RootDanhSachAnhHopDong
        {
            public Data data { get; set; }
        }
    }
}
