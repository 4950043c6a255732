namespace AldaZo.Model
{
    /// <summary>
    /// The platform's reply: infcode "0" is success, err_msg tells why not, output is the
    /// transaction's own result.
    /// </summary>
    public class OutData
    {
        public string infcode { get; set; }
        public string err_msg { get; set; }
        public object output { get; set; }
    }
}
