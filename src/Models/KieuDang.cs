/*
 * Lookup row for KieuDang values referenced by SanPham.MaKieuDang; SanPhams starts as an empty set
 * rather than null.
 */
namespace FenlaTro.Models
{
    using System.Collections.Generic;
    
    public partial class KieuDang
    {
        public KieuDang()
        {
            this.SanPhams = new HashSet<SanPham>();
        }
    
        public int MaKieuDang { get; set; }
        public string TenKieuDang { get; set; }
    
        public virtual ICollection<SanPham> SanPhams { get; set; }
    }
}
