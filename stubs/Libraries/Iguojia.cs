// Stand-in for the maker's Iguojia library: item and supplier look-ups on the clinic's database,
// and the settlement-list model.
using System.Collections.Generic;
using MySqlConnector;
using ZnCommon.ZnClass;
using ZnDatabaseConnection;

namespace Iguojia.MyClass
{
    public static class JxcClass
    {
        static readonly RunSqlCommon _runSql = new RunSqlCommon();

        /// <summary>
        /// The item's supplier {name, code}, each "" when unknown.
        /// </summary>
        public static string[] GetGhs(object itemCode)
        {
            var dt = _runSql.GetDataTableSql("select g.GH_QM, g.ID from yp_ypxxb y join YP_GHS g on g.ID=y.YP_GHSID where y.yp_xmbm=@bm", "YP_GHS",
                new MySqlParameter("@bm", ZnGeneral.GetValueString(itemCode)));
            return dt.Rows.Count == 0 ? new[] { "", "" } : new[] { ZnGeneral.GetValueString(dt.Rows[0][0]), ZnGeneral.GetValueString(dt.Rows[0][1]) };
        }

        /// <summary>
        /// That column of the item's yp_ypxxb row, null when the item is unknown.
        /// </summary>
        public static object GetYpxxbFielValue(object itemCode, string column)
        {
            var dt = _runSql.GetDataTableSql($"select `{column.Replace("`", "")}` from yp_ypxxb where yp_xmbm=@bm", "yp_ypxxb",
                new MySqlParameter("@bm", ZnGeneral.GetValueString(itemCode)));
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0];
        }

        /// <summary>
        /// The trimmed text, "-" when empty.
        /// </summary>
        public static string GetMxValue(object value)
        {
            var s = ZnGeneral.GetValueString(value).Trim();
            return s == "" ? "-" : s;
        }
    }
}

namespace Iguojia.YlbzjjJsqd.model
{
    /// <summary>
    /// 医疗保障基金结算清单: the settlement information and the lists passed through as filled.
    /// </summary>
    public class JsqdModel
    {
        public Setlinfo setlinfo { get; set; }
        public List<object> payinfo { get; set; }
        public List<object> opspdiseinfo { get; set; }
        public List<object> diseinfo { get; set; }
        public List<object> iteminfo { get; set; }
        public List<object> oprninfo { get; set; }
        public List<object> icuinfo { get; set; }
    }

    public class Setlinfo
    {
        public string mdtrt_id { get; set; }
        public string setl_id { get; set; }
        public string fixmedins_name { get; set; }
        public string fixmedins_code { get; set; }
        public string hi_setl_lv { get; set; }
        public string hi_no { get; set; }
        public string medcasno { get; set; }
        public string dcla_time { get; set; }
        public string psn_name { get; set; }
        public string gend { get; set; }
        public string brdy { get; set; }
        public string age { get; set; }
        public string ntly { get; set; }
        public string nwb_age { get; set; }
        public string naty { get; set; }
        public string patn_cert_type { get; set; }
        public string certno { get; set; }
        public string prfs { get; set; }
        public string curr_addr { get; set; }
        public string emp_name { get; set; }
        public string emp_addr { get; set; }
        public string emp_tel { get; set; }
        public string poscode { get; set; }
        public string coner_name { get; set; }
        public string coner_addr { get; set; }
        public string coner_tel { get; set; }
        public string hi_type { get; set; }
        public string insuplc { get; set; }
        public string sp_psn_type { get; set; }
        public string nwb_adm_type { get; set; }
        public string nwb_bir_wt { get; set; }
        public string nwb_adm_wt { get; set; }
        public string opsp_diag_caty { get; set; }
        public string opsp_mdtrt_date { get; set; }
        public string ipt_med_type { get; set; }
        public string adm_way { get; set; }
        public string trt_type { get; set; }
        public string adm_time { get; set; }
        public string adm_caty { get; set; }
        public string refldept_dept { get; set; }
        public string dscg_time { get; set; }
        public string dscg_caty { get; set; }
        public string act_ipt_days { get; set; }
        public string otp_wm_dise { get; set; }
        public string wm_dise_code { get; set; }
        public string otp_tcm_dise { get; set; }
        public string tcm_dise_code { get; set; }
        public string diag_code_cnt { get; set; }
        public string oprn_oprt_code_cnt { get; set; }
        public string vent_used_dura { get; set; }
        public string pwcry_bfadm_coma_dura { get; set; }
        public string pwcry_afadm_coma_dura { get; set; }
        public string bld_cat { get; set; }
        public string bld_amt { get; set; }
        public string bld_unt { get; set; }
        public string spga_nurscare_days { get; set; }
        public string lv1_nurscare_days { get; set; }
        public string scd_nurscare_days { get; set; }
        public string lv3_nurscare_days { get; set; }
        public string dscg_way { get; set; }
        public string acp_medins_name { get; set; }
        public string acp_optins_code { get; set; }
        public string bill_code { get; set; }
        public string bill_no { get; set; }
        public string biz_sn { get; set; }
        public string days_rinp_flag_31 { get; set; }
        public string days_rinp_pup_31 { get; set; }
        public string chfpdr_name { get; set; }
        public string chfpdr_code { get; set; }
        public string setl_begn_date { get; set; }
        public string setl_end_date { get; set; }
        public string psn_selfpay { get; set; }
        public string psn_ownpay { get; set; }
        public string acct_pay { get; set; }
        public string psn_cashpay { get; set; }
        public string hi_paymtd { get; set; }
        public string hsorg { get; set; }
        public string hsorg_opter { get; set; }
        public string medins_fill_dept { get; set; }
        public string medins_fill_psn { get; set; }
    }
}
