/*
 * Order header recording who placed it (TenDangNhapKH), when (NgayLapPhieu) and its status key
 * MaTrangThai. It also stores its own copy of contact name, email, CMT, phone and address, so an
 * order keeps the details it was sent with. The CT_PhieuDatHang line set starts empty, so lines
 * can be added before the order is saved.
 */
namespace FenlaTro.Models
{
    using System.Collections.Generic;
    
    public partial class PhieuDatHang
    {
        public PhieuDatHang()
        {
            this.CT_PhieuDatHang = new HashSet<CT_PhieuDatHang>();
        }
    
        public int MaPhieuDatHang { get; set; }
        public string TenDangNhapKH { get; set; }
        public System.DateTime NgayLapPhieu { get; set; }
        public int MaTrangThai { get; set; }
        public string HoTen { get; set; }
        public string Email { get; set; }
        public string CMT { get; set; }
        public string SoDT { get; set; }
        public string DiaChi { get; set; }
    
        public virtual TrangThaiPhieuDatHang TrangThaiPhieuDatHang { get; set; }
        public virtual ICollection<CT_PhieuDatHang> CT_PhieuDatHang { get; set; }
    }
}
