/*
 * Each test calls InterfacClass's public methods and checks the dictionaries they return, the
 * files they write and the balance on the card. Failed calls show modal message boxes, so
 * Helpers.Answer clicks through them and collects their text for the assertions. The tests share
 * InterfacClass's static fields and the database rows, and Helpers turns off parallel test runs.
 * The first test clears _isInit, so the next call must log in again. Most of the others read the
 * balance fresh because earlier tests change it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AldaZo.Model;
using AldaZo.MyClass;
using Xunit;

namespace AldaZo.Tests
{
    /// <summary>
    /// InterfacClass's public calls on the sei3 stand-in and the branches of its Run.
    /// </summary>
    public class ComponentTests
    {
        [Fact]
        public void The_first_call_logs_in_and_a_wrong_password_is_refused_then_tried_again()
        {
            // Clearing _isInit makes read_card log in first, and the bad password makes that login
            // fail. Answer checks that every answer it was given was used, so both message boxes
            // must open before read_card returns null.
            InterfacClass._isInit = false;
            InterfacClass._jbrPass = "wrong";
            Dictionary<string, string> card = null;
            var shown = Helpers.Answer(() => card = InterfacClass.read_card(), DialogResult.OK, DialogResult.OK);
            Assert.Null(card);
            Assert.False(InterfacClass._isInit);
            Assert.Contains("操作员编号或密码错误", shown[0]);

            // The log length is taken before the good login so that only text written afterwards
            // is searched, and Single requires exactly one init entry in it.
            var logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZnLog.txt");
            int logged = File.ReadAllText(logFile).Length;
            // With _jbrPass cleared the login succeeds, and _isInit stays true for the tests that
            // follow.
            InterfacClass._jbrPass = null;
            Assert.NotNull(InterfacClass.read_card());
            Assert.True(InterfacClass._isInit);
            var log = File.ReadAllText(logFile);
            Assert.Single(Regex.Matches(log.Substring(logged), "】：init"));
            // These checks search the whole log, not only the new part: the password must appear
            // masked, and neither plain string may occur anywhere.
            Assert.Contains("pwd:'******'", log);
            Assert.DoesNotContain("123456", log);
            Assert.DoesNotContain("wrong", log);
        }

        [Fact]
        public void Read_card_gives_the_card_in_the_reader()
        {
            var card = InterfacClass.read_card();
            Assert.Equal("K370502000022", card["kh"]);
            Assert.Equal("李四", card["xm"]);
            Assert.True(decimal.TryParse(card["ye"], out _));
            // read_card_yd must report the same balance as read_card, because both read the same
            // card.
            var yd = InterfacClass.read_card_yd("370502");
            Assert.Equal("0546", yd["sptddh"]);
            Assert.Equal(card["ye"], yd["ye"]);
        }

        [Fact]
        public void Query_person_info_gives_its_person()
        {
            var person = InterfacClass.query_person_info();
            Assert.Equal("张三", person["xm"]);
            Assert.Equal("东营市医保中心", person["Sbjgmc"]);
        }

        [Fact]
        public void Catalogue_downloads_write_their_files_with_a_header()
        {
            Assert.True(InterfacClass.down_ml());
            Assert.True(InterfacClass.down_yyxm());
            // The files are written under the folder "d", relative to the working directory, with
            // tab-separated columns.
            Assert.Equal("yyxmbm\tzfbl", File.ReadLines(Path.Combine("d", "ybzfbl.txt")).First());
            Assert.Contains("XB02BBB002\t布洛芬缓释胶囊\t0.05/0.2#特殊人群", File.ReadAllLines(Path.Combine("d", "yyyyxm.txt")));
            Assert.Equal(4, File.ReadAllLines(Path.Combine("d", "ybyyxm.txt")).Length);
        }

        [Fact]
        public void Outpatient_visit_settles_its_fee_lines_prints_and_is_cancelled()
        {
            // These updates set the ratios for the items on the two fee lines of prescription 1
            // before settling. The pooled amount is then 42 − 16.2 = 25.8, and the account balance
            // drops by the same 16.2.
            Helpers.Sql.RunMysql("update yp_ypxxb set yp_bxbl=0.5 where yp_xmbm='1001'; update yp_ypxxb set yp_bxbl=0.1 where yp_xmbm='1003'");
            var main = Helpers.Sql.GetDataTableSql("select * from MZ_CFZB where id=1", "MZ_CFZB").Rows[0];
            var lines = Helpers.Sql.GetDataTableSql("select * from MZ_CFMX where ZB_ID=1", "MZ_CFMX");
            var card = InterfacClass.read_card();
            decimal ye = decimal.Parse(card["ye"]);

            // With ?. a null return from init_mz fails NotNull instead of throwing.
            Assert.NotNull(InterfacClass.init_mz(main, card, "1.0", "1", "J00")?["zylsh"]);
            Assert.True(InterfacClass.put_fymx(main, lines));
            var settled = InterfacClass.settle_mz(main);
            Assert.Equal(42m, decimal.Parse(settled["zje"]));        // 30 + 12
            Assert.Equal(16.2m, decimal.Parse(settled["brfdje"]));   // 30 * 0.5 + 12 * 0.1
            Assert.Equal(25.8m, decimal.Parse(settled["tczf"]));
            Assert.Equal(ye - 16.2m, decimal.Parse(settled["zhye"]));
            Assert.True(DateTime.TryParse(settled["brjsrq"], out _));

            Assert.True(InterfacClass.print_dj(settled["jshid"], "1"));
            // Cancelling the settlement puts the whole 16.2 back on the card.
            Assert.True(InterfacClass.destroy_mz(settled["jshid"]));
            Assert.Equal(ye, decimal.Parse(InterfacClass.read_card()["ye"]));
            // Both flags start true, so a false can only come from the calls. Each failing call
            // shows one box, and the second box, from print_dj with an unknown id, names the
            // missing settlement.
            bool again = true, print = true;
            var shown = Helpers.Answer(() => { again = InterfacClass.destroy_mz(settled["jshid"]); print = InterfacClass.print_dj("JS0", "1"); },
                DialogResult.OK, DialogResult.OK);
            Assert.False(again);
            Assert.False(print);
            Assert.Contains("无此结算", shown[1]);
        }

        [Fact]
        public void Account_payment_takes_from_the_balance_refuses_more_and_is_refunded()
        {
            decimal ye = decimal.Parse(InterfacClass.read_card()["ye"]);
            var paid = InterfacClass.settle_snyd_zhsk("370502", 20m);
            Assert.Equal("李四", paid["xm"]);
            Assert.Equal(ye - 20m, decimal.Parse(InterfacClass.read_card()["ye"]));

            Dictionary<string, string> refused = null;
            // Asking for the full starting balance after 20 has already been taken is more than is
            // left, so the payment is refused with one box.
            var shown = Helpers.Answer(() => refused = InterfacClass.settle_snyd_zhsk("370502", ye), DialogResult.OK);
            Assert.Null(refused);
            Assert.Contains("余额不足", shown[0]);

            // The refund takes the settlement id, the same area argument and the amount as a
            // string, and must restore the starting balance.
            Assert.True(InterfacClass.destroy_snyd_zhsk(paid["jshid"], "370502", "20"));
            Assert.Equal(ye, decimal.Parse(InterfacClass.read_card()["ye"]));
        }

        [Fact]
        public void Get_zfbl_splits_the_ratios_and_gives_null_for_an_unknown_code()
        {
            // The text "0.05/0.2#特殊人群" is expected to split on "/" into two ratios. The note after
            // "#" stays with the second ratio, and the first ratio gets an empty note.
            var ratios = InterfacClass.get_zfbl("XB02BBB002", out string text);
            Assert.Equal("0.05/0.2#特殊人群", text);
            Assert.Equal(new[] { 0.05m, 0.2m }, ratios.Select(r => r.zfbl));
            Assert.Equal(new[] { "", "#特殊人群" }, ratios.Select(r => r.sm));

            // none starts non-null, so Null proves the call returned null. Of the two boxes, the
            // second must name the unknown code.
            List<ZfblModel> none = new List<ZfblModel>();
            var shown = Helpers.Answer(() => none = InterfacClass.get_zfbl("NOSUCH", out _), DialogResult.OK, DialogResult.OK);
            Assert.Null(none);
            Assert.Contains("NOSUCH", shown[1]);
        }

        [Fact]
        public void Run_gives_no_dictionary_when_an_output_cannot_be_read_or_the_component_throws()
        {
            // Run is private and static, so the test reaches it by reflection. Its third parameter
            // is passed by reference, which lets Invoke write the new value back into args[2].
            var run = typeof(InterfacClass).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);
            // The output "nosuch" cannot be read, and the test expects -99 with the dictionary set
            // to null.
            var outputs = new Dictionary<string, string> { { "zfbl", "" }, { "nosuch", "" } };
            var args = new object[] { "get_zfbl", new List<SeiInParaModel> { new SeiInParaModel("yyxmbm", "XA01AAA001") }, outputs };
            Assert.Equal(-99, run.Invoke(null, args));
            Assert.Null(args[2]);

            // The component throws on an input without a name.
            args = new object[] { "get_zfbl", new List<SeiInParaModel> { new SeiInParaModel(null, "XA01AAA001") }, new Dictionary<string, string> { { "zfbl", "" } } };
            // This is the return code the test expects when the component throws. Again the
            // dictionary comes back null.
            Assert.Equal(-82206289, run.Invoke(null, args));
            Assert.Null(args[2]);
        }
    }
}
