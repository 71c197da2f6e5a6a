/*
 * Product category with name TenDanhMuc, nullable STT, a Publish flag and its LoaiDanhMuc group
 * via MaLoaiDanhMuc. SanPhams starts as an empty set, so products can be added to a new category
 * at once.
 */
namespace FenlaTro.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class DanhMucSanPham
    {
        public DanhMucSanPham()
        {
            this.SanPhams = new HashSet<SanPham>();
        }
    
        public int MaDanhMuc { get; set; }
        public string TenDanhMuc { get; set; }
        public Nullable<int> STT { get; set; }
        public bool Publish { get; set; }
        public int MaLoaiDanhMuc { get; set; }
        public string Folder { get; set; }
    
        public virtual LoaiDanhMuc LoaiDanhMuc { get; set; }
        public virtual ICollection<SanPham> SanPhams { get; set; }
    }
}
