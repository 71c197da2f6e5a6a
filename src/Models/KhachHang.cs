/*
 * Customer account keyed by TenDangNhap, holding the password, personal details, the MaTinh_TP key
 * and its Tinh_TP navigation.
 */
namespace FenlaTro.Models
{
    public partial class KhachHang
    {
        public string TenDangNhap { get; set; }
        public string MatKhau { get; set; }
        public string HoTen { get; set; }
        public System.DateTime NgaySinh { get; set; }
        public string Email { get; set; }
        public string SoDT { get; set; }
        public int MaTinh_TP { get; set; }
        public string DiaChi { get; set; }
        public string CMT { get; set; }
    
        public virtual Tinh_TP Tinh_TP { get; set; }
    }
}
