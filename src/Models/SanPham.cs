/*
 * Product row used for both phones and accessories. It holds the string key MaSanPham, the name,
 * the integer price DonGia, the Publish and SPNoiBat flags, and many spec fields. The spec fields
 * are strings or nullable numbers and booleans, so a product may leave any of them unset. Nullable
 * keys link it to its category and lookup tables, each with a navigation property.
 */
namespace FenlaTro.Models
{
    using System;
    
    public partial class SanPham
    {
        /// <summary>
        /// String key used in product URLs, cart lines, order lines and comments, for example
        /// "NK01".
        /// </summary>
        public string MaSanPham { get; set; }
        public string TenSanPham { get; set; }
        /// <summary>
        /// Whole units in an int; the tests expect 2500000 to show as "2,500,000 VNĐ".
        /// </summary>
        public int DonGia { get; set; }
        public string GhiChu { get; set; }
        /// <summary>
        /// The tests expect unpublished products to be absent from public lists and to redirect
        /// home from their detail page, and SPNoiBat products to appear on the home page.
        /// </summary>
        public bool Publish { get; set; }
        public bool SPNoiBat { get; set; }
        public string MoTa { get; set; }
        public string MauSac { get; set; }
        public Nullable<int> MaTinhTrang { get; set; }
        public string BaoHanh { get; set; }
        public string TinhNangNoiBat { get; set; }
        public Nullable<int> MaTrangThaiPhatHanh { get; set; }
        public Nullable<System.DateTime> NgayPhatHanh { get; set; }
        public string BangTan { get; set; }
        public Nullable<double> ChieuDai { get; set; }
        public Nullable<double> ChieuRong { get; set; }
        public Nullable<double> ChieuCao { get; set; }
        public Nullable<double> TrongLuong { get; set; }
        public Nullable<int> MaKieuManHinh { get; set; }
        public string KichThuocManHinh { get; set; }
        public string DoPhanGiai { get; set; }
        public Nullable<int> MaCamUng { get; set; }
        public string TinhNangKhac { get; set; }
        public string AmBao { get; set; }
        /// <summary>
        /// Nullable&lt;bool&gt; gives three states, so null stays distinct from false.
        /// </summary>
        public Nullable<bool> JackAudio { get; set; }
        public Nullable<bool> LoaNgoai { get; set; }
        public string DanhBaLuuTru { get; set; }
        public string BoNhoTrong { get; set; }
        public string HoTroTheNho { get; set; }
        public Nullable<bool> GPRS { get; set; }
        public Nullable<bool> EDGE { get; set; }
        public Nullable<bool> C3G { get; set; }
        public string TrinhDuyetWeb { get; set; }
        public Nullable<bool> GPS { get; set; }
        public Nullable<bool> Bluetooth { get; set; }
        public Nullable<bool> Wifi { get; set; }
        public Nullable<bool> HongNgoai { get; set; }
        public string USB { get; set; }
        public string MayAnhChinh { get; set; }
        public string MayAnhPhu { get; set; }
        public string DinhDangNhac { get; set; }
        public string DinhDangPhim { get; set; }
        public Nullable<bool> Radio { get; set; }
        public string UngDung { get; set; }
        public Nullable<bool> HoTroJava { get; set; }
        public Nullable<bool> HoTroNhieuSim { get; set; }
        public Nullable<int> MaKieuDang { get; set; }
        public string HeDieuHanh { get; set; }
        public string Chip { get; set; }
        public string RAM { get; set; }
        public string NgonNgu { get; set; }
        public Nullable<int> MaLoaiBanPhim { get; set; }
        public string Pin { get; set; }
        public string PhuKienKemTheo { get; set; }
        public string QuaTang { get; set; }
        /// <summary>
        /// Nullable, so a product need not belong to any DanhMucSanPham.
        /// </summary>
        public Nullable<int> MaDanhMuc { get; set; }
        /// <summary>
        /// Image path such as "/Images/DienThoai/Nokia/NK01.png".
        /// </summary>
        public string AnhDaiDien { get; set; }
    
        /// <summary>
        /// Each navigation property pairs with the matching nullable key above, for example
        /// KieuManHinh with MaKieuManHinh.
        /// </summary>
        public virtual DanhMucSanPham DanhMucSanPham { get; set; }
        public virtual TinhTrang TinhTrang { get; set; }
        public virtual TrangThaiPhatHanh TrangThaiPhatHanh { get; set; }
        public virtual KieuManHinh KieuManHinh { get; set; }
        public virtual CamUng CamUng { get; set; }
        public virtual KieuDang KieuDang { get; set; }
        public virtual LoaiBanPhim LoaiBanPhim { get; set; }
    }
}
