/*
 * Opens each window from the menu as Helpers.OpenFromMenu wires it, uploads every row, and
 * compares what PlatformServer received against the label's counts. Before each upload, the stock
 * tests clear _sign_no so the upload signs in afresh. They also note the length of Received first,
 * so only this upload's envelopes are checked. The ratio test writes yp_bxbl values into yp_ypxxb,
 * answers the confirmation and choice windows in order, and reads the stored ratios back.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AldaZo.MyClass;
using Iguojia.Jxc;
using MySqlConnector;
using Xunit;
using ZnybInterface.MainFrm;

namespace AldaZo.Tests
{
    /// <summary>
    /// The windows the menu opens: the seven stock uploads and 医保收费项目对码.
    /// </summary>
    public class WindowTests
    {
        readonly Platform.PlatformServer _platform = Helpers.Platform;

        /// <summary>
        /// Selects every row of the fill-docked grid and clicks the single 上传 button. It then
        /// returns the one label's text, which holds the success and failure counts.
        /// </summary>
        static string Upload(FrmJxc window)
        {
            window.Controls.OfType<DataGridView>().First(g => g.Dock == DockStyle.Fill).SelectAll();
            window.Controls.OfType<Button>().Single(b => b.Text == "上传").PerformClick();
            return window.Controls.OfType<Label>().Single().Text;
        }

        [Theory]
        [InlineData("商品盘存", "3501", 2, "invinfo", "mnft_entp_name", "济南医药有限公司")]
        [InlineData("商品库存", "3568", 2, "invinfo", "mnft_entp_codg", "1")]
        [InlineData("商品采购", "3503", 2, "purcinfo", "orig_entp_code", "1")]
        [InlineData("商品采购退货", "3504", 2, "purcinfo", "orig_entp_nm", "济南医药有限公司")]
        [InlineData("商品企业信息 ", "3569", 2, "mnftinfo", "mnft_entp_tel_no", "0531-88880001")]
        [InlineData("商品领用信息", "3570", 2, "useinfo", "use_dept_code", "A03")]
        [InlineData("商品销售", "3505", 3, "selinfo", "orig_prsc_doc_code", "YS01")]
        public void A_stock_window_uploads_the_lines_of_its_selected_records(string entry, string infno, int lines, string block, string field, string value)
        {
            InterfacClassNew._sign_no = null;
            int before = _platform.Received.Count;
            var window = Helpers.OpenFromMenu<FrmJxc>(entry);
            // lines is the number of records each window uploads, one envelope per record, and
            // sales has three.
            Assert.Equal($"上传成功 {lines} 条，失败 0 条", Upload(window));
            window.Close();

            var received = _platform.Received.Skip(before).ToList();
            Assert.Equal(lines, received.Count);
            Assert.All(received, r => Assert.Equal(infno, (string)r["infno"]));
            // Rows carry different values, so only one envelope has to hold the expected field
            // value.
            Assert.Contains(value, received.Select(r => (string)r["input"][block][field]));
        }

        [Fact]
        public void A_record_the_platform_refuses_counts_as_a_failure()
        {
            InterfacClassNew._sign_no = null;
            // Signing out makes the platform refuse both records of 商品库存, each with one box.
            // _sign_no is cleared again afterwards so that later tests sign in anew.
            Assert.True(InterfacClassNew.Qt());
            var window = Helpers.OpenFromMenu<FrmJxc>("商品库存");
            string result = "";
            var shown = Helpers.Answer(() => result = Upload(window), DialogResult.OK, DialogResult.OK);
            window.Close();
            InterfacClassNew._sign_no = null;
            Assert.Equal("上传成功 0 条，失败 2 条", result);
            Assert.Contains("签到编号无效", shown[0]);
        }

        static decimal Ratio(string item)
        {
            // The cast to decimal needs the item's row to exist with a non-null yp_bxbl.
            return (decimal)Helpers.Sql.GetDataTableSql("select yp_bxbl from yp_ypxxb where yp_xmbm=@item", "yp_ypxxb", new MySqlParameter("@item", item)).Rows[0][0];
        }

        [Fact]
        public void Bby_updates_the_ratios_out_of_range_and_No_shows_those_of_the_current_row()
        {
            // Items 1002 and 1003 get 1.5 and 0.1, and the rest get 0, which sets up the
            // out-of-range cases the button works on.
            Helpers.Sql.RunMysql("update yp_ypxxb set yp_bxbl=case yp_xmbm when '1002' then 1.5 when '1003' then 0.1 else 0 end");
            var window = Helpers.OpenFromMenu<FrmYbsfxmdm>("医保收费项目对码");
            Assert.True(window.Bby.Visible);
            Assert.Equal("获取或更新自付比例", window.Bby.Text);

            // 1001 gets its single ratio; Cancel in FrmZfbl leaves 0 for 1002, written as it differs.
            var shown = Helpers.Answer(() => window.Bby.PerformClick(), DialogResult.Yes, DialogResult.Yes,
                (Action<Form>)(f => ((Button)f.CancelButton).PerformClick()));
            Assert.Contains("【2】", shown[1]);
            // The third window lists the ratios of 1002, whose catalogue entry is 布洛芬缓释胶囊.
            Assert.Contains("布洛芬缓释胶囊", shown[2]);
            Assert.Equal(new[] { 0.1m, 0m, 0.1m, 0m, 0m }, new[] { "1001", "1002", "1003", "1004", "1005" }.Select(Ratio));

            // Now only 1002 is out of range; the second of its ratios is chosen.
            shown = Helpers.Answer(() => window.Bby.PerformClick(), DialogResult.Yes, DialogResult.Yes, (Action<Form>)(f =>
            {
                var grid = f.Controls.OfType<DataGridView>().Single();
                // Row 1 is the second ratio of "0.05/0.2", so 1002 is stored as 0.2.
                grid.CurrentCell = grid.Rows[1].Cells[0];
                ((Button)f.AcceptButton).PerformClick();
            }));
            Assert.Contains("【1】", shown[1]);
            Assert.Equal(0.2m, Ratio("1002"));

            // No: the ratios of the current row, the first item.
            shown = Helpers.Answer(() => window.Bby.PerformClick(), DialogResult.No, (Action<Form>)(f => f.Close()));
            // The first row is item 1001, which holds 0.1 since the first click.
            Assert.Contains("XA01AAA001", shown[1]);
            Assert.Contains("0.1", shown[1]);
            window.Close();
        }
    }
}
