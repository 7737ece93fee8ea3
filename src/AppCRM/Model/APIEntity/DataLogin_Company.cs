namespace AppCRM.Model.APIEntity
{
    /// <summary>
    /// What a company sign-in hands the screens.
    /// </summary>
    public class DataLogin_Company
    {
        public string com_id { get; set; }
        public string com_logo { get; set; }
        public string pass { get; set; }
        public string token { get; set; }
    }
}
