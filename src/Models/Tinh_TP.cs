/*
 * An entity for a Tinh_TP row with key and name; the constructor starts its KhachHangs and
 * QuanTris collections as empty HashSets, so callers can add to them at once.
 */
namespace FenlaTro.Models
{
    using System.Collections.Generic;
    
    public partial class Tinh_TP
    {
        public Tinh_TP()
        {
            this.KhachHangs = new HashSet<KhachHang>();
            this.QuanTris = new HashSet<QuanTri>();
        }
    
        public int MaTinh_TP { get; set; }
        public string TenTinh_TP { get; set; }
    
        public virtual ICollection<KhachHang> KhachHangs { get; set; }
        public virtual ICollection<QuanTri> QuanTris { get; set; }
    }
}
