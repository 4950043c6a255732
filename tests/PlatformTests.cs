/*
 * Calls InterfacClassNew against the PlatformServer that Helpers starts on a free loopback port.
 * InterfacClassNew._url and _sign_no are static and shared by all tests, so tests that sign out or
 * redirect the URL reset or restore them afterwards. Refusals show one message box, which
 * Helpers.Answer clicks. The last test swaps in a one-request HttpListener with a fixed reply body
 * to reach the failure paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using AldaZo.Model;
using AldaZo.MyClass;
using Iguojia.YlbzjjJsqd.model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AldaZo.Tests
{
    /// <summary>
    /// InterfacClassNew's public calls on the insurance platform stand-in and the
    /// error paths of its Run.
    /// </summary>
    public class PlatformTests
    {
        /// <summary>
        /// Reading Helpers.Platform makes sure Helpers' static fields are initialised, so the
        /// server is running and _url points at it before any call.
        /// </summary>
        readonly Platform.PlatformServer _platform = Helpers.Platform;

        [Fact]
        public void A_first_call_signs_in_by_itself_and_after_sign_out_the_number_is_refused()
        {
            // With no sign number, DownDict signs in by itself through 9001. PlatformServer issues
            // a Guid in "N" format, which is 32 characters.
            InterfacClassNew._sign_no = null;
            Assert.NotNull(InterfacClassNew.DownDict());
            string signNo = InterfacClassNew._sign_no;
            Assert.Equal(32, signNo.Length);

            // After Qt the platform has dropped the number (9002), so the next query fails its
            // sign-number check and returns null after one box.
            Assert.True(InterfacClassNew.Qt());
            DataQryxxOut refused = new DataQryxxOut();
            var shown = Helpers.Answer(() => refused = InterfacClassNew.QueryRyxx("02", "370502199001010011", "张三", "11", out _), DialogResult.OK);
            Assert.Null(refused);
            Assert.Contains("签到编号无效", shown[0]);

            // Qd only returns the new number, so the test stores it in _sign_no before the next
            // call.
            string fresh = InterfacClassNew.Qd();
            Assert.NotEqual(signNo, fresh);
            InterfacClassNew._sign_no = fresh;
            Assert.NotNull(InterfacClassNew.DownDict());
        }

        [Fact]
        public void QueryRyxx_gives_the_person_and_null_for_an_unknown_certificate()
        {
            // PlatformServer matches mdtrt_cert_no against the certno of the persons in
            // platform.json. The message id must begin with the hospital code _yyBm.
            var person = InterfacClassNew.QueryRyxx("02", "370502199001010011", "张三", "11", out string msgid);
            Assert.Equal("00037050200011", person.psn_no);
            Assert.Equal("200.00", person.balc);
            Assert.StartsWith(InterfacClassNew._yyBm, msgid);

            DataQryxxOut none = new DataQryxxOut();
            // No person has this certificate, so PlatformServer answers with Fail and the call
            // returns null after one box.
            var shown = Helpers.Answer(() => none = InterfacClassNew.QueryRyxx("02", "000000", "", "11", out _), DialogResult.OK);
            Assert.Null(none);
            Assert.Contains("未查询到参保人员信息", shown[0]);
        }

        [Fact]
        public void DownDict_returns_the_message_id()
        {
            var msgid = InterfacClassNew.DownDict();
            Assert.Equal(30, msgid.Length);
            Assert.StartsWith(InterfacClassNew._yyBm, msgid);
        }

        [Fact]
        public void UpYlbzjjjsqd_delivers_the_settlement_list()
        {
            var model = new JsqdModel
            {
                setlinfo = new Setlinfo { mdtrt_id = "MD001", psn_name = "张三", naty = "01" },
                payinfo = new List<object> { new { fund_pay_type = "310100", fund_payamt = 25.8 } },
                diseinfo = new List<object> { new { diag_code = "J00" } },
            };
            // PlatformServer adds each accepted upload to Received under a lock, and because tests
            // run one at a time, Last is this upload. The model's naty "01" is expected to go out
            // as "1", and connter_rlts as "01" although the model left it unset. icuinfo must be
            // sent as a JSON null.
            Assert.True(InterfacClassNew.UpYlbzjjjsqd(model, null));
            var input = _platform.Received.Last()["input"];
            Assert.Equal("4101", (string)_platform.Received.Last()["infno"]);
            Assert.Equal("1", (string)input["setlinfo"]["naty"]);
            Assert.Equal("01", (string)input["setlinfo"]["connter_rlts"]);
            Assert.Equal("310100", (string)input["payinfo"][0]["fund_pay_type"]);
            Assert.Equal(JTokenType.Null, input["icuinfo"].Type);
        }

        [Theory]
        [InlineData("{\"type\":\"error\",\"message\":\"服务不可用\",\"code\":\"503\"}", "服务不可用")]
        [InlineData("", "医保端无返回信息")]
        public void A_reply_that_is_not_a_success_is_shown_and_fails_the_call(string reply, string message)
        {
            // BeginGetContext serves exactly one request: the first request gets the fixed reply
            // and nothing else is answered. Qd gives "" in both cases, with an empty body shown as
            // a missing reply and an error object shown by its message.
            var listener = new HttpListener();
            string url = $"http://127.0.0.1:{Helpers.FreePort()}/";
            listener.Prefixes.Add(url);
            listener.Start();
            listener.BeginGetContext(r =>
            {
                var response = listener.EndGetContext(r).Response;
                var bytes = Encoding.UTF8.GetBytes(reply);
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }, null);
            // The finally block restores _url, so later tests reach PlatformServer again even when
            // an assertion fails.
            string old = InterfacClassNew._url;
            InterfacClassNew._url = url;
            try
            {
                string sign = "";
                var shown = Helpers.Answer(() => sign = InterfacClassNew.Qd(), DialogResult.OK);
                Assert.Equal("", sign);
                Assert.Contains(message, shown[0]);
            }
            finally
            {
                InterfacClassNew._url = old;
                listener.Close();
            }
        }
    }
}
