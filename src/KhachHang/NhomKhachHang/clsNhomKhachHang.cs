/*
 * Models a two-level grouping: RootCustomer.data lists clsNhomKhachHang parents, each holding only
 * a gr_name and its lists_child of ListsChildCustomer id and name pairs.
 */
using System.Collections.Generic;

namespace AppCRM.Views.KhachHang.NhomKhachHang
{
    public class ListsChildCustomer
    {
        public string gr_id { get; set; }
        public string gr_name { get; set; }
    }
    public class clsNhomKhachHang
    {
        public string gr_name { get; set; }
        public List<ListsChildCustomer> lists_child { get; set; }
    }
    public class RootCustomer
    {
        public List<clsNhomKhachHang> data { get; set; }
    }
}
