/*
 * Nested data holders. Root holds one Data, which holds a path, a list of strings and a list of
 * DetailFormContract records. Each record carries six string properties for field values and a
 * file id and path.
 */
using System.Collections.Generic;

namespace AppCRM.Class.HopDong
{
    public class clsChiTietHopDong
    {
        public class DetailFormContract
        {
            public string new_field { get; set; }
            public string old_field { get; set; }
            public string index_field { get; set; }
            public string default_field { get; set; }
            public string id_file { get; set; }
            public string path_file { get; set; }
        }
        public class Data
        {
            public string path { get; set; }
            public List<string> img_org_base64 { get; set; }
            public List<DetailFormContract> detail_form_contract { get; set; }
        }
        public class Root
        {
            public Data data { get; set; }
        }
    }
}
