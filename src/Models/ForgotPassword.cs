/*
 * Forgot-password form in which user name, Email and CMT must all be supplied along with NewPass.
 * Each Required message inserts the Display name, or the property name for Email, as in "Vui lòng
 * nhập Email".
 */
using System.ComponentModel.DataAnnotations;

namespace FenlaTro.Models
{
    public class ForgotPassword
    {
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [Display(Name = "Tên đăng nhập")]
        public string UserID { get; set; }
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        public string Email { get; set; }
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [Display(Name = "Chứng minh thư")]
        public string CMT { get; set; }
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [DataType(DataType.Password)]
        [Display(Name = "Mật khẩu mới")]
        public string NewPass { get; set; }
    }
}
