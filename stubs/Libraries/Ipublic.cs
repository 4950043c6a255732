// Stand-in for the maker's Ipublic library: the log, doctor and department codes from the
// clinic's database, this machine's address, HTTP POST and the JSON helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;
using Newtonsoft.Json;
using ZnDatabaseConnection;

namespace Ipublic.Iclass
{
    public static class MyPublic
    {
        static readonly RunSqlCommon _runSql = new RunSqlCommon();

        /// <summary>
        /// Appends the text to ZnLog.txt beside the program.
        /// </summary>
        public static void LogWrite(string text)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZnLog.txt"),
                $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {text}{Environment.NewLine}");
        }

        /// <summary>
        /// The doctor's record from ZD_YS: {insurance code, name, department, doctor code}.
        /// </summary>
        public static string[] GetYsbm(string department, string doctor)
        {
            var dt = _runSql.GetDataTableSql("select YS_YBBM, YS_XM, YS_KS, YS_BM from ZD_YS where YS_KS=@ks and YS_XM=@ys", "ZD_YS",
                new MySqlParameter("@ks", department), new MySqlParameter("@ys", doctor));
            return dt.Rows.Count == 0 ? new[] { "", doctor, department, "" } : dt.Rows[0].ItemArray.Select(v => v.ToString()).ToArray();
        }

        /// <summary>
        /// The department's insurance code from ZD_KS, "" when unknown.
        /// </summary>
        public static string GetKsbm(string department)
        {
            var dt = _runSql.GetDataTableSql("select KS_YBBM from ZD_KS where KS_MC=@ks", "ZD_KS", new MySqlParameter("@ks", department));
            return dt.Rows.Count == 0 ? "" : dt.Rows[0][0].ToString();
        }

        public static string GetMacByNetworkInterface()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString()).FirstOrDefault() ?? "";
        }

        public static string GetIp()
        {
            return Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "";
        }
    }

    public static class HttpPostGet
    {
        /// <summary>
        /// POSTs data as UTF-8 JSON. An empty outdata receives the reply body; a path in outdata
        /// receives the reply as that file.
        /// </summary>
        public static void HttpPost(string url, string data, Dictionary<string, string> headers, ref string outdata)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                if (headers != null)
                    foreach (var h in headers) client.Headers[h.Key] = h.Value;
                var reply = client.UploadData(url, Encoding.UTF8.GetBytes(data));
                if (string.IsNullOrEmpty(outdata))
                    outdata = Encoding.UTF8.GetString(reply);
                else
                    File.WriteAllBytes(outdata, reply);
            }
        }
    }

    public static class JsonExtensions
    {
        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T ToModel<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
