/*
 * Root wraps Data, whose items list the employee window reads as departments through data?.items;
 * Item has no properties.
 */
using System.Collections.Generic;

namespace AppCRM.Class
{
    public class clsPhongBanThuocCongTy
    {
        public class Item
        {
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
