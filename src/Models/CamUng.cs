/*
 * Lookup row TenCamUng keyed by MaCamUng, which SanPham.MaCamUng refers to; SanPhams starts empty,
 * never null.
 */
namespace FenlaTro.Models
{
    using System.Collections.Generic;
    
    public partial class CamUng
    {
        public CamUng()
        {
            this.SanPhams = new HashSet<SanPham>();
        }
    
        public int MaCamUng { get; set; }
        public string TenCamUng { get; set; }
    
        public virtual ICollection<SanPham> SanPhams { get; set; }
    }
}
