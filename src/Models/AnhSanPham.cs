/*
 * Product image record; only its integer key MaAnh is defined.
 */
namespace FenlaTro.Models
{
    public partial class AnhSanPham
    {
        public int MaAnh { get; set; }
    }
}
