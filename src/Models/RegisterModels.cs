/*
 * Registration form model. Every field except ConfirmPassword and MaTinh_TP carries Required,
 * whose "{0}" becomes the Display name, so a blank HoTen yields "Vui lòng nhập Họ tên". Email must
 * also pass EmailAddress.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace FenlaTro.Models
{
    public class RegisterModels
    {
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [Display(Name = "Tên đăng nhập")]
        public string UserID { get; set; }
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [Display(Name = "Họ tên")]
        public string HoTen { get; set; }
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [EmailAddress(ErrorMessage = "Email không hợp lệ")]
        public string Email { get; set; }
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [DataType(DataType.Password)]
        [Display(Name = "Mật khẩu")]
        public string Password { get; set; }
        /// <summary>
        /// Compare checks that this equals Password; posting "a" against "b" gives "Mật khẩu xác
        /// nhận không khớp".
        /// </summary>
        [Compare("Password", ErrorMessage = "Mật khẩu xác nhận không khớp")]
        [DataType(DataType.Password)]
        [Display(Name = "Xác nhận mật khẩu")]
        public string ConfirmPassword { get; set; }
        /// <summary>
        /// The yyyy-MM-dd format, applied in edit mode too, renders the value as 2000-01-02, the
        /// form an HTML date input expects.
        /// </summary>
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        [Display(Name = "Ngày sinh")]
        public DateTime NgaySinh { get; set; }
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [Display(Name = "Số điện thoại")]
        public string SoDT { get; set; }
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [Display(Name = "Địa chỉ")]
        public string DiaChi { get; set; }
        [Display(Name = "Tỉnh/Thành phố")]
        public int MaTinh_TP { get; set; }
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [Display(Name = "Chứng minh thư")]
        public string CMT { get; set; }
    }
}
