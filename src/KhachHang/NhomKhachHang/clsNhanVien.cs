/*
 * Describes a three-level JSON shape: Root.data holds a Data object, and its items list carries
 * one Item per row, each with ep_id, ep_name, dep_id and dep_name as strings.
 */
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.NhomKhachHang
{
    public class clsNhanVien
    {
        public class Item
        {
            public string ep_id { get; set; }
            public string ep_name { get; set; }
            public string dep_id { get; set; }
            public string dep_name { get; set; }
        }
        public class Data
        {
            public List<Item> items { get; set; }
        }
        public class Root
        {
            public Data data { get; set; }
        }
    }
}
