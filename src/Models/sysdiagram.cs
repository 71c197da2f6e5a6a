/*
 * Record holding only its integer key diagram_id.
 */
namespace FenlaTro.Models
{
    public partial class sysdiagram
    {
        public int diagram_id { get; set; }
    }
}
