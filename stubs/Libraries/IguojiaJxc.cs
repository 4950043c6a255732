// Stand-in for the maker's Iguojia stock windows (进销存): each lists the records of its kind from
// the clinic's database, hands every selected record to the upload function it was built with on
// 上传, and shows how many succeeded and failed.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZnDatabaseConnection;

namespace Iguojia.Jxc
{
    /// <summary>
    /// The main records on top, the lines of the current one below (detail rows carry ZB_ID, the
    /// main record's ID). 上传 uploads every line of each selected main record; a window with no
    /// detail table uploads each selected row itself.
    /// </summary>
    public class FrmJxc : Form
    {
        readonly DataGridView _main = Grid(), _detail = Grid();
        readonly Label _result = new Label { Dock = DockStyle.Bottom, Height = 24 };
        readonly DataTable _details;
        readonly Func<DataRow, DataRow, bool> _upload;

        protected FrmJxc(string title, string mainSql, string detailSql, Func<DataRow, DataRow, bool> upload)
        {
            Text = title;
            Size = new Size(900, 560);
            _upload = upload;
            var runSql = new RunSqlCommon();
            _main.DataSource = runSql.GetDataTableSql(mainSql, "main");
            var button = new Button { Text = "上传", Dock = DockStyle.Top, Height = 30 };
            button.Click += (s, e) => Upload();
            Controls.Add(_main);
            if (detailSql != null)
            {
                _details = runSql.GetDataTableSql(detailSql, "detail");
                _detail.Dock = DockStyle.Bottom;
                _detail.Height = 200;
                _main.CurrentCellChanged += (s, e) =>
                    _detail.DataSource = _main.CurrentRow?.DataBoundItem is DataRowView v ? new DataView(_details, $"ZB_ID={v["ID"]}", "", DataViewRowState.CurrentRows) : null;
                Controls.Add(_detail);
            }
            Controls.Add(button);
            Controls.Add(_result);
        }

        protected FrmJxc(string title, string sql, Func<DataRow, bool> upload) : this(title, sql, null, (row, same) => upload(row))
        {
        }

        static DataGridView Grid()
        {
            return new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        }

        void Upload()
        {
            int ok = 0, fail = 0;
            foreach (DataGridViewRow selected in _main.SelectedRows)
            {
                var main = ((DataRowView)selected.DataBoundItem).Row;
                foreach (var line in _details == null ? new[] { main } : _details.Select($"ZB_ID={main["ID"]}"))
                {
                    if (_upload(main, line)) ok++;
                    else fail++;
                }
            }
            _result.Text = $"上传成功 {ok} 条，失败 {fail} 条";
        }
    }

    public class FrmJxc商品盘存 : FrmJxc
    {
        public FrmJxc商品盘存(Func<DataRow, DataRow, bool> upload) : base("商品盘存", "select * from YP_PDZB", "select * from YP_PDMX", upload) { }
    }

    public class FrmJxc商品库存信息 : FrmJxc
    {
        public FrmJxc商品库存信息(Func<DataRow, bool> upload) : base("商品库存信息", "select * from YP_KCXX", upload) { }
    }

    public class FrmJxc商品采购 : FrmJxc
    {
        public FrmJxc商品采购(Func<DataRow, DataRow, bool> upload) : base("商品采购", "select * from YP_RKZB", "select * from YP_RKMX", upload) { }
    }

    public class FrmJxc商品采购退货 : FrmJxc
    {
        public FrmJxc商品采购退货(Func<DataRow, DataRow, bool> upload) : base("商品采购退货", "select * from YP_CKZB where CZ_LX='退货'", "select * from YP_CKMX", upload) { }
    }

    public class FrmJxc商品企业信息 : FrmJxc
    {
        public FrmJxc商品企业信息(Func<DataRow, bool> upload) : base("商品企业信息", "select * from YP_CS", upload) { }
    }

    public class FrmJxc商品领用信息 : FrmJxc
    {
        public FrmJxc商品领用信息(Func<DataRow, DataRow, bool> upload) : base("商品领用信息", "select * from YP_CKZB where CZ_LX='领用'", "select * from YP_CKMX", upload) { }
    }

    public class FrmJxc商品销售 : FrmJxc
    {
        public FrmJxc商品销售(Func<DataRow, DataRow, bool> upload) : base("商品销售", "select * from MZ_CFZB", "select *, XMBM yp_xmbm from MZ_CFMX", upload) { }
    }
}
