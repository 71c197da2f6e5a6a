/*
 * Lookup row for LoaiBanPhim values referenced by SanPham.MaLoaiBanPhim; SanPhams starts as an
 * empty set rather than null.
 */
namespace FenlaTro.Models
{
    using System.Collections.Generic;
    
    public partial class LoaiBanPhim
    {
        public LoaiBanPhim()
        {
            this.SanPhams = new HashSet<SanPham>();
        }
    
        public int MaLoaiBanPhim { get; set; }
        public string TenLoaiBanPhim { get; set; }
    
        public virtual ICollection<SanPham> SanPhams { get; set; }
    }
}
