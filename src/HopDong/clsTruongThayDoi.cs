namespace AppCRM.Views.HopDong
{
    public class clsTruongThayDoi
    {
        /// <summary>
        /// A field of the contract: the searched word (TuTK), its chosen places (ViTriThayDoi),
        /// the field's name (TenTruong) and its default field (TruongMacDinh).
        /// </summary>
        public class Data
        {
            public string IdTruong { get; set; }
            public string TenTruong { get; set; }
            public string TuTK { get; set; }
            public string ViTriThayDoi { get; set; }
            public string TruongMacDinh { get; set; }
        }
    }
}
