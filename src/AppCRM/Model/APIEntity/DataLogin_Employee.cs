namespace AppCRM.Model.APIEntity
{
    /// <summary>
    /// What an employee sign-in hands the screens.
    /// </summary>
    public class DataLogin_Employee
    {
        public string com_id { get; set; }
        public string ep_id { get; set; }
        public string ep_name { get; set; }
        public string dep_id { get; set; }
        public string position_id { get; set; }
        public string token { get; set; }
    }
}
