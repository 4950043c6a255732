// The host's part, as the clinic's main program does it: a main window with a ToolStrip holding
// one drop-down button and a DockPanel filling the rest, handed to the plug-in's MenuClass.Add.
using System;
using System.Windows.Forms;
using AldaZo.MyClass;
using WeifenLuo.WinFormsUI.Docking;

static class Program
{
    [STAThread]
    static void Main()
    {
        var main = new Form { Text = "诊所管理系统", Width = 1000, Height = 700, IsMdiContainer = true };
        var button = new ToolStripDropDownButton("医保接口");
        var toolStrip = new ToolStrip();
        toolStrip.Items.Add(button);
        var dockPanel = new DockPanel { Dock = DockStyle.Fill };
        main.Controls.Add(dockPanel);
        main.Controls.Add(toolStrip);
        MenuClass.Add(button, main.MdiChildren, dockPanel);
        Application.Run(main);
    }
}
