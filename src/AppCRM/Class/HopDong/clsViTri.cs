namespace AppCRM.Class.HopDong
{
    /// <summary>
    /// One occurrence of a searched word in the contract, shown as a check box "word(n)".
    /// </summary>
    public class clsViTri
    {
        public string TenVT { get; set; }
        public string Check { get; set; }
    }
}
