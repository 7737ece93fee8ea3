/*
 * Declares an empty class with no members or behaviour.
 */
namespace AppCRM.Class.HopDong
{
    public class clsDanhSachViTri
    {
    }
}
