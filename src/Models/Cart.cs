/*
 * Session cart line: product id MaSanPham and quantity SoLuong.
 */
namespace FenlaTro.Models
{
    public class Cart
    {
        public string MaSanPham { get; set; }
        public int SoLuong { get; set; }
    }
}
