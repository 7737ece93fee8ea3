/*
 * Root holds a data list of ListNotification entries. Each entry is three strings: content,
 * customerName and phone, with no logic attached.
 */
using System.Collections.Generic;

namespace AppCRM.Class
{
    public class clsThongBao
    {
        public class ListNotification
        {
            public string content { get; set; }
            public string customerName { get; set; }
            public string phone { get; set; }
        }
        public class Root
        {
            public List<ListNotification> data { get; set; }
        }
    }
}
