/*
 * Holds one person record in which every field is a string, including balc, brdy and die_date, so
 * numeric or date values arrive as text and must be parsed where they are used. The lowercase,
 * underscored property names would have to match incoming keys exactly if the object is filled by
 * property name.
 */
namespace AldaZo.Model
{

    public class DataQryxxOut
    {
        public string insuplc_admdvs { get; set; }
        public string insuplc_admdvs_name { get; set; }
        public string naty { get; set; }
        public string inhosp_stas { get; set; }
        public string inhosp_manl { get; set; }
        public string pay_flag { get; set; }
        public string pay_manl { get; set; }
        public string tel { get; set; }
        public string card_no { get; set; }
        public string certno { get; set; }
        public string out_flag { get; set; }
        public string psn_name { get; set; }
        public string gend { get; set; }
        public string die_date { get; set; }
        public string brdy { get; set; }
        public string emp_name { get; set; }
        public string med_psn_type { get; set; }
        public string entitled_groups_code { get; set; }
        public string pop_type { get; set; }
        public string opsp_dise_memo { get; set; }
        public string opsp_dise_info { get; set; }
        public string psn_no { get; set; }
        public string balc { get; set; }
        public string poverty_flag { get; set; }
    }

}
