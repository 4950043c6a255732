// Stand-in for the insurance platform's HTTP JSON service: a small server on 127.0.0.1 (port from
// its command line) that takes the InData envelope and answers {infcode, err_msg, output}. 9001
// issues a sign number, 9002 ends it, and every other transaction needs a live one; 1160 and 1961
// answer from platform.json; the uploads are checked for their block, kept and printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Platform
{
    public class PlatformServer
    {
        static readonly Dictionary<string, string> Blocks = new Dictionary<string, string>
        {
            { "3501", "invinfo" }, { "3568", "invinfo" }, { "3503", "purcinfo" }, { "3504", "purcinfo" },
            { "3569", "mnftinfo" }, { "3570", "useinfo" }, { "3505", "selinfo" }, { "4101", "setlinfo" },
        };

        readonly JObject _data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "platform.json")));
        readonly HashSet<string> _signNos = new HashSet<string>();
        readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// The envelopes of the uploads that were accepted, in the order they came.
        /// </summary>
        public readonly List<JObject> Received = new List<JObject>();

        public static void Main(string[] args)
        {
            new PlatformServer().Start(int.Parse(args[0]));
            Console.WriteLine($"insurance platform stand-in on http://127.0.0.1:{args[0]}/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port)
        {
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    var context = _listener.GetContext();
                    string reply;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        reply = Answer(JObject.Parse(reader.ReadToEnd())).ToString(Formatting.None);
                    var bytes = Encoding.UTF8.GetBytes(reply);
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        JObject Answer(JObject request)
        {
            var infno = (string)request["infno"];
            var data = request["input"]?["data"];
            if (!Blocks.ContainsKey(infno) && !new[] { "9001", "9002", "1160", "1961" }.Contains(infno))
                return new JObject { ["type"] = "error", ["message"] = $"不支持的交易：{infno}", ["code"] = "404" };
            if (infno != "9001" && !_signNos.Contains((string)request["sign_no"]))
                return Fail("签到编号无效，请重新签到");
            switch (infno)
            {
                case "9001":
                    var signNo = Guid.NewGuid().ToString("N");
                    _signNos.Add(signNo);
                    return Ok(new JObject { ["result"] = new JObject { ["sign_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["sign_no"] = signNo } });
                case "9002":
                    _signNos.Remove((string)request["sign_no"]);
                    return Ok(new JObject());
                case "1160":
                    var person = _data["persons"].FirstOrDefault(p => (string)p["certno"] == (string)data?["mdtrt_cert_no"]);
                    return person == null ? Fail("未查询到参保人员信息") : Ok(person);
                case "1961":
                    return Ok(new JObject { ["list"] = _data["dict"] });
            }
            var block = Blocks[infno];
            if (request["input"]?[block] == null)
                return Fail($"缺少{block}节点");
            lock (Received) Received.Add(request);
            Console.WriteLine($"{infno} {block}: {request["input"].ToString(Formatting.None)}");
            return Ok(new JObject());
        }

        static JObject Ok(JToken output) => new JObject { ["infcode"] = "0", ["err_msg"] = "", ["output"] = output };

        static JObject Fail(string message) => new JObject { ["infcode"] = "-1", ["err_msg"] = message };
    }
}
