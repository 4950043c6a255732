/*
 * Builds numbered JSON requests from local inventory, sales and settlement data and sends them to
 * a remote medical insurance service. Connection settings are read lazily from ZnIgdjm.ini into
 * static fields and kept for the life of the process, and the sign number is fetched through Qd
 * the first time it is read. Each request method builds an anonymous object keyed by section names
 * and passes it to Run with a transaction code. Run adds the area code and sign number through
 * InData, posts to _url, checks infcode and returns the output section. Failures are shown to the
 * user through ZnGeneral.JbMess and reach callers only as false, null or an empty string.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Iguojia.MyClass;
using Iguojia.YlbzjjJsqd.model;
using Ipublic.Iclass;
using ZnCommon.ZnClass;
using ZnDatabaseConnection;
using ZnDatabaseConnection.ZnPub;
using AldaZo.Model;

namespace AldaZo.MyClass
{
    /// <summary>
    /// All members are static, so every caller in the process shares the cached settings, the sign
    /// number and the SQL helper.
    /// </summary>
    public class InterfacClassNew
    {
        /// <summary>
        /// 临时存放运行Sql函数类
        /// </summary>
        private static readonly RunSqlCommon _runSql = new RunSqlCommon();

        /// <summary>
        /// Backing field for _interfaceType; null or empty means not loaded yet.
        /// </summary>
        private static string interfaceType;
        public static string _interfaceType
        {
            get
            {
                // This check treats an empty string as not loaded, and every lazy property below
                // uses the same pattern. A missing or blank INI entry is therefore read again on
                // each access instead of being cached.
                if (String.IsNullOrEmpty(interfaceType))
                {
                    // The INI value is decrypted with ZnDecryptDesEncryptDes before it is cached,
                    // using the key string and number arguments exactly as written here.
                    interfaceType = ZnDecryptDesEncryptDes.DecryptDes(DataPublic._znrw.IniReadN("ZnIgdjm.ini", "InterfaceType", ""), "YOUR_KEY", 82205990);

                }
                return interfaceType;
            }
            // Any assigned value replaces the cache; assigning null or empty makes the next read
            // go back to the INI file.
            set { interfaceType = value; }
        }

        private static string yyBm;
        /// <summary>
        /// Holds the yyBm INI entry as read, with no trimming or validation.
        /// </summary>
        public static string _yyBm
        {
            get
            {
                if (String.IsNullOrEmpty(yyBm))
                {
                    yyBm = DataPublic._znrw.IniReadN("ZnIgdjm.ini", "yyBm", "");
                }
                return yyBm;
            }
            set { yyBm = value; }
        }

        private static string yyMc;
        public static string _yyMc
        {
            get
            {
                if (String.IsNullOrEmpty(yyMc))
                {
                    yyMc = DataPublic._znrw.IniReadN("ZnIgdjm.ini", "yyMc", "");
                }
                return yyMc;
            }
            set { yyMc = value; }
        }

        /// <summary>
        /// Holds the six-character prefix of the jgBm INI entry, which Run uses as the default area
        /// code for every request.
        /// </summary>
        private static string mdtrtarea_admvs;
        public static string _mdtrtarea_admvs
        {
            get
            {
                if (String.IsNullOrEmpty(mdtrtarea_admvs))
                {
                    // Substring(0,6) keeps the first six characters, so a jgBm of "ABCDEFGH" gives
                    // "ABCDEF". An entry shorter than six characters, including the empty default,
                    // throws ArgumentOutOfRangeException from this getter.
                    mdtrtarea_admvs = DataPublic._znrw.IniReadN("ZnIgdjm.ini", "jgBm", "").Substring(0,6);
                }
                return mdtrtarea_admvs;
            }
            set { mdtrtarea_admvs = value; }
        }

        private static string infver;
        /// <summary>
        /// Holds the infver INI entry as read.
        /// </summary>
        public static string _infver
        {
            get
            {
                if (String.IsNullOrEmpty(infver))
                {
                    infver = DataPublic._znrw.IniReadN("ZnIgdjm.ini", "infver", "");
                }
                return infver;
            }
            set { infver = value; }
        }

        private static string jbrBm;
        /// <summary>
        /// The operator code read here is sent as operator1 by Qd and as Opter by Qt.
        /// </summary>
        public static string _jbrBm
        {
            get
            {
                if (String.IsNullOrEmpty(jbrBm))
                {
                    jbrBm = DataPublic._znrw.IniReadN("ZnIgdjm.ini", "jbrBm", "");
                }
                return jbrBm;
            }
            set { jbrBm = value; }
        }

        private static string jbrXm;
        public static string _jbrXm
        {
            get
            {
                if (String.IsNullOrEmpty(jbrXm))
                {
                    jbrXm = DataPublic._znrw.IniReadN("ZnIgdjm.ini", "jbrXm", "");
                }
                return jbrXm;
            }
            set { jbrXm = value; }
        }
        /// <summary>
        /// 下载文件路径
        /// </summary>
        public static string _downFilePath = Application.StartupPath + "\\downybfile.zip";

        private static string url;
        /// <summary>
        /// Run posts every request to this address.
        /// </summary>
        public static string _url
        {
            get
            {
                if (String.IsNullOrEmpty(url))
                {
                    // An empty url entry is not cached, so each request reads the INI file again.
                    url = DataPublic._znrw.IniReadN("ZnIgdjm.ini", "url", "");
                }
                return url;
            }
            set { url = value; }
        }

        private static string sign_no;
        /// <summary>
        /// 签到编号
        /// </summary>
        public static string _sign_no
        {
            get
            {
                // The first read of _sign_no sends a request through Qd, so reading this property
                // can block on the network and can show an error message.
                if (String.IsNullOrEmpty(sign_no))
                {
                    // Qd returns an empty string when code 9001 fails. That value is not cached,
                    // so the next read sends 9001 again.
                    sign_no = Qd();
                }
                return sign_no;
            }
            set { sign_no = value; }
        }


        /// <summary>
        /// Shared send routine for every request. With isFile false it returns true only when the
        /// reply parses and infcode is "0". With isFile true it returns true whenever the post
        /// completes without throwing, and the reply is not inspected.
        /// </summary>
        private static bool Run(string info, object inData, out string outjson, out string msgid, bool isFile = false,
            string insuplc_admdvs = "")
        {
            // Both out values are set before the try block so they are defined on every return
            // path, including the exception path.
            outjson = "";
            msgid = "";
            try
            {

                // Callers can pass an area code; an empty one falls back to _mdtrtarea_admvs,
                // which can throw if jgBm is shorter than six characters.
                if (String.IsNullOrEmpty(insuplc_admdvs))
                {
                    insuplc_admdvs = _mdtrtarea_admvs;
                }

                // Code 9001 is sent with an empty sign number. Reading _sign_no here would call
                // Qd, which calls Run with 9001 again and would recurse without end.
                var request = new InData(info, insuplc_admdvs, info== "9001" ? "" : _sign_no, inData);
                // msgid is taken from the request before it is posted, so callers still get it if
                // the post or the parse later fails.
                msgid = request.msgid;
                var injson = request.ToJson();

                string outdata = "";

                // In file mode outdata is preset to the download path before it is passed by ref
                // to HttpPost.
                if (isFile)
                {
                    outdata = _downFilePath;
                }
                HttpPostGet.HttpPost(_url, injson, null, ref outdata);


                // Only non-file replies are checked; in file mode outjson stays empty.
                if (!isFile)
                {

                    // An empty reply shows a message and returns false.
                    if (String.IsNullOrEmpty(outdata))
                    {
                        ZnGeneral.JbMess("医保端无返回信息！");
                        return false;
                    }

                    // A reply that does not parse into OutData also shows the raw text with the
                    // message.
                    var outmodel = outdata.ToModel<OutData>();
                    if (outmodel == null)
                    {
                        ZnGeneral.JbMess(outdata + "\r\n医保端无返回信息！");
                        return false;
                    }

                    // Any infcode other than "0", including a missing one, counts as failure.
                    if (String.IsNullOrEmpty(outmodel.infcode) || outmodel.infcode != "0")
                    {
                        if (!String.IsNullOrEmpty(outmodel.err_msg))
                        {
                            ZnGeneral.JbMess(ZnGeneral.GetValueString(outmodel.err_msg).Trim());
                        }
                        else
                        {
                            // When err_msg is blank, the reply is parsed again as OutDataError and
                            // its message field is shown instead.
                            var outerrmodel = outdata.ToModel<OutDataError>();
                            ZnGeneral.JbMess(ZnGeneral.GetValueString(outerrmodel.message).Trim());
                        }
                        return false;
                    }

                    // On success only the output section is returned to the caller as trimmed JSON
                    // text, which the caller then maps onto its own model.
                    outjson = ZnGeneral.GetValueString(outmodel.output).Trim();


                }

                return true;

            }
            catch (System.Exception e)
            {
               
                // Any exception, whether from the HTTP call, the model mapping or the settings
                // getters, is shown in full to the user and then reported as false.
                ZnGeneral.JbMess(e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Sends code 1160 with the certificate type and number, name and med type. It returns the
        /// parsed output, or null after a failure that has already been shown to the user.
        /// </summary>
        public static DataQryxxOut QueryRyxx(string mdtrt_cert_type, string mdtrt_cert_no, string psn_name, string med_type, out string outstring)
        {
            // card_sn is always sent empty.
            var in1160 = new { mdtrt_cert_type = mdtrt_cert_type, mdtrt_cert_no = mdtrt_cert_no, psn_name = psn_name, med_type = med_type, card_sn = "" };
            var datain = new
                         {
                             data = in1160
                         };
            // outstring receives the request msgid from Run, not the reply text.
            if (Run("1160", datain, out var outjson, out outstring))
            {
                return outjson.ToModel<DataQryxxOut>();
            }
            return null;
        }
        /// <summary>
        /// On success it returns the msgid of the 1961 request, not a path or the file contents; on
        /// failure it returns null.
        /// </summary>
        public static string DownDict()
        {
            // The request carries an empty data object.
            var datain = new { data = new { } };
            // 1961 goes through Run with the file flag, so the reply is saved to _downFilePath.
            if (Run("1961", datain, out var outjson, out var msg, true))
            {
                //下载字典
                return msg;
            }
            return null;
        }
        /// <summary>
        /// Sends code 9001 with the local MAC address, IP address and _jbrBm, and returns
        /// result.sign_no from the output. It returns an empty string on failure.
        /// </summary>
        public static string Qd()
        {
            var datain = new
                         {
                             data = new
                                    {
                                        mac_addr = MyPublic.GetMacByNetworkInterface(),
                                        ip_addr = MyPublic.GetIp(),
                                        operator1 = _jbrBm
                                    }
                         };
            if (Run("9001", datain, out var outjson, out var msg))
            {
                // The output must have a result object; if it is missing, this line throws
                // NullReferenceException to the caller, because the exception is outside Run's
                // catch.
                return outjson.ToModel<DataQdOut>().result.sign_no;
            }
            return "";
        }

        /// <summary>
        /// Sends code 9002 with the current sign number and operator code and returns whether Run
        /// succeeded.
        /// </summary>
        public static bool Qt()
        {
            // If no sign number is cached yet, reading _sign_no sends 9001 first, so this call can
            // make two requests.
            var datain = new { data = new { sign_no = _sign_no, Opter = _jbrBm } };
            if (Run("9002", datain, out var outjson, out var msg))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 商品品次变更
        /// </summary>
        /// <returns></returns>
        public static bool JxcSppc(DataRow drMain, DataRow drMx)
        {
            // GetGhs returns an indexable pair for the item: element 0 is sent as the maker name
            // and element 1 as the maker code.
            var ghsxx = JxcClass.GetGhs(drMx["YP_XMBM"]);
            // The production date is not read from the row. It is derived as the expiry date minus
            // two years, so an expiry in year N gives the same month and day in year N-2, and an
            // expiry of 29 February moves to 28 February. The begin time comes from the main row's
            // PD_RQ and the quantity from YP_PDS.
            var injson = new
                         {
                             actn_code = drMx["ID"],
                             drug_prod_type = JxcClass.GetYpxxbFielValue(drMx["YP_XMBM"], "YP_LX"),
                             itm_code = drMx["YP_XMBM"],
                             itm_name = drMx["YP_MC"],
                             reg = "",
                             oth_escd = drMx["yp_xmbm"],
                             begntime = ZnGeneral.GetDateTimeToString(drMain["PD_RQ"], 19),
                             actn_cont = drMx["YP_PDS"],
                             pric = drMx["YP_JJ"],
                             btch_no = drMx["YP_PH"],
                             prod_btno = drMx["YP_PH"],
                             prd_date = ZnGeneral.GetDateTimeToString( ZnGeneral.GetValueDateTime(drMx["YP_YXQ"]).AddYears(-2), 19),
                             expy_date = ZnGeneral.GetDateTimeToString(drMx["YP_YXQ"], 19),
                             mnft_entp_name = ghsxx[0],
                             mnft_entp_codg = ghsxx[1],
                             opter_code = JxcClass.GetMxValue(drMain["PD_PDYH"]),
                             opter_name = "1",
                             memo = ""
                         };
            // The payload is sent under the invinfo key with code 3501. Only success or failure is
            // returned, and the reply output is ignored.
            if (Run("3501", new { invinfo = injson }, out string outjson, out string msg))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 商品库存
        /// </summary>
        /// <returns></returns>
        public static bool JxcSpkc(DataRow drMx)
        {
            // Element 0 of the GetGhs result is sent as the maker name and element 1 as the maker
            // code, as in JxcSppc.
            var ghsxx = JxcClass.GetGhs(drMx["YP_XMBM"]);
            // dept_stoc_time is the whole number of days between RKRQ and now: TimeSpan.Days
            // truncates, so an item received 10 days and 5 hours ago gives 10, and a future RKRQ
            // gives a negative count. Expiry and production dates use length 10 here, while
            // invy_date uses 19.
            var injson = new
            {
                actn_code = drMx["ID"],
                drug_prod_type = JxcClass.GetYpxxbFielValue(drMx["YP_XMBM"], "YP_LX"),
                itm_code = drMx["YP_XMBM"],
                itm_name = drMx["YP_MC"],
                reg = "",
                oth_escd = drMx["yp_xmbm"],
                stas = drMx["YP_KC"],
                pric = drMx["YP_JJ"],
                invy_date = ZnGeneral.GetDateTimeToString(drMx["RKRQ"], 19),
                dept_stoc_time = (DateTime.Now - ZnGeneral.GetValueDateTime(drMx["RKRQ"])).Days,
                expy_date = ZnGeneral.GetDateTimeToString(drMx["YP_YXQ"], 10),
                prd_date = ZnGeneral.GetDateTimeToString(drMx["YP_SCQ"], 10),
                btch_no = JxcClass.GetMxValue(drMx["YP_PH"]),
                prod_gnvc = JxcClass.GetYpxxbFielValue(drMx["YP_XMBM"], "YP_TM"),
                mnft_entp_name = ghsxx[0],
                mnft_entp_codg = ghsxx[1],
                prod_loct = drMx["YP_YF"],
                optr = "1",
                rmk = "",
            };
            // The payload is sent under the invinfo key with code 3568.
            if (Run("3568", new { invinfo = injson }, out string outjson, out string msg))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 商品采购
        /// </summary>
        /// <returns></returns>
        public static bool JxcSpcg(DataRow drMain, DataRow drMx)
        {
            // ghsxx stays null when no supplier row matches, and the payload then falls back to
            // the raw supplier name.
            DataRow ghsxx = null;
            // The supplier name is embedded in the SQL text with single quotes doubled, so a name
            // such as A'B is queried as A''B. Only the first matching row is used.
            DataTable dt = _runSql.GetDataTableSql($"select * from YP_GHS where GH_QM='{ZnGeneral.GetValueString(drMain["RZ_GHS"]).Replace("'", "''")}'"
                , "YP_GHS");
            if (dt.Rows.Count > 0)
            {
                ghsxx = dt.Rows[0];
            }
            // orig_entp_code is the matched supplier's ID, or the RZ_GHS text itself when there is
            // no match. Price and quantity come from the YP_RKJJ and YP_RKSL columns, and
            // mdrtmed_pydd_id is always 0.
            var injson = new
            {
                actn_code = drMx["ID"],
                drug_prod_type = JxcClass.GetYpxxbFielValue(drMx["YP_XMBM"], "YP_LX"),
                fixmedins_bchno = "",
                itm_code = drMx["YP_XMBM"],
                itm_name = drMx["YP_MC"],
                oth_escd = drMx["yp_xmbm"],
                orig_fixmedins_bchno = drMain["RZ_DJH"],
                btch_no = JxcClass.GetMxValue(drMx["YP_PH"]),
                aprvno = JxcClass.GetMxValue(drMx["YP_PZWH"]),
                prod_gnvc = JxcClass.GetYpxxbFielValue(drMx["YP_XMBM"], "YP_TM"),
                prd_date = ZnGeneral.GetDateTimeToString(drMx["YP_SCQ"], 10),
                expy_date = ZnGeneral.GetDateTimeToString(drMx["YP_YXQ"], 10),
                pric = drMx["YP_RKJJ"],
                qty = drMx["YP_RKSL"],
                manufinbzno = "",
                manufoutbzno = "",
                ibtnos = "",
                obtnos = "",
                vld_dtfr = ZnGeneral.GetDateTimeToString(drMain["RZ_RKRQ"], 19),
                bilr = JxcClass.GetMxValue(drMain["RZ_ZDR"]),
                mdrtmed_pydd_id = 0,
                optr = JxcClass.GetMxValue(drMain["RZ_YSR"]),
                opt_time = ZnGeneral.GetDateTimeToString(drMain["RZ_YSRQ"], 19),
                orig_entp_code = ghsxx == null ? drMain["RZ_GHS"] : ghsxx["ID"],
                orig_entp_nm = JxcClass.GetMxValue(drMain["RZ_GHS"]),
                mnft_entp_code = "",
                mnft_entp_name = JxcClass.GetMxValue(drMx["yp_cd"]),
                rmk = ""
            };
            // The payload is sent under the purcinfo key with code 3503.
            if (Run("3503", new { purcinfo = injson }, out string outjson, out string msg))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 商品采购退回
        /// </summary>
        /// <returns></returns>
        public static bool JxcSpcgth(DataRow drMain, DataRow drMx)
        {
            // The main row's CZ_RKDH is sent as manufoutbzno.
            var ckdh = ZnGeneral.GetValueString(drMain["CZ_RKDH"]);
            // Here element 1 of the GetGhs result is sent as orig_entp_code and element 0 as
            // orig_entp_nm.
            var ghsxx = JxcClass.GetGhs(drMx["YP_XMBM"]);
            // actn_code and rfd_actn_code both carry the detail row ID. The same CZ_CKRQ value is
            // formatted with length 19 for outfinv_date_time and with length 10 for opt_time.
            // Price and quantity come from the CP_JJ and CP_XDWSL columns.
            var injson = new
            {
                actn_code = drMx["ID"],
                rfd_actn_code = drMx["ID"],//撤销医保商品采购入库明细ID
                drug_prod_type = JxcClass.GetYpxxbFielValue(drMx["YP_XMBM"], "YP_LX"),
                itm_code = drMx["YP_XMBM"],
                itm_name = drMx["YP_MC"],
                fixmedins_bchno = "",
                oth_escd = drMx["yp_xmbm"],
                prd_date = ZnGeneral.GetDateTimeToString(drMx["YP_SCQ"], 10),
                expy_date = ZnGeneral.GetDateTimeToString(drMx["YP_YXQ"], 10),
                pric = drMx["CP_JJ"],
                qty = drMx["CP_XDWSL"],
                manufinbzno = "",
                manufoutbzno = ckdh,
                outfinv_date_time = ZnGeneral.GetDateTimeToString(drMain["CZ_CKRQ"], 19),
                bilr = drMain["CZ_JSR"],
                btch_no = JxcClass.GetMxValue(drMx["CP_PH"]),
                aprvno = JxcClass.GetMxValue(drMx["CP_PZWH"]),
                prod_gnvc = JxcClass.GetYpxxbFielValue(drMx["YP_XMBM"], "YP_TM"),
                orig_entp_code = ghsxx[1],
                orig_entp_nm = ghsxx[0],
                mnft_entp_code = "",
                mnft_entp_name = JxcClass.GetMxValue(drMx["CP_CD"]),
                isos = "-",
                manufinbzno_df = "",
                opt_time = ZnGeneral.GetDateTimeToString(drMain["CZ_CKRQ"], 10),
                rmk = ""
            };
            // The payload is sent under the purcinfo key with code 3504, the same section key as
            // the purchase call but with a different code.
            if (Run("3504", new { purcinfo = injson }, out string outjson, out string msg))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 商品企业信息
        /// </summary>
        /// <returns></returns>
        public static bool JxcSpqyxx(DataRow drMx)
        {
            // Every field is taken from a single row: the CS_ columns fill the contact, phone and
            // address fields, and about two dozen other fields are fixed strings, mostly empty.
            var injson = new
            {
                itm_code = drMx["YP_XMBM"],
                mdtrt_id = drMx["ID"],
                mnft_entp_codg = drMx["CS_QM"],
                mnft_entp_type = "1",
                cntp = drMx["CS_LXR"],
                mnft_entp_name = drMx["CS_LXR"],
                mnft_entp_tel_no = drMx["CS_DH"],
                mnft_entp_lxdz = drMx["CS_DZ"],
                mnft_entp_mlfg_dz = drMx["CS_DZ"],
                mnft_entp_mlfg_br_wth = drMx["CS_FL"],
                mnft_entp_cnvy_no = "",
                mnft_entp_fax = "",
                mnft_entp_iu_yn = "0",
                frm_or_prdlsc_crtf_meet_prcpt = "0",
                aprvno = "",
                aprv_date = "",
                aprv_dept = "",
                entp_stas = "1",
                memo = "",
                crter_id = "",
                crter_name = "",
                crte_optins_no = "",
                crte_time = "",
                updter_id = "",
                updter_name = "",
                upd_time = "",
                optr = "",
                opter_name = "",
                opt_time = "",
                vali_flag = "",
                rid = "",
            };
            // The payload is sent under the mnftinfo key with code 3569.
            if (Run("3569", new { mnftinfo = injson }, out string outjson, out string msg))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 商品领用
        /// </summary>
        /// <returns></returns>
        public static bool JxcSply(DataRow drMain, DataRow drMx)
        {
            // The trimmed CZ_LYKS text serves both as the department name and as the lookup key
            // for the department code.
            var lylb = ZnGeneral.GetValueString(drMain["CZ_LYKS"]).Trim();
            var ksbm = MyPublic.GetKsbm(lylb);
            // When the code lookup or the name is empty, "-" is sent in its place, so neither
            // department field is ever blank. used_qty comes from CP_CKSL.
            var injson = new
            {
                actn_code = drMx["ID"],
                rfd_actn_code = drMx["ID"],
                drug_prod_type = JxcClass.GetYpxxbFielValue(drMx["YP_XMBM"], "YP_LX"),
                itm_code = drMx["YP_XMBM"],
                itm_name = drMx["CP_MC"],
                use_dept_code = string.IsNullOrEmpty(ksbm) ? "-" : ksbm,
                use_dept_name = string.IsNullOrEmpty(lylb) ? "-" : lylb,
                opter = JxcClass.GetMxValue(drMain["CZ_JSR"]),
                opt_time = ZnGeneral.GetDateTimeToString(drMain["CZ_CKRQ"], 19),
                used_qty = drMx["CP_CKSL"],
            };
            // The payload is sent under the useinfo key with code 3570.
            if (Run("3570", new { useinfo = injson }, out string outjson, out string msg))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 商品销售明细
        /// </summary>
        /// <returns></returns>
        public static bool JxcSpXS(DataRow drMain, DataRow drMx)
        {
            var cfh = ZnGeneral.GetValueString(drMain["CF_CFH"]);
            var ks = ZnGeneral.GetValueString(drMain["CF_KS"]).Trim();
            // GetYsbm takes the trimmed CF_KS text and CF_YS. Only elements 1 and 3 of its result
            // are read below, so it must return at least four entries or indexing throws.
            var ys = MyPublic.GetYsbm(ks, ZnGeneral.GetValueString(drMain["CF_YS"]));
            // bl_item_encd is "1" when BZ has non-blank text and "0" otherwise, and BZ itself is
            // sent as bl_item_name. The CF_CFH value fills both drug_mng_appr_no and dos, and the
            // main row id fills both bind_dev_id and fnsh_deta_id.
            var injson = new
            {
                actn_code = drMx["ID"],
                rfd_actn_code = drMx["ID"],
                drug_prod_type = JxcClass.GetYpxxbFielValue(drMx["XMBM"], "YP_LX"),
                itm_code = drMx["XMBM"],
                itm_name = drMx["XY_YM"],
                oth_escd = drMx["yp_xmbm"],
                mdctn_prsc_flag = "1",
                orig_prsc_doc_code = ys[3],
                orig_prsc_doc_name = ys[1],
                prsc_doc_code = "1",
                prsc_doc_name = ys[3],
                opter_code = ys[1],
                opter_name = string.IsNullOrEmpty(ys[3]) ? "-" : ys[3],
                bl_item_encd = string.IsNullOrEmpty(ZnGeneral.GetValueString(drMain["BZ"]).Trim()) ? "0" : "1",
                bl_item_name = drMain["BZ"],
                drug_mng_appr_no = cfh,
                bl_sped = "-",
                limit_drug_numb = "1",
                psn_idnb = drMain["CF_SFZ"],
                psn_name = drMain["CF_XM"],
                btch_no = JxcClass.GetMxValue(drMx["XY_PH"]),
                prd_date = ZnGeneral.GetDateTimeToString(drMx["XY_SCQ"], 10),
                expy_date = ZnGeneral.GetDateTimeToString(drMx["XY_YXQ"], 10),
                used_form_code = "1",
                pric = drMx["XY_SJ"],
                dos = cfh,
                bill_need_flag = "0",
                bind_dev_id = drMain["id"],
                fnsh_deta_id = drMain["id"],
                fnsh_flag = "1",
                prod_gnvc = "-",
                prod_code = JxcClass.GetYpxxbFielValue(drMx["XMBM"], "YP_TM"),
                apate = "-",
                max_dos = drMx["XY_ZJL"],
                date_from_pt = ZnGeneral.GetDateTimeToString(ZnGeneral.GetValueDateTime(drMain["CF_CFRQ"]), 19),
                mtne_type = ys[1],
                memo = "",
            };
            // The payload is sent under the selinfo key with code 3505.
            if (Run("3505", new { selinfo = injson }, out string outjson, out string msg))
            {
                return true;
            }
            return false;
        }

        #region 基金结算区



        /// <summary>
        /// 上传月结算清单
        /// </summary>
        /// <param name="model"></param>
        /// <param name="drGzBmainl"></param>
        /// <returns></returns>
        public static bool UpYlbzjjjsqd(JsqdModel model, DataRow drGzBmainl)
        {
            // Most setlinfo fields are copied from the model unchanged. naty has its leading '0'
            // characters removed, so "086" becomes "86" and an all-zero value becomes empty. A
            // null naty throws NullReferenceException here, outside Run's catch. connter_rlts is
            // fixed at "01", and the other sections are passed through as the model holds them.
            // drGzBmainl is not read.
            var in4101 = new
                         {
                             setlinfo =
                                 new
                                 {
                                     mdtrt_id = model.setlinfo.mdtrt_id,
                                     setl_id = model.setlinfo.setl_id,
                                     fixmedins_name = model.setlinfo.fixmedins_name,
                                     fixmedins_code = model.setlinfo.fixmedins_code,
                                     hi_setl_lv = model.setlinfo.hi_setl_lv,
                                     hi_no = model.setlinfo.hi_no,
                                     medcasno = model.setlinfo.medcasno,
                                     dcla_time = model.setlinfo.dcla_time,
                                     psn_name = model.setlinfo.psn_name,
                                     gend = model.setlinfo.gend,
                                     brdy = model.setlinfo.brdy,
                                     age = model.setlinfo.age,
                                     ntly = model.setlinfo.ntly,
                                     nwb_age = model.setlinfo.nwb_age,
                                     naty = model.setlinfo.naty.TrimStart(new char[]{'0'}),//国籍转换,
                                     patn_cert_type = model.setlinfo.patn_cert_type,
                                     certno = model.setlinfo.certno,
                                     prfs = model.setlinfo.prfs,
                                     curr_addr = model.setlinfo.curr_addr,
                                     emp_name = model.setlinfo.emp_name,
                                     emp_addr = model.setlinfo.emp_addr,
                                     emp_tel = model.setlinfo.emp_tel,
                                     poscode = model.setlinfo.poscode,
                                     coner_name = model.setlinfo.coner_name,
                                     connter_rlts = "01",
                                     coner_addr = model.setlinfo.coner_addr,
                                     coner_tel = model.setlinfo.coner_tel,
                                     hi_type = model.setlinfo.hi_type,
                                     insuplc = model.setlinfo.insuplc,
                                     sp_psn_type = model.setlinfo.sp_psn_type,
                                     nwb_adm_type = model.setlinfo.nwb_adm_type,
                                     nwb_bir_wt = model.setlinfo.nwb_bir_wt,
                                     nwb_adm_wt = model.setlinfo.nwb_adm_wt,
                                     opsp_diag_caty = model.setlinfo.opsp_diag_caty,
                                     opsp_mdtrt_date = model.setlinfo.opsp_mdtrt_date,
                                     ipt_med_type = model.setlinfo.ipt_med_type,
                                     adm_way = model.setlinfo.adm_way,
                                     trt_type = model.setlinfo.trt_type,
                                     adm_time = model.setlinfo.adm_time,
                                     adm_caty = model.setlinfo.adm_caty,
                                     refldept_dept = model.setlinfo.refldept_dept,
                                     dscg_time = model.setlinfo.dscg_time,
                                     dscg_caty = model.setlinfo.dscg_caty,
                                     act_ipt_days = model.setlinfo.act_ipt_days,
                                     otp_wm_dise = model.setlinfo.otp_wm_dise,
                                     wm_dise_code = model.setlinfo.wm_dise_code,
                                     otp_tcm_dise = model.setlinfo.otp_tcm_dise,
                                     tcm_dise_code = model.setlinfo.tcm_dise_code,
                                     diag_code_cnt = model.setlinfo.diag_code_cnt,
                                     oprn_oprt_code_cnt = model.setlinfo.oprn_oprt_code_cnt,
                                     vent_used_dura = model.setlinfo.vent_used_dura,
                                     pwcry_bfadm_coma_dura = model.setlinfo.pwcry_bfadm_coma_dura,
                                     pwcry_afadm_coma_dura = model.setlinfo.pwcry_afadm_coma_dura,
                                     bld_cat = model.setlinfo.bld_cat,
                                     bld_amt = model.setlinfo.bld_amt,
                                     bld_unt = model.setlinfo.bld_unt,
                                     spga_nurscare_days = model.setlinfo.spga_nurscare_days,
                                     lv1_nurscare_days = model.setlinfo.lv1_nurscare_days,
                                     scd_nurscare_days = model.setlinfo.scd_nurscare_days,
                                     lv3_nurscare_days = model.setlinfo.lv3_nurscare_days,
                                     dscg_way = model.setlinfo.dscg_way,
                                     acp_medins_name = model.setlinfo.acp_medins_name,
                                     acp_optins_code = model.setlinfo.acp_optins_code,
                                     bill_code = model.setlinfo.bill_code,
                                     bill_no = model.setlinfo.bill_no,
                                     biz_sn = model.setlinfo.biz_sn,
                                     days_rinp_flag_31 = model.setlinfo.days_rinp_flag_31,
                                     days_rinp_pup_31 = model.setlinfo.days_rinp_pup_31,
                                     chfpdr_name = model.setlinfo.chfpdr_name,
                                     chfpdr_code = model.setlinfo.chfpdr_code,
                                     setl_begn_date = model.setlinfo.setl_begn_date,
                                     setl_end_date = model.setlinfo.setl_end_date,
                                     psn_selfpay = model.setlinfo.psn_selfpay,
                                     psn_ownpay = model.setlinfo.psn_ownpay,
                                     acct_pay = model.setlinfo.acct_pay,
                                     psn_cashpay = model.setlinfo.psn_cashpay,
                                     hi_paymtd = model.setlinfo.hi_paymtd,
                                     hsorg = model.setlinfo.hsorg,
                                     hsorg_opter = model.setlinfo.hsorg_opter,
                                     medins_fill_dept = model.setlinfo.medins_fill_dept,
                                     medins_fill_psn = model.setlinfo.medins_fill_psn
                                 },
                             payinfo = model.payinfo,
                             opspdiseinfo = model.opspdiseinfo,
                             diseinfo = model.diseinfo,
                             iteminfo = model.iteminfo,
                             oprninfo = model.oprninfo,
                             icuinfo = model.icuinfo
                         };

            // Code 4101 is sent without a section wrapper, and the msgid is discarded.
            if (Run("4101",
                    in4101,
                    out string outjson, out _))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
