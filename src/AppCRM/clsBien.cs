/*
 * The static fields live for the whole process, so a value set on one screen is seen by the next
 * without being passed along. The paging handler stores the chosen page-size label in DuLieuToiDa
 * and reads listTinhTrang to build its status filter. The employee menu clears DanhSachKH before
 * it opens the customer list.
 */
using System.Collections.Generic;

namespace AppCRM
{
    /// <summary>
    /// State the screens share: the customer list's saved filter and paging, and lists that
    /// several forms fill and read. "Tất cả" means no filter.
    /// </summary>
    public static class clsBien
    {
        public static string IdCongTy = "";
        public static bool DanhSachKH = false;
        public static string TimKiem = "";
        public static string Gio1 = "";
        public static string Phut1 = "";
        public static string Gio2 = "";
        public static string Phut2 = "";
        public static string DateTuNgay = "";
        public static string DateDenNgay = "";
        public static string NguonKH = "Tất cả";
        public static string NhomKhCha = "Tất cả";
        public static string NhomKHCon = "Tất cả";
        public static string GhimNhomKHCha = "";
        public static string NhanVienPT = "Tất cả";
        public static string NhanVienTao = "Tất cả";
        public static string Trang = "";
        public static string TongSoTrang = "";
        public static string DuLieuToiDa = "";
        /// <summary>
        /// The lists are created once here, so every reader starts with an empty list rather than
        /// null.
        /// </summary>
        public static List<string> listTinhTrang = new List<string>();
        public static List<string> listSDT = new List<string>();
        public static List<string> listMangXaHoi = new List<string>();
        public static List<string> listIDMangXaHoi = new List<string>();
        public static List<object> listFile = new List<object>();
        public static List<Class.clsSoLine.Datum> lstSoLine = new List<Class.clsSoLine.Datum>();
    }
}
