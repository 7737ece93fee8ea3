/*
 * Root holds nothing but a list of strings under data.
 */
using System.Collections.Generic;

namespace AppCRM.Class
{
    public class clsDanhSachLSCuocGoi
    {
        public class Root
        {
            public List<string> data { get; set; }
        }
    }
}
