/*
 * Carries an error reply as three strings: type, message and code.
 */
namespace AldaZo.Model
{
    public class OutDataError
    {
        public string type { get; set; }
        public string message { get; set; }
        public string code { get; set; }
    }


}
