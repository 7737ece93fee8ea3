/*
 * Root holds Datum rows that carry only stt; clsBien keeps such rows in lstSoLine.
 */
using System.Collections.Generic;

namespace AppCRM.Class
{
    public class clsSoLine
    {
        public class Datum
        {
            public string stt { get; set; }
        }
        public class Root
        {
            public List<Datum> data { get; set; }
        }
    }
}
