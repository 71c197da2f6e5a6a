/*
 * Customer comment on a product: author TenDangNhapKH, text NoiDung and time ThoiGian, keyed by
 * the integer MaYKien.
 */
namespace FenlaTro.Models
{
    public partial class YKienKhachHang
    {
        public int MaYKien { get; set; }
        public string MaSanPham { get; set; }
        public string TenDangNhapKH { get; set; }
        public string NoiDung { get; set; }
        public System.DateTime ThoiGian { get; set; }
    
        public virtual SanPham SanPham { get; set; }
    }
}
