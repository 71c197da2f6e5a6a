/*
 * Form model for changing a password. Both fields are required, and a blank one yields "Vui lòng
 * nhập" followed by its Display name.
 */
using System.ComponentModel.DataAnnotations;

namespace FenlaTro.Models
{
    public class ChangePassword
    {
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [DataType(DataType.Password)]
        [Display(Name = "Mật khẩu hiện tại")]
        public string OldPass { get; set; }
        [Required(ErrorMessage = "Vui lòng nhập {0}")]
        [DataType(DataType.Password)]
        [Display(Name = "Mật khẩu mới")]
        public string NewPass { get; set; }
    }
}
