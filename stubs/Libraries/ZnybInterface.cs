// Stand-in for the maker's ZnybInterface library: the host menu helper and the insurance
// item-mapping window (医保收费项目对码) that lists yp_ypxxb.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZnDatabaseConnection;

namespace ZnybInterface
{
    public static class LoadTools
    {
        public static void AddMainTool(ToolStripDropDownButton tsddb, string text, EventHandler click)
        {
            tsddb.DropDownItems.Add(text, null, click);
        }
    }
}

namespace ZnybInterface.MainClass
{
    public static class LoadFrmYbsfxmdm
    {
        public static MainFrm.FrmYbsfxmdm NewForm()
        {
            return new MainFrm.FrmYbsfxmdm();
        }
    }
}

namespace ZnybInterface.MainFrm
{
    public class FrmYbsfxmdm : Form
    {
        readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };

        /// <summary>
        /// Hidden until the plug-in shows it.
        /// </summary>
        public Button Bby = new Button { Dock = DockStyle.Top, Height = 30, Visible = false };

        /// <summary>
        /// The grid's current row.
        /// </summary>
        public DataRowView _drvYpxxb => _grid.CurrentRow?.DataBoundItem as DataRowView;

        public FrmYbsfxmdm()
        {
            Text = "医保收费项目对码";
            Size = new Size(900, 500);
            _grid.DataSource = new RunSqlCommon().GetDataTableSql("select * from yp_ypxxb", "yp_ypxxb");
            Controls.Add(_grid);
            Controls.Add(Bby);
        }
    }
}
