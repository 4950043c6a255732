/*
 * Builds the envelope of one platform call: the constructor sets the transaction's own four
 * values, and the other fields come from property initializers that read InterfacClassNew's static
 * settings when the object is made, so a setting changed later reaches only envelopes built
 * afterwards.
 */
using System;
using System.Threading;
using AldaZo.MyClass;

namespace AldaZo.Model
{
    /// <summary>
    /// The envelope of one platform transaction; everything but the transaction's own values comes
    /// from InterfacClassNew's settings.
    /// </summary>
    public class InData
    {
        /// <summary>
        /// Shared by all envelopes; Interlocked.Increment keeps concurrent constructions distinct,
        /// and % 10000 wraps the suffix, so the 10000th envelope ends in 0000.
        /// </summary>
        static int seq;

        public InData(string infno, string insuplc_admdvs, string sign_no, object input)
        {
            this.infno = infno;
            this.insuplc_admdvs = insuplc_admdvs;
            this.sign_no = sign_no;
            this.input = input;
            // 报文ID: the institution code, the time to the second and a four-digit sequence.
            msgid = string.Format("{0}{1:yyyyMMddHHmmss}{2:D4}", fixmedins_code, DateTime.Now, Interlocked.Increment(ref seq) % 10000);
        }

        public string infno { get; set; }
        public string msgid { get; set; }
        public string mdtrtarea_admvs { get; set; } = InterfacClassNew._mdtrtarea_admvs;
        public string insuplc_admdvs { get; set; }
        public string recer_sys_code { get; set; } = "";
        public string dev_no { get; set; } = "";
        public string dev_safe_info { get; set; } = "";
        public string cainfo { get; set; } = "";
        public string signtype { get; set; } = "";
        public string infver { get; set; } = InterfacClassNew._infver;
        public string opter_type { get; set; } = "1";
        public string opter { get; set; } = InterfacClassNew._jbrBm;
        public string opter_name { get; set; } = InterfacClassNew._jbrXm;
        /// <summary>
        /// Taken by its own DateTime.Now call, so it can differ from the time inside msgid by a
        /// second.
        /// </summary>
        public string inf_time { get; set; } = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        public string fixmedins_code { get; set; } = InterfacClassNew._yyBm;
        public string fixmedins_name { get; set; } = InterfacClassNew._yyMc;
        public string sign_no { get; set; }
        public object input { get; set; }
    }
}
