/*
 * Lookup row for KieuManHinh values referenced by SanPham.MaKieuManHinh; SanPhams starts as an
 * empty set rather than null.
 */
namespace FenlaTro.Models
{
    using System.Collections.Generic;
    
    public partial class KieuManHinh
    {
        public KieuManHinh()
        {
            this.SanPhams = new HashSet<SanPham>();
        }
    
        public int MaKieuManHinh { get; set; }
        public string TenKieuManHinh { get; set; }
    
        public virtual ICollection<SanPham> SanPhams { get; set; }
    }
}
