/*
 * Wraps one FenlaTroEntities context with query and update helpers for the SanPhams,
 * DanhMucSanPhams, KhachHangs, PhieuDatHangs and YKienKhachHangs sets. The storefront reads check
 * Publish on both a SanPham and its DanhMucSanPham. The admin-side writers look rows up by key
 * without that check. Every writer ends with SaveChanges on the shared context, so an entity
 * fetched by one method can be changed and saved by another. An order is built in two steps: a
 * CreateBill method saves the PhieuDatHang header and returns its key, then AddItemCartToBill adds
 * one detail row per Cart item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace FenlaTro.Models
{
    public class StoredProcedure
    {
        /// <summary>
        /// One context is shared by every method for the life of this object. Entities that a
        /// method loads stay tracked, so a later SaveChanges on it persists edits made to them
        /// elsewhere.
        /// </summary>
        FenlaTroEntities db = new FenlaTroEntities();

        /// <summary>
        /// Returns every SanPham regardless of Publish, unlike the storefront lookups below.
        /// </summary>
        public List<SanPham> GetListProduct()
        {
            return db.SanPhams.ToList();
        }

        /// <summary>
        /// Returns null when the id is unknown or when either the SanPham or its DanhMucSanPham has
        /// Publish false, so unpublishing a catalog hides its items too.
        /// </summary>
        public SanPham GetProductByID(String id)
        {
            return db.SanPhams.Where(m => m.MaSanPham.Equals(id) && m.Publish==true && m.DanhMucSanPham.Publish==true).FirstOrDefault();
        }

        public List<SanPham> GetListProductByCatalogID(int id)
        {
            return db.SanPhams.Where(m=> m.MaDanhMuc==id && m.Publish==true && m.DanhMucSanPham.Publish==true).ToList();
        }

        public List<DanhMucSanPham> GetListCatalogByTypeID(int id)
        {
            // An id of 0 means no type filter, so every published catalog is returned.
            if(id==0)
                return db.DanhMucSanPhams.Where(m=>m.Publish==true).ToList();
            else
                return db.DanhMucSanPhams.Where(m=> m.Publish==true && m.MaLoaiDanhMuc==id).ToList();
        }

        public List<SanPham> GetListProductByTypeID(int id)
        {
            return db.SanPhams.Where(m => m.DanhMucSanPham.MaLoaiDanhMuc == id && m.Publish == true && m.DanhMucSanPham.Publish == true).ToList();
        }
        /// <summary>
        /// Checks only the catalog's own Publish flag; getDMSPbyId below skips that check.
        /// </summary>
        public DanhMucSanPham GetCatalogByID(int id)
        {
            return db.DanhMucSanPhams.Where(m=> m.MaDanhMuc==id && m.Publish==true).FirstOrDefault();
        }

        /// <summary>
        /// Results are ordered by MaYKien descending. None are returned if the SanPham or its
        /// catalog is unpublished.
        /// </summary>
        public List<YKienKhachHang> GetListCommentOfProductByID(String id)
        {
            return db.YKienKhachHangs.Where(m => m.MaSanPham.Equals(id) && m.SanPham.Publish == true && m.SanPham.DanhMucSanPham.Publish==true).OrderByDescending(m=>m.MaYKien).ToList();
        }

        public List<Tinh_TP> GetListProvince()
        {
            return db.Tinh_TP.ToList();
        }

        public KhachHang GetUserByID(String id)
        {
            return db.KhachHangs.Where(m => m.TenDangNhap.Equals(id)).FirstOrDefault();
        }

        public List<PhieuDatHang> GetOrdersByUserID(String id)
        {
            return db.PhieuDatHangs.Where(m => m.TenDangNhapKH.Equals(id)).ToList();
        }
        

        /// <summary>
        /// Matches TenDangNhap and MatKhau exactly, giving null when no row has both.
        /// </summary>
        public KhachHang GetUserByID(String id, String pw)
        {
            return db.KhachHangs.Where(m => m.TenDangNhap.Equals(id) && m.MatKhau.Equals(pw)).FirstOrDefault();
        }

        /// <summary>
        /// Contains becomes a substring match in the database query, and results are sorted by
        /// TenSanPham.
        /// </summary>
        public List<SanPham> GetListProductByName(String name)
        {
            return db.SanPhams.Where(m=> m.TenSanPham.Contains(name) && m.Publish==true && m.DanhMucSanPham.Publish==true).OrderBy(m=>m.TenSanPham).ToList();
        }

        public List<LoaiDanhMuc> GetListTypeCatalog()
        {
            return db.LoaiDanhMucs.ToList();
        }

        /// <summary>
        /// Runs the name search in the database, then narrows the list in memory. A price bound of
        /// 0 means open. Start 0 with end 500 keeps DonGia ≤ 500, start 200 with end 0 keeps DonGia
        /// ≥ 200, and both 0 skips price filtering. A nonzero catalogID takes precedence over
        /// catalogType, and catalogType 0 means any type.
        /// </summary>
        public List<SanPham> GetListProductByName(String name, int startPrice, int endPrice, int catalogType, int catalogID)
        {
            List<SanPham> L;

            L = GetListProductByName(name);

            if (startPrice != 0 && endPrice != 0)
                L = L.Where(m => m.DonGia >= startPrice && m.DonGia <= endPrice).ToList();
            else
                 if (startPrice == 0 && endPrice == 0)
                    ;
                else
                    if (startPrice == 0)
                        L = L.Where(m => m.DonGia <= endPrice).ToList();
                    else
                        L = L.Where(m => m.DonGia >= startPrice).ToList();

            if (catalogID == 0)
                if (catalogType == 0)
                    return L.ToList();
                else
                    return L.Where(m => m.DanhMucSanPham.MaLoaiDanhMuc == catalogType).ToList();
            else
                return L.Where(m => m.MaDanhMuc == catalogID).ToList();

        }

        /// <summary>
        /// list_id is a comma-separated string of MaSanPham values matched exactly as split, so
        /// spaces around commas stay part of each id. All flags are set on tracked entities and
        /// written in one SaveChanges at the end.
        /// </summary>
        public void SetStatusOfListProduct(String list_id, bool status)
        {
            foreach (String id in list_id.Split(','))
            {
                SanPham p;
                p = db.SanPhams.Where(m => m.MaSanPham.Equals(id)).FirstOrDefault();
                p.Publish = status;
            }
            db.SaveChanges();
        }

        /// <summary>
        /// Relies on the shared context: the row loaded by GetUserByID is tracked, so changing
        /// MatKhau and calling SaveChanges updates it.
        /// </summary>
        public void SetPasswordForUserByID(String id, String password)
        {
            KhachHang k = GetUserByID(id);
            k.MatKhau = password;
            db.SaveChanges();
        }

        /// <summary>
        /// First throws InvalidOperationException when no DanhMucSanPham has this id, and Publish
        /// is not checked.
        /// </summary>
        public DanhMucSanPham getDMSPbyId(int id)
        {
            return db.DanhMucSanPhams.First(m => m.MaDanhMuc == id);
        }

        /// <summary>
        /// page is 1-based and pageSize must be nonzero. pageCount rounds up, and the page-link
        /// window is at most nine wide, with page fifth where possible and shifted left near the
        /// end. Example: 95 items, size 10 and page 7 give pageCount 10 and startPage 7−4=3, which
        /// is pulled to 10−8=2, so endPage is 10. An empty list gives pageCount 0, startPage 1 and
        /// endPage 0.
        /// </summary>
        public List<SanPham> PagingListProduct(List<SanPham> L, int page, int pageSize, out int pageCount, out int startPage, out int endPage)
        {
            pageCount = L.Count % pageSize == 0 ? L.Count / pageSize : L.Count / pageSize + 1;
            startPage = page <= 5 ? 1 : page - 4;
            startPage = pageCount - 8 < startPage ? pageCount - 8 : startPage;
            // This clamp is needed when pageCount is under 9, because pageCount − 8 then falls
            // below 1.
            startPage = startPage < 1 ? 1 : startPage;
            endPage = pageCount >= startPage + 8 ? startPage + 8 : pageCount;
            return L.Skip((page - 1) * pageSize).Take(pageSize).ToList();
        }

        /// <summary>
        /// Returns 0 if TenDangNhap is taken, 1 if Email is, 2 if CMT is, and 3 after saving the
        /// new KhachHang. The checks run in that order, so the first conflict decides the code.
        /// </summary>
        public int AddUserByRegisterModel(RegisterModels R)
        {
            KhachHang k;

            k = GetUserByID(R.UserID);
            
            if (k != null)
                return 0;
            else
            {
                if (isExistUserEmail(R.Email))
                    return 1;
                else if (isExistUserCMT(R.CMT))
                    return 2;
                else
                {
                    KhachHang u = new KhachHang();
                    u.TenDangNhap = R.UserID;
                    u.HoTen = R.HoTen;
                    u.Email = R.Email;
                    u.MatKhau = R.Password;
                    u.NgaySinh = R.NgaySinh;
                    u.SoDT = R.SoDT;
                    u.DiaChi = R.DiaChi;
                    u.MaTinh_TP = R.MaTinh_TP;
                    u.CMT = R.CMT;
                    db.KhachHangs.Add(u);
                    db.SaveChanges();
                    return 3;
                }
            }

        }

        /// <summary>
        /// True only when a single KhachHang row matches all three of TenDangNhap, Email and CMT.
        /// </summary>
        public bool isValidToChangePass(String id, String email, String cmt)
        {
            KhachHang k;
            k = db.KhachHangs.Where(m => m.TenDangNhap.Equals(id) && m.Email.Equals(email) && m.CMT.Equals(cmt)).FirstOrDefault();
            if (k != null)
                return true;
            else
                return false;
        }

        private bool isExistUserEmail(String email)
        {
            KhachHang k = db.KhachHangs.Where(m => m.Email.Equals(email)).FirstOrDefault();
            if (k != null)
                return true;
            else
                return false;
        }

        private bool isExistUserCMT(String cmt)
        {
            KhachHang k = db.KhachHangs.Where(m => m.CMT.Equals(cmt)).FirstOrDefault();
            if (k != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds a key from the keyword's first four characters (fewer if shorter), uppercased,
        /// followed by random letters and digits. It calls itself for a fresh draw until
        /// isExistProductKey finds no clash.
        /// </summary>
        public String GenIDProduct(String keyword)
        {
            String result = keyword.ToUpper();
            if (keyword.Length > 4)
                result = keyword.Substring(0, 4).ToUpper();
            Random rd = new Random();
            // The suffix length is NextDouble scaled to 1..(10 − prefix length) and rounded, so
            // the key never exceeds 10 characters; a 4-character prefix gets 1 to 6 more.
            int random_length = Convert.ToInt16(rd.NextDouble() * (10 - result.Length - 1) + 1);
            for (int i=0; i<random_length; i++)
            {
                // Rounding NextDouble×2 yields 0, 1 or 2, and only 1 adds a letter, so roughly
                // half the characters are letters.
                int process = Convert.ToInt32(rd.NextDouble() * 2);
                if (process == 1)
                {
                    // 65 to 90 are the ASCII codes of A to Z.
                    char x = Convert.ToChar(Convert.ToInt32(rd.NextDouble()*25 + 65));
                    result = result + x.ToString();
                }
                else
                {
                    // Rounding NextDouble×9 gives a digit from 0 to 9.
                    int y = Convert.ToInt32(rd.NextDouble() * 9);
                    result = result + y.ToString();
                }
            }
            if (!isExistProductKey(result))
                return result;
            else
                return GenIDProduct(keyword);
        }

        public bool isExistProductKey(String key)
        {
            if (db.SanPhams.Where(m => m.MaSanPham.Equals(key)).FirstOrDefault() != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Saves a PhieuDatHang header with MaTrangThai 1 and today's date without the time. The
        /// key is read after SaveChanges, once EF has filled in the store-generated value, and is
        /// meant to be passed to AddItemCartToBill.
        /// </summary>
        public int CreateBillForUserByID(string id)
        {
            PhieuDatHang p = new PhieuDatHang();
            p.TenDangNhapKH = id;
            p.NgayLapPhieu = DateTime.Now.Date;
            p.MaTrangThai = 1;
            db.PhieuDatHangs.Add(p);
            db.SaveChanges();
            return p.MaPhieuDatHang;
        }

        /// <summary>
        /// Works like CreateBillForUserByID but for a buyer without an account: contact details go
        /// on the PhieuDatHang itself and TenDangNhapKH is left unset.
        /// </summary>
        public int CreateBillByInfo(String name, String email, String id, String phone, String address)
        {
            PhieuDatHang p = new PhieuDatHang();
            p.HoTen = name;
            p.NgayLapPhieu = DateTime.Now.Date;
            p.MaTrangThai = 1;
            p.Email = email;
            p.CMT = id;
            p.SoDT = phone;
            p.DiaChi = address;
            db.PhieuDatHangs.Add(p);
            db.SaveChanges();
            return p.MaPhieuDatHang;
        }

        /// <summary>
        /// Adds one CT_PhieuDatHang row per call and saves it at once. bill_id must be a key
        /// returned by one of the CreateBill methods.
        /// </summary>
        public void AddItemCartToBill(int bill_id, Cart p)
        {
            CT_PhieuDatHang ctdh = new CT_PhieuDatHang();
            ctdh.MaPhieuDatHang = bill_id;
            ctdh.MaSanPham = p.MaSanPham;
            ctdh.SoLuong = p.SoLuong;
            db.CT_PhieuDatHang.Add(ctdh);
            db.SaveChanges();
        }

        /// <summary>
        /// Copies each listed field from p onto the tracked row with key id. MaSanPham itself is
        /// not copied, so the key stays id even if p carries another.
        /// </summary>
        public void UpdateProductByID(String id, SanPham p)
        {
            SanPham s = db.SanPhams.Where(m=> m.MaSanPham.Equals(id)).FirstOrDefault();
            s.AmBao = p.AmBao;
            s.AnhDaiDien = p.AnhDaiDien;
            s.BangTan = p.BangTan;
            s.BaoHanh = p.BaoHanh;
            s.Bluetooth = p.Bluetooth;
            s.BoNhoTrong = p.BoNhoTrong;
            s.C3G = p.C3G;
            s.CamUng = p.CamUng;
            s.ChieuCao = p.ChieuCao;
            s.ChieuDai = p.ChieuDai;
            s.ChieuRong = p.ChieuRong;
            s.Chip = p.Chip;
            s.DanhBaLuuTru = p.DanhBaLuuTru;
            s.DinhDangNhac = p.DinhDangNhac;
            s.DinhDangPhim = p.DinhDangPhim;
            s.DonGia = p.DonGia;
            s.DoPhanGiai = p.DoPhanGiai;
            s.EDGE = p.EDGE;
            s.GhiChu = p.GhiChu;
            s.GPRS = p.GPRS;
            s.GPS = p.GPS;
            s.HeDieuHanh = p.HeDieuHanh;
            s.HongNgoai = p.HongNgoai;
            s.HoTroJava = p.HoTroJava;
            s.HoTroNhieuSim = p.HoTroNhieuSim;
            s.HoTroTheNho = p.HoTroTheNho;
            s.JackAudio = p.JackAudio;
            s.KichThuocManHinh = p.KichThuocManHinh;
            s.LoaNgoai = p.LoaNgoai;
            s.MaCamUng = p.MaCamUng;
            s.MaDanhMuc = p.MaDanhMuc;
            s.MaKieuDang = p.MaKieuDang;
            s.MaKieuManHinh = p.MaKieuManHinh;
            s.MaLoaiBanPhim = p.MaLoaiBanPhim;
            s.MaTinhTrang = p.MaTinhTrang;
            s.MaTrangThaiPhatHanh = p.MaTrangThaiPhatHanh;
            s.MauSac = p.MauSac;
            s.MayAnhChinh = p.MayAnhChinh;
            s.MayAnhPhu = p.MayAnhPhu;
            s.MoTa = p.MoTa;
            s.NgayPhatHanh = p.NgayPhatHanh;
            s.NgonNgu = p.NgonNgu;
            s.PhuKienKemTheo = p.PhuKienKemTheo;
            s.Pin = p.Pin;
            s.Publish = p.Publish;
            s.QuaTang = p.QuaTang;
            s.Radio = p.Radio;
            s.RAM = p.RAM;
            s.SPNoiBat = p.SPNoiBat;
            s.TenSanPham = p.TenSanPham;
            s.TinhNangKhac = p.TinhNangKhac;
            s.TinhNangNoiBat = p.TinhNangNoiBat;
            s.TrinhDuyetWeb = p.TrinhDuyetWeb;
            s.TrongLuong = p.TrongLuong;
            s.UngDung = p.UngDung;
            s.USB = p.USB;
            s.Wifi = p.Wifi;
            db.SaveChanges();
        }

        /// <summary>
        /// Exact, case-sensitive string comparison against MatKhau.
        /// </summary>
        public bool isValidPassword(String id, String password)
        {
            KhachHang k = GetUserByID(id);
            return k.MatKhau.Equals(password);
        }
        /// <summary>
        /// Uses the codes of AddUserByRegisterModel: 1 if the Email belongs to someone else, 2 if
        /// the CMT does, and 3 after saving. A value equal to the user's own current one is not a
        /// clash. TenDangNhap and MatKhau are left unchanged.
        /// </summary>
        public int UpdateAccountInfoByID(String id, RegisterModels R)
        {
            KhachHang k = GetUserByID(id);
            if (isExistUserEmail(R.Email) && !R.Email.Equals(k.Email))
                return 1;
            if (isExistUserCMT(R.CMT) && !R.CMT.Equals(k.CMT))
                return 2;
            k.HoTen = R.HoTen;
            k.NgaySinh = R.NgaySinh;
            k.SoDT = R.SoDT;
            k.Email = R.Email;
            k.DiaChi = R.DiaChi;
            k.CMT = R.CMT;
            k.MaTinh_TP = R.MaTinh_TP;
            db.SaveChanges();
            return 3;
        }

        /// <summary>
        /// Builds a form model from the stored KhachHang. NgaySinh keeps only the date part, and
        /// both password fields get a fixed mask instead of the stored MatKhau.
        /// </summary>
        public RegisterModels GetRegisterModelsByID(String id)
        {
            KhachHang k = GetUserByID(id);
            return new RegisterModels()
            {
                UserID = k.TenDangNhap,
                HoTen = k.HoTen,
                Email = k.Email,
                NgaySinh = k.NgaySinh.Date,
                SoDT = k.SoDT,
                DiaChi = k.DiaChi,
                CMT = k.CMT,
                MaTinh_TP = k.MaTinh_TP,
                Password = "******",
                ConfirmPassword = "******"
            };
        }

        public void AddProduct(SanPham p)
        {
            db.SanPhams.Add(p);
            db.SaveChanges();
        }

        public void DeleteProductByID(String id)
        {
            SanPham p = db.SanPhams.Where(m => m.MaSanPham.Equals(id)).FirstOrDefault();
            db.SanPhams.Remove(p);
            db.SaveChanges();
        }

        /// <summary>
        /// Flips Publish, so calling this twice restores the original state.
        /// </summary>
        public void ReversePublishStatusOfProductByID(String id)
        {
            SanPham s = db.SanPhams.Where(m => m.MaSanPham.Equals(id)).FirstOrDefault();
            s.Publish = !s.Publish;
            db.SaveChanges();
        }

        /// <summary>
        /// ThoiGian keeps the full time of day, unlike bill dates, which keep only the date.
        /// </summary>
        public void AddComment(String txt, String id_sp, String user)
        {
            YKienKhachHang ykkh = new YKienKhachHang();
            ykkh.MaSanPham = id_sp;
            ykkh.NoiDung = txt;
            ykkh.TenDangNhapKH = user;
            ykkh.ThoiGian = DateTime.Now;
            db.YKienKhachHangs.Add(ykkh);
            db.SaveChanges();

        }

        /// <summary>
        /// First throws InvalidOperationException when no comment has this MaYKien.
        /// </summary>
        public void DeleteComment(int id)
        {
            YKienKhachHang ykkh = db.YKienKhachHangs.First(m => m.MaYKien == id);
            db.YKienKhachHangs.Remove(ykkh);
            db.SaveChanges();
        }
    }
}
