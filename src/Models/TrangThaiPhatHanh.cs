/*
 * An entity for a TrangThaiPhatHanh row, holding its key, its name and the linked SanPhams, which
 * start as an empty HashSet.
 */
namespace FenlaTro.Models
{
    using System.Collections.Generic;
    
    public partial class TrangThaiPhatHanh
    {
        public TrangThaiPhatHanh()
        {
            this.SanPhams = new HashSet<SanPham>();
        }
    
        public int MaTrangThai { get; set; }
        public string TenTrangThai { get; set; }
    
        public virtual ICollection<SanPham> SanPhams { get; set; }
    }
}
