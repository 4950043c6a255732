/*
 * Wraps one shared static component instance through which every medical-insurance service call is
 * made. Four settings (institution code, hospital code, operator code and password) are read
 * lazily from an ini file and cached in static fields. Every public method builds a list of typed
 * inputs and, where it wants results, a dictionary whose keys name the outputs and whose values
 * name each output's type. It then hands both to Run. Run logs in through init when needed, writes
 * the inputs, requests the service, replaces each dictionary value with the returned text and logs
 * the call. Because the component, the cached settings and _isInit are all static, every call
 * shares one login state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using ZnCommon.ZnClass;
using ZnCommon.MyDataConnection;
using ZnDatabaseConnection.ZnPub;
using Ipublic.Iclass;
using AldaZo.Model;

namespace AldaZo.MyClass
{
    /// <summary>
    /// 接口类
    /// </summary>
    public class InterfacClass
    {
       /// <summary>
       /// Single instance shared by every call in the class; Run resets it before putting each new
       /// set of inputs, so calls are not meant to overlap.
       /// </summary>
       static readonly sei3.CoClass_sei4hisClass _sei = new sei3.CoClass_sei4hisClass();
       /// <summary>
       /// Backing fields for the lazily loaded settings; an empty value means "not loaded yet", so
       /// a setting that is empty in the ini file is read again on every get.
       /// </summary>
       static string jgBm;
       static string yybm;
       static string jbrBm;
       static string jbrPass;
        /// <summary>
        /// 机构编码
        /// </summary>
        public static string _jgBm
        {
            get
            {
                // Loads from the ini file only while the cached value is null or empty; a value
                // assigned through the setter is kept and the file is not read.
                if (string.IsNullOrEmpty(jgBm))
                {
                    jgBm = DataPublic._znrw.IniReadN("ZnIgdjm.ini", "jgBm", "");
                }

                return jgBm;
            }
            set { jgBm = value; }
        }
        /// <summary>
        /// 医院编码
        /// </summary>
        public static string _yybm
        {
            get
            {
                // Same lazy pattern as _jgBm, but reads the yyBm key; this code is sent as yybm at
                // login and as jyyybm in init_mz.
                if (string.IsNullOrEmpty(yybm))
                {
                    yybm = DataPublic._znrw.IniReadN("ZnIgdjm.ini", "yyBm", "");
                }

                return yybm;
            }
            set { yybm = value; }
        }
        /// <summary>
        /// jbrBm
        /// </summary>
        public static string _jbrBm
        {
            get {
                // Loaded lazily like the other settings; init sends it as gzrybh when logging in.
                if (string.IsNullOrEmpty(jbrBm))
                {
                    jbrBm = DataPublic._znrw.IniReadN("ZnIgdjm.ini", "jbrBm", "");
                }
                return jbrBm; }
            set { jbrBm = value; }
        }
        /// <summary>
        /// jbrPass
        /// </summary>
        public static string _jbrPass
        {
            get
            {
                // Loaded lazily like the other settings; init sends it as pwd, and Run's log masks
                // any input named pwd so this value is not written to the log.
                if (string.IsNullOrEmpty(jbrPass))
                {
                    jbrPass = DataPublic._znrw.IniReadN("ZnIgdjm.ini", "jbrPass", "");
                }
                return jbrPass;
            }
            set { jbrPass = value; }
        }

        /// <summary>
        /// 是否初始化
        /// </summary>
        public static bool _isInit { get; set; }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="serviceName">服务名</param>
        /// <param name="inParas"></param>
        /// <param name="outtParas"></param>
        /// <returns></returns>
         static int Run(string serviceName, List<SeiInParaModel> inParas, ref Dictionary<string, string> outtParas)
        {
            // Stays empty when an exception is thrown before the service returns, so the finally
            // block then logs an empty status in front of the service name.
            string result = "";
            try
            {
                // init() runs first so the component is logged in before any service is called;
                // the init service itself does not log in again.
                if (serviceName != "init")
                {
                    init();
                }
                // Runs before any input is put, so each request starts from the component's reset
                // step rather than from values left by the previous call.
                _sei.resetvar();
                if (inParas != null)
                {
                    foreach (var item in inParas)
                    {
                        // Each input is written with the put method that matches its lb; an item
                        // with any other lb is silently not sent.
                        if (item.lb == ParaLb.pString)
                        {
                            // String inputs are converted with GetValueString and trimmed, so
                            // surrounding spaces never reach the service.
                            _sei.putvarstring(item.name, (ZnGeneral.GetValueString(item.value).Trim()));

                        }
                        else if (item.lb == ParaLb.pDecimal)
                        {
                            _sei.putvardec(item.name, ZnGeneral.GetValueDouble(item.value));
                        }
                        else if (item.lb == ParaLb.pDateTime)
                        {
                            _sei.putvardatetime(item.name, ZnGeneral.GetValueDateTime(item.value));
                        }
                    }
                }

                // A zero return is success; any other value is passed back to the caller
                // unchanged, apart from the -99 and exception codes set below.
                short ret = _sei.request_service(serviceName);
                if (ret != 0)
                {
                    result = "失败";
                    // Failure always nulls the caller's dictionary, which is why the public
                    // wrappers that return outtParas hand back null on failure.
                    outtParas = null;
                    ZnGeneral.JbMess(string.Format("【{0}】调用医保接口失败：\r\n{1}", ret, _sei.errtext));

                }
                else
                {
                    // On success, a dictionary passed in by the caller acts as a request list:
                    // each key is an output name and its value is the type to read it as.
                    result = "成功";
                    //如果是字典，那么结果返回value的数据类型
                    if (outtParas != null)
                    {
                        bool flg = true;//是否返回成功标致
                        // The keys are copied into an array first so the loop can assign new
                        // values to outtParas while it walks that copy instead of the dictionary
                        // itself.
                        string[] keys = new string[outtParas.Keys.Count];
                        outtParas.Keys.CopyTo(keys, 0);
                        foreach (string key in keys)
                        {
                            // Any type text other than the three names is skipped, and its value
                            // is left as it was.
                            if (string.IsNullOrEmpty(outtParas[key]) || outtParas[key] == ParaLb.pString.ToString())
                            {

                                try
                                {
                                    outtParas[key] = (ZnGeneral.GetValueString(_sei.getvarstring(key)).Trim());
                                }
                                catch (Exception)
                                {
                                    // The first output that cannot be read stops the loop; entries
                                    // already overwritten are discarded when the dictionary is
                                    // nulled below.
                                    flg = false;
                                    break;
                                }
                            }
                            else if (outtParas[key] == ParaLb.pDecimal.ToString())
                            {
                                try
                                {
                                    outtParas[key] = (ZnGeneral.GetValueString(_sei.getvardec(key))).Trim();
                                }
                                catch (Exception)
                                {
                                    flg = false;
                                    break;
                                }
                            }
                            else if (outtParas[key] == ParaLb.pDateTime.ToString())
                            {
                                try
                                {
                                    outtParas[key] = ZnGeneral.GetValueString(_sei.getvardatetime(key)).Trim();
                                }
                                catch (Exception)
                                {
                                    flg = false;
                                    break;
                                }
                            }

                        }

                        if (!flg)
                        {
                            // A successful service call whose outputs could not all be read is
                            // reported as -99 with a null dictionary, the same shape as a service
                            // failure.
                            ret = -99;
                            outtParas = null;
                        }

                    }
                }
                return ret;
            }
            catch (Exception)
            {

                // Any exception, including one from init or reading a value, returns this fixed
                // code with a null dictionary, as every other failure does.
                outtParas = null;
                return -82206289;
            }
            finally
            {
                // Runs on success, failure and exception alike, so every request writes one log
                // entry; a first call that triggers init writes a separate entry for the init
                // request before its own.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format("【服务{0}】：{1}", result, serviceName));

                string values = "";
                if (inParas != null)
                {
                    foreach (var item in inParas)
                    {
                        if (!string.IsNullOrEmpty(values))
                        {
                            values += ",";
                        }
                        // Only an input named exactly pwd is masked; every other input value is
                        // written to the log as given.
                        values += string.Format("{0}:'{1}'", item.name, item.name == "pwd" ? "******" : item.value);
                    }
                    sb.AppendLine(string.Format("【入参】：{{{0}}}", values));
                }

                // On success the log shows the returned values; after any failure outtParas is
                // null and the output section is left out.
                if (outtParas != null)
                {
                    values = "";
                    foreach (KeyValuePair<string, string> item in outtParas)
                    {
                        if (!string.IsNullOrEmpty(values))
                        {
                            values += ",";
                        }
                        values += string.Format("{0}:'{1}'", item.Key, item.Value);
                    }
                    sb.AppendLine(string.Format("【出参】：{{{0}}}", values));

                }

                MyPublic.LogWrite(sb.ToString());
            }
        }

        /// <summary>
        /// 校验接口是否初始化
        /// </summary>
        public static void init()
        {
            // Once a login has succeeded, later calls return here, so only the first successful
            // init actually calls the service.
            if (_isInit)
            {
                return;
            }
            List<SeiInParaModel> inParas = new List<SeiInParaModel>() 
            { 
                new SeiInParaModel("yybm", _yybm), 
                new SeiInParaModel("gzrybh", _jbrBm),
                 new SeiInParaModel("pwd", _jbrPass) 
            };

            // A null dictionary means Run reads no outputs from the init service and only its
            // return code matters.
            Dictionary<string, string> outtParas = null;
            // The service name is init, so Run does not call init again and there is no recursion.
            int ret = Run("init", inParas, ref outtParas);
            // -800 only adds an extra message; it still leaves _isInit false like any other
            // non-zero code.
            if (ret == -800)
            {
                //客户端升级了，服务端没有升级，需要提示客户需要重新登录，基础字典也需要更新
                ZnGeneral.JbMess("医保接口需要升级，请退出重新进入！");
            }
            // A failed login leaves _isInit false, so the next Run tries init again. Run still
            // goes on to request its own service after a failed init.
            _isInit = ret == 0;

        }

        /// <summary>
        /// 读卡接口
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> read_card()
        {
            // Both inputs are sent as fixed string values.
            List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
            new SeiInParaModel("yltclb", "0"), new SeiInParaModel("jymmbz", "0"),
            };
            // Every output except ye (read as a decimal) is read as a string; the return code is
            // ignored, so callers must treat a null result as a failed card read.
            Dictionary<string, string> outtParas = new Dictionary<string, string>(){ 
                {"sbjgbh",  ""},
            { "rqlb",  ""},
            { "kh",  ""},
            { "grbh",  ""},
            { "xm",  ""},
            { "xb",  ""},
            { "ye",  ParaLb.pDecimal.ToString()},
            {  "zfbz",  ""},
            {  "zfsm",  ""},
            { "dwmc",  ""},
            { "ylrylb",  ""},
            {  "ydbz",  ""},
            {  "mzdbjbs",  ""},
            {  "zhzybz",  ""},
            {  "zhzysm",  ""},
            { "zcyymc",  ""},
            {  "zccyrq",  ""},
            {  "sfzhm",  ""},
            { "csrq",  ""},
            {  "ptmztcbz",  ""},
            {  "sfxsptmztc",  ""},
            {  "mzdbbz",  ""},
            {  "Cbdsbh",  ""},
            {  "Cbjgmc",  ""},
            { "ffdbm",  ""},
            {  "yhkkh",  ""},
            {  "ffdmc",  ""},
            {  "kyhzh",  ""},
            { "pkrkbz",  ""},
            {  "jzrylb",  ""},
            {  "jzrylbmc",  ""},
            {  "ewm",  ""},
            {  "dzsbkpt",  ""},
            };

            // Keys are matched exactly as written, including the capitalised Cbdsbh and Cbjgmc.
            Run("read_card", inParas, ref outtParas);

            return outtParas;
        }

        /// <summary>
        /// 读卡接口
        /// </summary>
        /// <param name="xzqh"></param>
        /// <returns></returns>
        public static Dictionary<string, string> read_card_yd(string xzqh)
        {
            // Calls the same read_card service as read_card, adding xzqh to the inputs and asking
            // for a smaller set of outputs.
            List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
            new SeiInParaModel("yltclb", "0"), new SeiInParaModel("jymmbz", "0"),new SeiInParaModel("xzqh", xzqh),
            };
            Dictionary<string, string> outtParas = new Dictionary<string, string>(){ 
            {  "sptddh",  ""},
            {  "czlx",  ""},
            {  "ewm",  ""},
            {  "sfzhm",  ""},
            { "xm",  ""},
            {"ye", ParaLb.pDecimal.ToString()},
           
            };

            // As in read_card, a null result is the only sign of failure.
            Run("read_card", inParas, ref outtParas);

            return outtParas;
        }
        /// <summary>
        /// 查询人员信息
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> query_person_info()
        {
            // Takes no arguments, so every call sends these same input values.
            List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
                new SeiInParaModel("grbh", "370000199001010000"),
                new SeiInParaModel("xm", "张三"),
                new SeiInParaModel("sbjgbh", "370500"),
                new SeiInParaModel("xzbz",""),
                new SeiInParaModel("yltclb", "0")
            };
            Dictionary<string, string> outtParas = new Dictionary<string, string>() 
            {
                { "grbh",  ""},
                {  "sfzhm",  ""},
                {  "xm",  ""},
                {  "csrq",  ""},
                {  "xb",  ""},
                {  "zfbz",  ""},
                { "zfsm",  ""},
                { "dwmc",  ""},
                {  "ylrylb",  ""},
                {  "ydbz",  ""},
                {  "mzdbjbs",  ""},
                {  "zhzybz",  ""},
                {  "zhzysm",  ""},
                {  "zcyymc",  ""},
                {  "zccyrq",  ""},
                {  "yfdxbz",  ""},
                {  "yfdxlb",  ""},
                {  "rqlb",  ""},
                {  "mzdbbz",  ""},
                {  "cbdsbh",  ""},
                {  "cbjgmc",  ""},
                { "pkrkbz",  ""},
                { "jzrylb",  ""},
                {  "jzrylbmc",  ""},
                { "sbjgbh",  ""},
                {  "Sbjgmc",  ""}
            };

            // Returns the filled dictionary, or null when the request or any output read fails.
            Run("query_person_info", inParas, ref outtParas);

            return outtParas;
        }
        /// <summary>
        /// 下载目录
        /// </summary>
        /// <returns></returns>
        public static bool down_ml()
        {
            // filetype and has_head are sent through the decimal put method, while the two
            // relative file paths and the institution code are sent as strings.
            List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
              new SeiInParaModel("sbjgbh", _jgBm),
              new SeiInParaModel("filename", @"d\ybyyxm.txt"),
              new SeiInParaModel("filename2", @"d\ybzfbl.txt"),
               new SeiInParaModel(ParaLb.pDecimal,"filetype","1"),
                 new SeiInParaModel(ParaLb.pDecimal,"has_head","1"),
            };
            Dictionary<string, string> outtParas =null;
            // True only when Run returns 0; any failure, including -99 or the exception code,
            // gives false.
            return  Run("down_ml", inParas, ref outtParas)==0;
        }
        /// <summary>
        /// 下载医院项目
        /// </summary>
        /// <returns></returns>
        public static bool down_yyxm()
        {
            // Same shape as down_ml, but with one output file and the down_yyxm service.
            List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
              new SeiInParaModel("sbjgbh", _jgBm),
              new SeiInParaModel("filename", @"d\yyyyxm.txt"),
               new SeiInParaModel(ParaLb.pDecimal,"filetype","1"),
                 new SeiInParaModel(ParaLb.pDecimal,"has_head","1"),
            };
            Dictionary<string, string> outtParas = null;
            return Run("down_yyxm", inParas, ref outtParas) == 0;
        }


        /// <summary>
        /// 门诊初始化
        /// </summary>
        /// <param name="drCfMain">处方主表数据</param>
        /// <param name="grxx">个人信息</param>
        /// <param name="yltclb">医疗统筹</param>
        /// <param name="xzbz">险种标致</param>
        /// <param name="jbbm">疾病编码</param>
        /// <returns></returns>
        public static Dictionary<string, string> init_mz(DataRow drCfMain, Dictionary<string, string> grxx, string yltclb,string xzbz,string jbbm)
        {
            // Only the first element of the array returned by GetYsbm is used, as ysbm.
            string[] ys = MyPublic.GetYsbm(ZnGeneral.GetValueString( drCfMain["CF_KS"]), ZnGeneral.GetValueString(drCfMain["CF_YS"]));
            // grxx must contain sbjgbh, grbh, xm, xb, kh, ewm and dzsbkpt; a missing key throws
            // KeyNotFoundException here, before Run's exception handling applies.
            List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
            new SeiInParaModel("sbjgbh", grxx["sbjgbh"]),
            new SeiInParaModel("yltclb", yltclb.Split('.')[0]),
             new SeiInParaModel("xzbz", xzbz.Split('.')[0]),
            new SeiInParaModel("grbh", grxx["grbh"]),
            new SeiInParaModel("xm", grxx["xm"]),
            new SeiInParaModel("xb", grxx["xb"]),
            new SeiInParaModel("jbbm", jbbm),
             new SeiInParaModel(ParaLb.pDateTime, "fyrq", ZnGeneral.GetDateTimeToString(drCfMain["CF_CFRQ"], 10)),
            new SeiInParaModel("kh", grxx["kh"]),
            new SeiInParaModel("ysbm", ys[0]),
            new SeiInParaModel("mzlx", ""),
            new SeiInParaModel("jylb", "01"),
            new SeiInParaModel("jyyybm", _yybm),
             new SeiInParaModel("bxlb",""),
              new SeiInParaModel("mzghbh",""),
               new SeiInParaModel("ptmzskbz",""),
               
               
            new SeiInParaModel("bsh_his", ZnGeneral.GetValueString(drCfMain["CF_CFH"])),
            new SeiInParaModel("ewm", grxx["ewm"]),
            new SeiInParaModel("dzsbkpt", grxx["dzsbkpt"]),
            };
            Dictionary<string, string> outtParas = new Dictionary<string, string>(){ 
            {  "zylsh",  ""},
            {  "jshid",  ""},
            {  "fyid",  ""},
            {  "jbbm",  ""},
            
            };
            // The return code is ignored; a null result means the request failed, otherwise the
            // four outputs hold the returned strings.
            Run("init_mz", inParas, ref outtParas);
            return outtParas;
        }
        /// <summary>
        /// 获取自付比例
        /// </summary>
        /// <param name="yyxmbm">医院编码</param>
        /// <param name="zybl"></param>
        /// <returns></returns>
        public static List<ZfblModel> get_zfbl(string yyxmbm,out string zybl)
        {
            // Set before the try so the out parameter is always assigned, even on the early null
            // returns.
            zybl = "";
            try
            {
                List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
                 new SeiInParaModel("sbjgbh", _jgBm),
                  new SeiInParaModel("yyxmbm", yyxmbm),
                  new SeiInParaModel(ParaLb.pDateTime,"rq",ZnGeneral.GetDateTimeToString(DateTime.Now,19))
                };
                Dictionary<string, string> outtParas = new Dictionary<string, string>(){ 
                    {"zfbl",""}
                };
                // Failure is detected through the dictionary alone, since Run nulls it on every
                // non-zero outcome.
                Run("get_zfbl", inParas, ref outtParas);
                if (outtParas == null)
                {
                   
                    ZnGeneral.JbMess(string.Format("获取【医保编码：{0}】自付比例失败!", yyxmbm));
                    return null;
                }
              
                    zybl = outtParas["zfbl"].Trim();
                    // The returned text is a '/'-separated list. For "0.1#note/0.2", the parts are
                    // "0.1#note" and "0.2". These produce the entries ("0.1" ratio, sm "#note")
                    // and ("0.2" ratio, sm "").
                    string[] dts = zybl.Split(new char[] { '/' });
                    List<ZfblModel> retDt = new List<ZfblModel>();
                    foreach (string item in dts)
                    {
                        // p is the index of the first '#'; -1 means the part has no description.
                        int p = item.IndexOf("#", StringComparison.CurrentCultureIgnoreCase);
                        decimal zfbl = 0;
                        string sm = "";
                        if (p == -1)
                        {
                            // An empty zfbl result still yields one entry, because splitting an
                            // empty string gives one empty part.
                            zfbl = ZnGeneral.GetValueDecimal(item);
                        }
                        else
                        {
                            zfbl = ZnGeneral.GetValueDecimal(item.Substring(0, p));
                            // The description starts at the '#' itself, so the '#' stays in sm;
                            // only the ratio part before it goes through GetValueDecimal.
                            sm = item.Substring(p).Trim();
                        }
                        retDt.Add(new ZfblModel() { zfbl = zfbl, sm = sm });

                    }

                    return retDt;
                
            }
            catch (Exception bug)
            {
                // Any exception in building, calling or parsing is shown as a message and falls
                // through to the null return; zybl keeps whatever was assigned before the
                // exception.
                ZnGeneral.JbMess(bug.ToString());

            }

            return null;

        }

        /// <summary>
        /// 上传费用明细
        /// </summary>
        /// <param name="drCfMain">处方数据</param>
        /// <param name="dtCfq">处方明细数据</param>
        /// <returns></returns>
        public static bool put_fymx(DataRow drCfMain, DataTable dtCfq)
        {
            // Starts true and only ever turns false, so the result is true only if every row
            // uploaded with code 0.
            bool ret = true;
            foreach (DataRow item in dtCfq.Rows)
            {
                // The xmbm value has single quotes doubled before it is placed in the filter; the
                // lookup must return at least one row, otherwise Rows[0] throws and the exception
                // leaves this method.
                DataRow drYm = MySql.GetDataTable("yp_bxbl","yp_ypxxb", string.Format("yp_xmbm='{0}'", ZnGeneral.GetValueString(item["xmbm"]).Replace("'", "''"))).Rows[0];
               
                // Computed from the main record, so it is the same for every row and is sent as
                // both zxksbm and kdksbm.
                string ksbm = MyPublic.GetKsbm(ZnGeneral.GetValueString(drCfMain["CF_KS"]));

                List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
                      new SeiInParaModel("yyxmbm", ZnGeneral.GetValueString( item["YPMC"])),
                       new SeiInParaModel("yyxmmc",ZnGeneral.GetValueString( item["XY_YM"])),
                       new SeiInParaModel(ParaLb.pDecimal,"dj", ZnGeneral.GetValueString(item["XY_SJ"])),
                        new SeiInParaModel(ParaLb.pDecimal,"sl", ZnGeneral.GetValueString(item["XY_ZJL"])),
                        new SeiInParaModel(ParaLb.pDecimal,"bzsl", "1"),
                       new SeiInParaModel(ParaLb.pDecimal, "zje", ZnGeneral.GetValueString(item["XY_SE"])),
                      new SeiInParaModel("gg", ZnGeneral.GetValueString(item["XY_GG"])),
                      new SeiInParaModel(ParaLb.pDecimal, "sxzfbl",ZnGeneral.GetValueString( drYm["yp_bxbl"])),
                      new SeiInParaModel(ParaLb.pDateTime,"fyfssj",ZnGeneral.GetDateTimeToString(DateTime.Now,19)),
                      new SeiInParaModel("zxksbm", ksbm),
                       new SeiInParaModel("kdksbm", ksbm),
                     new SeiInParaModel("sm", ""),
                      new SeiInParaModel("yzlsh",ZnGeneral.GetValueString( drCfMain["CF_CFH"])),
                       new SeiInParaModel("sfryxm",ZnGeneral.GetValueString( drCfMain["CF_SFY"])),
                   };
                Dictionary<string, string> outtParas = null;
                // A failed row does not stop the loop; later rows are still uploaded and only the
                // final result records the failure.
                if (Run("put_fymx", inParas, ref outtParas) != 0)
                {
                    ret = false;

                }

            }

            return ret;
        }
        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="drMain"></param>
        /// <returns></returns>
        public static Dictionary<string, string> settle_mz(DataRow drMain)
        {
            // Only jshid and the other entries with empty type text are read as strings; brjsrq is
            // read as a date-time and the rest as decimals, all returned as text.
            Dictionary<string, string> outtParas = new Dictionary<string, string>()
            { 
                { "jshid",  ""}, 
                {  "brfdje", ParaLb.pDecimal.ToString()},
                {  "yyfdje", ParaLb.pDecimal.ToString()},
                {  "ybfdje", ParaLb.pDecimal.ToString()},
                {  "grzhzf", ParaLb.pDecimal.ToString()},
                {  "ylbzje", ParaLb.pDecimal.ToString()},
                { "yltcdjh",  ""},
                {  "tjrylb",  ""},
                {  "fph",  ""},
                { "brjsrq", ParaLb.pDateTime.ToString()},
                {"zje", ParaLb.pDecimal.ToString()},
                {  "fprylb",  ""},
                {"tczf", ParaLb.pDecimal.ToString()},
                {"dezf", ParaLb.pDecimal.ToString()},
                {"desybx", ParaLb.pDecimal.ToString()},
                {"gwybz", ParaLb.pDecimal.ToString()},
                {"czlz", ParaLb.pDecimal.ToString()},
                {"zhzf", ParaLb.pDecimal.ToString()},
                {"yljmje", ParaLb.pDecimal.ToString()},
                {"ljtczf", ParaLb.pDecimal.ToString()},
                {"ljdezf", ParaLb.pDecimal.ToString()},
                {"ljmzed", ParaLb.pDecimal.ToString()},
                {"ljgrzf", ParaLb.pDecimal.ToString()},
                {"qttczf", ParaLb.pDecimal.ToString()},
                {"zhye", ParaLb.pDecimal.ToString()},
                {"qzjbzhzf", ParaLb.pDecimal.ToString()},
                {"dbbzje", ParaLb.pDecimal.ToString()},
                 {"pkrkbcbxje", ParaLb.pDecimal.ToString()},
                 {"fpryyljgjm", ParaLb.pDecimal.ToString()},
                 {"mzbzje", ParaLb.pDecimal.ToString()},
                 {"pkryzjzje", ParaLb.pDecimal.ToString()},
            };

            // No inputs are sent (null), so this request carries only what is already held by the
            // component after its reset.
            int ret = Run("settle_mz", null, ref outtParas);
            // An empty jshid is treated as failure even when the return code is 0, so a non-null
            // result always has a settlement id.
            if (ret != 0 || outtParas == null || string.IsNullOrEmpty(outtParas["jshid"]))
            {
                return null;
            }
            return outtParas;
        }

        /// <summary>
        /// 实时医疗，慢病
        /// </summary>
        /// <param name="xzqh"></param>
        /// <param name="zje"></param>
        /// <returns></returns>
        public static Dictionary<string, string> settle_snyd_zhsk(string xzqh,decimal zje)
        {
            // zje is turned into text with decimal.ToString() and converted back by Run through
            // GetValueDouble before it is put.
            List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
                 new SeiInParaModel("xzqh",xzqh),
                  new SeiInParaModel(ParaLb.pDecimal,"zje",zje.ToString()),
                
                
                };

            Dictionary<string, string> outtParas = new Dictionary<string, string>()
            { 
                { "jshid",  ""}, 
                { "sfzhm",  ""}, 
                { "xm",  ""},
             
            };

            int ret = Run("settle_snyd_zhsk", inParas, ref outtParas);
            // Same rule as settle_mz: a non-zero code, a null dictionary or an empty jshid all
            // give null.
            if (ret != 0 || outtParas == null || string.IsNullOrEmpty(outtParas["jshid"]))
            {
                return null;
            }
            return outtParas;
        }


        /// <summary>
        /// 打印单据
        /// </summary>
        /// <param name="jshid"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool print_dj(string jshid, string type)
        {
            // jshid and type are sent as string inputs; only the return code decides the result.
            List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
            new SeiInParaModel("jshid",jshid),
            new SeiInParaModel("djlx",type)
             };
            Dictionary<string, string> outtParas = null;
            return Run("print_dj", inParas, ref outtParas) == 0;

        }

        /// <summary>
        /// 撤销医保结算
        /// </summary>
        /// <param name="jshid"></param>
        /// <returns></returns>
        public static bool destroy_mz(string jshid)
        {
            List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
            new SeiInParaModel("jshid",jshid),
             };
            Dictionary<string, string> outtParas = null;
            // True only for return code 0; no outputs are read.
            return Run("destroy_mz", inParas, ref outtParas) == 0;


        }

        /// <summary>
        /// 社保门控撤销
        /// </summary>
        /// <param name="jshid"></param>
        /// <param name="xzqh"></param>
        /// <param name="zje"></param>
        /// <returns></returns>
        public static bool destroy_snyd_zhsk(string jshid,string xzqh,string zje)
        {
            List<SeiInParaModel> inParas = new List<SeiInParaModel>(){
            new SeiInParaModel("jshid",jshid),
            new SeiInParaModel("xzqh",xzqh),
            new SeiInParaModel(ParaLb.pDecimal,"zje",zje),
             };


             // jshid is read back as a string, but the dictionary is local and only the return
             // code reaches the caller.
             Dictionary<string, string> outtParas = new Dictionary<string, string>()
            { 
                { "jshid",  ""}, 
               
             
            };
            
            return Run("destroy_snyd_zhsk", inParas, ref outtParas) == 0;


        }
    }
}
