/*
 * Holds a total and Datum rows. frmThanhMenuDoc overwrites each row's stt with 1, 2, 3 and so on
 * after every load.
 */
using System.Collections.Generic;

namespace AppCRM.Views.HopDong
{
    public class clsHopDong
    {
        public class Datum
        {
            public string stt { get; set; }
            public string id { get; set; }
            public string name { get; set; }
            public string link { get; set; }
        }
        public class Root
        {
            public int total { get; set; }
            public List<Datum> data { get; set; }
        }
    }
}
