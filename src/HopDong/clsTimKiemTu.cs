/*
 * Root wraps one Data, which holds a list of image strings and an integer count in number_text.
 */
using System.Collections.Generic;

namespace AppCRM.Views.HopDong
{
    public class clsTimKiemTu
    {
        public class Data
        {
            public List<string> image { get; set; }
            public int number_text { get; set; }
        }
        public class Root
        {
            public Data data { get; set; }
        }
    }
}
