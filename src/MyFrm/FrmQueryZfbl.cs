/*
 * Asks InterfacClass.get_zfbl once, on construction, for the trimmed code, and shows the returned
 * records read-only with the ratio text it hands back in a label.
 */
using System.Drawing;
using System.Windows.Forms;
using AldaZo.MyClass;

namespace AldaZo.MyFrm
{
    /// <summary>
    /// 查询自付比例: shows the ratios the insurance centre gives for one item code.
    /// </summary>
    public class FrmQueryZfbl : Form
    {
        public FrmQueryZfbl(string title, string ypbm)
        {
            Text = "自付比例：" + title;
            Size = new Size(420, 300);
            StartPosition = FormStartPosition.CenterParent;
            var models = InterfacClass.get_zfbl(ypbm.Trim(), out string zfbl);
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, DataSource = models };
            // Added before the label so the label docks first and the grid fills what remains.
            Controls.Add(grid);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 24, Text = $"医保编码：{ypbm}　自付比例：{zfbl}" });
        }
    }
}
