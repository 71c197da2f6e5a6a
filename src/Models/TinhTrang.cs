/*
 * An entity for a TinhTrang row, holding its key, its name and the SanPhams that reference it; the
 * constructor starts that collection empty.
 */
namespace FenlaTro.Models
{
    using System.Collections.Generic;
    
    public partial class TinhTrang
    {
        public TinhTrang()
        {
            this.SanPhams = new HashSet<SanPham>();
        }
    
        public int MaTinhTrang { get; set; }
        public string TenTinhTrang { get; set; }
    
        public virtual ICollection<SanPham> SanPhams { get; set; }
    }
}
