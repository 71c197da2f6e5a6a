/*
 * Banner record keyed by the integer MaBanner.
 */
namespace FenlaTro.Models
{
    public partial class Banner
    {
        public int MaBanner { get; set; }
    }
}
