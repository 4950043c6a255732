// Stand-in for the insurance centre's client component sei3 (COM class CoClass_sei4hisClass): a
// variable store and the services this plug-in requests, worked on the small data file sei3.json
// (the card in the reader, operators, insured persons and item ratios). Balances change in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace sei3
{
    public class CoClass_sei4hisClass
    {
        readonly JObject _data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sei3.json")));
        readonly Dictionary<string, object> _in = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, object> _out = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        // jshid → the person and what was taken from the balance.
        readonly Dictionary<string, Tuple<JObject, double>> _settled = new Dictionary<string, Tuple<JObject, double>>();
        bool _login;
        JObject _visitPerson;
        List<Tuple<double, double>> _visitLines;
        int _seq;

        public string errtext { get; private set; } = "";

        public void resetvar()
        {
            _in.Clear();
            _out.Clear();
        }

        public void putvarstring(string name, string value) => _in[name] = value;
        public void putvardec(string name, double value) => _in[name] = value;
        public void putvardatetime(string name, DateTime value) => _in[name] = value;
        public string getvarstring(string name) => Convert.ToString(Out(name), CultureInfo.InvariantCulture);
        public double getvardec(string name) => Convert.ToDouble(Out(name), CultureInfo.InvariantCulture);
        public DateTime getvardatetime(string name) => Convert.ToDateTime(Out(name), CultureInfo.InvariantCulture);

        object Out(string name) => _out.TryGetValue(name, out var v) ? v : throw new ArgumentException("本次服务无输出参数：" + name);
        string In(string name) => _in.TryGetValue(name, out var v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : throw new ArgumentException("缺少输入参数：" + name);
        double InDec(string name) => Convert.ToDouble(In(name), CultureInfo.InvariantCulture);

        /// <summary>
        /// 0 on success; otherwise -1 with the reason in errtext.
        /// </summary>
        public short request_service(string service)
        {
            _out.Clear();
            errtext = "";
            try
            {
                if (service != "init" && !_login) throw new InvalidOperationException("未登录医保系统");
                Service(service);
                return 0;
            }
            catch (Exception e)
            {
                _out.Clear();
                errtext = e.Message;
                return -1;
            }
        }

        void Service(string service)
        {
            switch (service)
            {
                case "init":
                    var op = _data["operators"].FirstOrDefault(o => (string)o["yybm"] == In("yybm") && (string)o["gzrybh"] == In("gzrybh"));
                    _login = op != null && (string)op["pwd"] == In("pwd");
                    if (!_login) throw new InvalidOperationException("操作员编号或密码错误");
                    break;
                case "read_card":
                    GiveAll(Person("kh", (string)_data["card"]));
                    break;
                case "query_person_info":
                    GiveAll(Person("grbh", In("grbh")));
                    break;
                case "down_ml":
                    WriteFile(In("filename"), "yyxmbm\tyyxmmc", i => $"{i["yyxmbm"]}\t{i["yyxmmc"]}");
                    WriteFile(In("filename2"), "yyxmbm\tzfbl", i => $"{i["yyxmbm"]}\t{i["zfbl"]}");
                    break;
                case "down_yyxm":
                    WriteFile(In("filename"), "yyxmbm\tyyxmmc\tzfbl", i => $"{i["yyxmbm"]}\t{i["yyxmmc"]}\t{i["zfbl"]}");
                    break;
                case "init_mz":
                    _visitPerson = Person("grbh", In("grbh"));
                    _visitLines = new List<Tuple<double, double>>();
                    _out["zylsh"] = "MZ" + NextId();
                    _out["jshid"] = "";
                    _out["fyid"] = "";
                    _out["jbbm"] = In("jbbm");
                    break;
                case "put_fymx":
                    if (_visitLines == null) throw new InvalidOperationException("未进行门诊初始化");
                    _visitLines.Add(Tuple.Create(InDec("zje"), InDec("sxzfbl")));
                    break;
                case "settle_mz":
                    if (_visitLines == null || _visitLines.Count == 0) throw new InvalidOperationException("无待结算的费用明细");
                    foreach (var name in "yyfdje ylbzje dezf desybx gwybz czlz yljmje ljtczf ljdezf ljmzed ljgrzf qttczf qzjbzhzf dbbzje pkrkbcbxje fpryyljgjm mzbzje pkryzjzje".Split(' '))
                        _out[name] = 0d;
                    foreach (var name in "yltcdjh tjrylb fph fprylb".Split(' '))
                        _out[name] = "";
                    double zje = Math.Round(_visitLines.Sum(l => l.Item1), 2);
                    double zf = Math.Round(_visitLines.Sum(l => l.Item1 * l.Item2), 2);
                    double zh = Math.Min(zf, (double)_visitPerson["ye"]);
                    _out["jshid"] = Settle(_visitPerson, zh);
                    _out["zje"] = zje;
                    _out["brfdje"] = zf;
                    _out["ybfdje"] = _out["tczf"] = Math.Round(zje - zf, 2);
                    _out["grzhzf"] = _out["zhzf"] = zh;
                    _out["zhye"] = (double)_visitPerson["ye"];
                    _out["brjsrq"] = DateTime.Now;
                    _visitLines = null;
                    break;
                case "print_dj":
                    Settlement(In("jshid"));
                    break;
                case "destroy_mz":
                case "destroy_snyd_zhsk":
                    var s = Settlement(In("jshid"));
                    s.Item1["ye"] = Math.Round((double)s.Item1["ye"] + s.Item2, 2);
                    _settled.Remove(In("jshid"));
                    _out["jshid"] = In("jshid");
                    break;
                case "settle_snyd_zhsk":
                    var card = Person("kh", (string)_data["card"]);
                    if (InDec("zje") > (double)card["ye"]) throw new InvalidOperationException("个人账户余额不足");
                    _out["jshid"] = Settle(card, InDec("zje"));
                    _out["sfzhm"] = (string)card["sfzhm"];
                    _out["xm"] = (string)card["xm"];
                    break;
                case "get_zfbl":
                    var item = _data["items"].FirstOrDefault(i => (string)i["yyxmbm"] == In("yyxmbm")) ?? throw new InvalidOperationException("无此医院项目编码：" + In("yyxmbm"));
                    _out["zfbl"] = (string)item["zfbl"];
                    break;
                default:
                    throw new InvalidOperationException("未知服务：" + service);
            }
        }

        string NextId() => DateTime.Now.ToString("yyyyMMddHHmmss") + (++_seq).ToString("D4");

        JObject Person(string key, string value)
        {
            return (JObject)_data["persons"].FirstOrDefault(p => (string)p[key] == value) ?? throw new InvalidOperationException("无此参保人员：" + value);
        }

        void GiveAll(JObject person)
        {
            foreach (var p in person.Properties()) _out[p.Name] = ((JValue)p.Value).Value;
        }

        /// <summary>
        /// Takes paid from the person's balance and keeps the settlement under a new jshid.
        /// </summary>
        string Settle(JObject person, double paid)
        {
            person["ye"] = Math.Round((double)person["ye"] - paid, 2);
            var jshid = "JS" + NextId();
            _settled[jshid] = Tuple.Create(person, paid);
            return jshid;
        }

        Tuple<JObject, double> Settlement(string jshid)
        {
            return _settled.TryGetValue(jshid, out var s) ? s : throw new InvalidOperationException("无此结算：" + jshid);
        }

        void WriteFile(string fileName, string head, Func<JToken, string> line)
        {
            var path = Path.GetFullPath(fileName.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var lines = _data["items"].Select(line);
            File.WriteAllLines(path, InDec("has_head") == 1 ? new[] { head }.Concat(lines) : lines);
        }
    }
}
