/*
 * One order line: quantity SoLuong of product MaSanPham under order MaPhieuDatHang.
 */
namespace FenlaTro.Models
{
    public partial class CT_PhieuDatHang
    {
        public int MaPhieuDatHang { get; set; }
        public string MaSanPham { get; set; }
        public int SoLuong { get; set; }
    
        public virtual SanPham SanPham { get; set; }
    }
}
