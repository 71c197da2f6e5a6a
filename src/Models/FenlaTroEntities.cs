/*
 * Entity Framework 6 context exposing the store's tables as typed sets, with the model taken from
 * the named connection string rather than built from code; callers create a context, query or
 * change sets, then call SaveChanges.
 */
namespace FenlaTro.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class FenlaTroEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes EF read the connection string from the application config, and
        /// fails if no entry has that name.
        /// </summary>
        public FenlaTroEntities()
            : base("name=FenlaTroEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // EF calls this only when building the model from code; throwing here stops a silent
            // code-first fallback when the connection string lacks model metadata.
            throw new UnintentionalCodeFirstException();
        }
    

        public DbSet<AnhSanPham> AnhSanPhams { get; set; }

        public DbSet<Banner> Banners { get; set; }

        public DbSet<CamUng> CamUngs { get; set; }

        public DbSet<CT_PhieuDatHang> CT_PhieuDatHang { get; set; }

        public DbSet<DanhMucSanPham> DanhMucSanPhams { get; set; }

        public DbSet<KhachHang> KhachHangs { get; set; }

        public DbSet<KieuDang> KieuDangs { get; set; }

        public DbSet<KieuManHinh> KieuManHinhs { get; set; }

        public DbSet<LoaiBanPhim> LoaiBanPhims { get; set; }

        public DbSet<LoaiDanhMuc> LoaiDanhMucs { get; set; }

        public DbSet<PhieuDatHang> PhieuDatHangs { get; set; }

        public DbSet<QuanTri> QuanTris { get; set; }

        public DbSet<SanPham> SanPhams { get; set; }

        public DbSet<sysdiagram> sysdiagrams { get; set; }

        public DbSet<Tinh_TP> Tinh_TP { get; set; }

        public DbSet<TinhTrang> TinhTrangs { get; set; }

        public DbSet<TrangThaiPhatHanh> TrangThaiPhatHanhs { get; set; }

        public DbSet<TrangThaiPhieuDatHang> TrangThaiPhieuDatHangs { get; set; }

        public DbSet<YKienKhachHang> YKienKhachHangs { get; set; }
    }
}
