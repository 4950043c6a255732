/*
 * Shapes a reply whose result object holds sign_time and sign_no strings.
 */
namespace AldaZo.Model
{
    public class DataQdOut
    {
        public DataQdOutMx result { get; set; }
    }

    public class DataQdOutMx
    {
        public string sign_time { get; set; }
        public string sign_no { get; set; }
    }
}
