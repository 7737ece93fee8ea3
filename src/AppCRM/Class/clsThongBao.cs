namespace AppCRM.Class
{
    public class clsThongBao
    {
        public class ListNotification
        {
        }
        public class Root
        {
        }
    }
}
