namespace AppCRM.Class
{
    /// <summary>
    /// A notification pushed by the socket server ("CRMNotification").
    /// </summary>
    public class APINotification
    {
        public string content { get; set; }
        public string customerName { get; set; }
        public int customerId { get; set; }
        public string groupName { get; set; }
        public string link { get; set; }
        public int type { get; set; }
        public string phone { get; set; }
    }
}
