/*
 * Pairs a decimal zfbl value with an accompanying text sm.
 */
namespace AldaZo.Model
{
    public class ZfblModel
    {
        public decimal zfbl { get; set; }
        public string sm { get; set; }
    }
}
