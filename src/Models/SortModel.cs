/*
 * Sorts a product list by the key that Type selects: 1 DonGia, 2 DanhMucSanPham.TenDanhMuc, 3
 * NgayPhatHanh, 4 TenSanPham. Ascending picks the direction. Callers set SanPhams, Type and
 * Ascending, then call GetSortedProduct.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaTro.Models
{
    public class SortModel
    {
        private List<SanPham> sanPhams;
        private int type;
        private bool ascending;
        public List<SanPham> SanPhams
        {
            get 
            {
                return sanPhams;
            }
            set { sanPhams = value; }
        }
        public int Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
        public bool Ascending
        {
            get
            {
                return ascending;
            }
            set
            {
                ascending = value;
            }
        }
        /// <summary>
        /// OrderBy and OrderByDescending are stable, so products with equal keys keep their input
        /// order. ToList builds a new list, and SanPhams itself is never reordered.
        /// </summary>
        public List<SanPham> GetSortedProduct()
        {
            try
            {
                if (Ascending)
                {
                    if (Type == 1)
                    {
                        return SanPhams.OrderBy(m => m.DonGia).ToList();
                    }
                    else if (Type == 2)
                    {
                        // A product whose DanhMucSanPham is null throws here, and the catch below
                        // then returns SanPhams unsorted.
                        return SanPhams.OrderBy(m => m.DanhMucSanPham.TenDanhMuc).ToList();
                    }
                    else if (Type == 3)
                    {
                        return SanPhams.OrderBy(m => m.NgayPhatHanh).ToList();
                    }
                    else if (Type == 4)
                    {
                        return SanPhams.OrderBy(m => m.TenSanPham).ToList();
                    }
                }
                else
                {
                    if (Type == 1)
                    {
                        return SanPhams.OrderByDescending(m => m.DonGia).ToList();
                    }
                    else if (Type == 2)
                    {
                        return SanPhams.OrderByDescending(m => m.DanhMucSanPham.TenDanhMuc).ToList();
                    }
                    else if (Type == 3)
                    {
                        return SanPhams.OrderByDescending(m => m.NgayPhatHanh).ToList();
                    }
                    else if (Type == 4)
                    {
                        return SanPhams.OrderByDescending(m => m.TenSanPham).ToList();
                    }
                }
            }
            catch { }
            // Reached when Type is outside 1–4 or after an exception, so the caller gets the input
            // list itself in its existing order. If SanPhams is null, OrderBy throws, and null
            // comes back.
            return SanPhams;
        }
    }
}
