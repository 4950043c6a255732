/*
 * Fills a drop-down button with inventory items and a 医保收费项目对码 item, each wired to a static
 * handler that builds a form and passes it to LoadMenu.LoadDockForm. The mapping handler also
 * shows the form's Bby button and hooks Bby_Click. Bby_Click either opens a lookup dialog for the
 * current row or fetches zfbl values through InterfacClass.get_zfbl and writes changed ones into
 * yp_ypxxb.yp_bxbl.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using ZnCommon.ZnClass;
using ZnCommon.MyDataConnection;
using ZnDatabaseConnection;
using Iguojia.Jxc;
using ZnybInterface.MainClass;
using ZnybInterface;

namespace AldaZo.MyClass
{
    public class MenuClass
    {
        /// <summary>
        /// Shared by Bby_Click for both the batch select and each per-row update.
        /// </summary>
        static readonly RunSqlCommon _runsql = new RunSqlCommon();

        public static void InZy()
        {
        }

        /// <summary>
        /// Items appear in call order, so the seven inventory entries come first and a separator
        /// sets the mapping entry apart.
        /// </summary>
        public static void Add(ToolStripDropDownButton tsddb, Form[] mdiChildren, DockPanel dockPanel)
        {
            LoadTools.AddMainTool(tsddb, "商品盘存", B商品盘存_Click);
            LoadTools.AddMainTool(tsddb, "商品库存", B商品库存_Click);
            LoadTools.AddMainTool(tsddb, "商品采购", B商品采购_Click);
            LoadTools.AddMainTool(tsddb, "商品采购退货", B商品采购退货_Click);
            LoadTools.AddMainTool(tsddb, "商品企业信息 ", B商品企业信息_Click);
            LoadTools.AddMainTool(tsddb, "商品领用信息", B商品领用信息_Click);
            LoadTools.AddMainTool(tsddb, "商品销售", B商品销售_Click);
            tsddb.DropDownItems.Add(new ToolStripSeparator());
            LoadTools.AddMainTool(tsddb, "医保收费项目对码", B医保收费项目对码_Click);
        }

        public static void AddMainTools(ToolStrip toolStrip, Form[] mdiChildren, DockPanel dockPanel)
        {
        }

        /// <summary>
        /// Every inventory handler builds a fresh form around its InterfacClassNew member and
        /// passes the form's class name as the second argument.
        /// </summary>
        static void B商品盘存_Click(object sender, EventArgs e)
        {
            LoadMenu.LoadDockForm(
                new FrmJxc商品盘存(InterfacClassNew.JxcSppc),
                "FrmJxc商品盘存");
        }

        static void B商品库存_Click(object sender, EventArgs e)
        {
            LoadMenu.LoadDockForm(
                new FrmJxc商品库存信息(InterfacClassNew.JxcSpkc),
                "FrmJxc商品库存信息");
        }

        static void B商品采购_Click(object sender, EventArgs e)
        {
            LoadMenu.LoadDockForm(
                new FrmJxc商品采购(InterfacClassNew.JxcSpcg),
                "FrmJxc商品采购");
        }

        static void B商品采购退货_Click(object sender, EventArgs e)
        {
            LoadMenu.LoadDockForm(
                new FrmJxc商品采购退货(InterfacClassNew.JxcSpcgth),
                "FrmJxc商品采购退货");
        }

        static void B商品企业信息_Click(object sender, EventArgs e)
        {
            LoadMenu.LoadDockForm(
                new FrmJxc商品企业信息(InterfacClassNew.JxcSpqyxx),
                "FrmJxc商品企业信息");
        }

        static void B商品领用信息_Click(object sender, EventArgs e)
        {
            LoadMenu.LoadDockForm(
                new FrmJxc商品领用信息(InterfacClassNew.JxcSply),
                "FrmJxc商品领用信息");
        }

        static void B商品销售_Click(object sender, EventArgs e)
        {
            LoadMenu.LoadDockForm(
                new FrmJxc商品销售(InterfacClassNew.JxcSpXS),
                "FrmJxc商品销售");
        }

        /// <summary>
        /// Holds the most recently opened mapping form while its button is set up; the Bby handler
        /// reads the current row of the form whose button was pressed.
        /// </summary>
        private static ZnybInterface.MainFrm.FrmYbsfxmdm _frmYbsfxmdm;
        private static void B医保收费项目对码_Click(object sender, EventArgs e)
        {
            _frmYbsfxmdm = LoadFrmYbsfxmdm.NewForm();
            // NewForm may yield null; returning here leaves no handler attached and docks nothing.
            if (_frmYbsfxmdm == null) return;

            _frmYbsfxmdm.Bby.Visible = true;
            _frmYbsfxmdm.Bby.Text = "获取或更新自付比例";
            _frmYbsfxmdm.Bby.Click += Bby_Click;

            LoadMenu.LoadDockForm(_frmYbsfxmdm, "医保收费项目对码");
        }

        private static void Bby_Click(object sender, EventArgs e)
        {
            // Declining the update-all prompt takes the single-row path below instead of
            // cancelling outright.
            if (!ZnGeneral.JbMess("更新所有行的自付比例吗？\r\n\r\n注：“确定”：更新　“取消”：查询当前行自付比例", "yesno"))
            {
                var rowView = ((ZnybInterface.MainFrm.FrmYbsfxmdm)((Control)sender).FindForm())._drvYpxxb;
                // The title joins yp_mc, yp_gg and yp_dwx with full-width colons, and yp_ypbm goes
                // in as the second argument.
                MyFrm.FrmQueryZfbl frm = new MyFrm.FrmQueryZfbl($"{rowView["yp_mc"]}：{rowView["yp_gg"]}：{rowView["yp_dwx"]}", rowView["yp_ypbm"].ToString());
                frm.ShowDialog();
                // Dispose after the modal closes, then return so no batch work runs.
                frm.Dispose();
                return;
            }

            // Picks only rows with a non-empty yp_ypbm, a yp_bxbl outside (0, 1] and yp_sy set; a
            // value of 0.5 is skipped while 0 or 1.2 is selected.
            var dt = _runsql.GetDataTableSql($"select id, yp_ypbm,yp_bxbl,yp_mc,yp_gg,yp_dwx from yp_ypxxb where yp_ypbm is not null and yp_ypbm<>'' and (yp_bxbl<=0 or yp_bxbl>1) and yp_sy={MySql.SqlBit(true)}", "yp_ypxxb");
            // The count shown is the selected row total; declining here stops before any remote
            // lookup.
            if (!ZnGeneral.JbMess($"当前共有【{dt.Rows.Count}】条记录需要设置自付比例，继续吗？", "yesno"))
                return;

            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // The code is trimmed before the lookup, and a null result leaves the row
                // untouched.
                var models = InterfacClass.get_zfbl(ZnGeneral.GetValueString(dr["yp_ypbm"]).Trim(), out string msg);
                if (models != null)
                {
                    // zfbl stays 0 when the list is empty or the chooser is closed without OK.
                    decimal zfbl = 0;
                    if (models.Count == 1)
                        zfbl = models[0].zfbl;
                    else if (models.Count > 1)
                    {
                        MyFrm.FrmZfbl frmZfbl = new MyFrm.FrmZfbl($"{dr["yp_mc"]}：{dr["yp_gg"]}：{dr["yp_dwx"]}", models);
                        if (frmZfbl.ShowDialog() == DialogResult.OK)
                        {
                            zfbl = frmZfbl._model.zfbl;
                        }
                        frmZfbl.Dispose();
                    }

                    // Writes only on change: a stored 1.2 with one returned 0.2 becomes 0.2, while
                    // a stored 0 with an empty list stays as is.
                    if (ZnGeneral.GetValueDecimal(dr["yp_bxbl"]) != zfbl)
                    {
                        _runsql.RunMysql($"update yp_ypxxb set  yp_bxbl={zfbl} where id={dr["id"]}");
                    }
                }
            }
        }
    }
}
