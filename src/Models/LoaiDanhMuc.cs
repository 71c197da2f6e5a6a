/*
 * Group row for categories, referenced by DanhMucSanPham.MaLoaiDanhMuc.
 */
namespace FenlaTro.Models
{
    public partial class LoaiDanhMuc
    {
        public int MaLoaiDanhMuc { get; set; }
        public string TenLoaiDanhMuc { get; set; }
    }
}
