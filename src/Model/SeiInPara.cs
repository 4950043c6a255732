/*
 * Describes one named input parameter and tags its value as string, decimal or date-time through
 * ParaLb.
 */
namespace AldaZo.Model
{
    public class SeiInParaModel
    {
        /// <summary>
        /// Defaults the tag to pString; value is typed object, but both constructors accept only
        /// strings.
        /// </summary>
        public SeiInParaModel(string name, string value)
        {
            this.lb = ParaLb.pString;
            this.name = name;
            this.value = value;
        }
        public SeiInParaModel(ParaLb lb,string name, string value)
        {
            this.lb = lb;
            this.name = name;
            this.value = value;
        }

        public ParaLb lb { get; set; }
        public string name { get; set; }
        public object value { get; set; }
    }
    public enum ParaLb
    {
        pString,
        pDecimal,
        pDateTime
    }
}
