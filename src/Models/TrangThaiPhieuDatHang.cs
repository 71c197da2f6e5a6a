/*
 * Order status name keyed by MaTrangThai, which PhieuDatHang.MaTrangThai refers to.
 */
namespace FenlaTro.Models
{
    public partial class TrangThaiPhieuDatHang
    {
        public int MaTrangThai { get; set; }
        public string TenTrangThai { get; set; }
    }
}
