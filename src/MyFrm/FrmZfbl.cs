/*
 * A modal picker over the given ratios: only the two bound columns show, OK or a double-click
 * copies the current row's model into _model and closes with OK, and Cancel or Escape closes with
 * Cancel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AldaZo.Model;

namespace AldaZo.MyFrm
{
    /// <summary>
    /// 选择自付比例: the component gave several ratios for one item; OK leaves the chosen one in _model.
    /// </summary>
    public class FrmZfbl : Form
    {
        /// <summary>
        /// Null until an OK succeeds, so callers read it only after ShowDialog returns OK.
        /// </summary>
        public ZfblModel _model;

        public FrmZfbl(string title, List<ZfblModel> models)
        {
            Text = "选择自付比例：" + title;
            Size = new Size(420, 300);
            StartPosition = FormStartPosition.CenterParent;
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoGenerateColumns = false, DataSource = models
            };
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "自付比例", DataPropertyName = "zfbl" });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "说明", DataPropertyName = "sm", Width = 240 });
            var bOk = new Button { Text = "确定", Dock = DockStyle.Right };
            // Its DialogResult closes the modal form by itself; bOk has none, so it closes only
            // through its handler.
            var bCancel = new Button { Text = "取消", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            bOk.Click += (s, e) =>
            {
                // With no current row, as on an empty list, _model becomes null and the dialog
                // stays open.
                _model = grid.CurrentRow?.DataBoundItem as ZfblModel;
                if (_model != null) DialogResult = DialogResult.OK;
            };
            grid.CellDoubleClick += (s, e) => bOk.PerformClick();
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(bOk);
            buttons.Controls.Add(bCancel);
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = bOk;
            CancelButton = bCancel;
        }
    }
}
