using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using AldaZo.MyClass;
using Platform;
using Xunit;
using ZnDatabaseConnection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AldaZo.Tests
{
    static class Helpers
    {
        public static readonly RunSqlCommon Sql = new RunSqlCommon();

        /// <summary>
        /// The insurance platform stand-in on a free loopback port, with InterfacClassNew pointed at it.
        /// </summary>
        public static readonly PlatformServer Platform = StartPlatform();

        static PlatformServer StartPlatform()
        {
            var server = new PlatformServer();
            int port = FreePort();
            server.Start(port);
            InterfacClassNew._url = $"http://127.0.0.1:{port}/";
            return server;
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Runs action as a user at the screen would: each modal window it opens goes, in order,
        /// to the next answer (a DialogResult clicks that button of a message box; an Action&lt;Form&gt;
        /// works the window). Returns the text each window showed.
        /// </summary>
        public static List<string> Answer(Action action, params object[] answers)
        {
            var shown = new List<string>();
            var queue = new Queue<object>(answers);
            var seen = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !seen.Contains(f));
                    if (form == null) return;
                    seen.Add(form);
                    shown.Add(TextOf(form));
                    if (queue.Count == 0) form.Close();
                    else if (queue.Peek() is Action<Form> work) { queue.Dequeue(); work(form); }
                    else
                    {
                        var result = queue.Dequeue().ToString();
                        form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == result).PerformClick();
                    }
                };
                timer.Start();
                action();
            }
            Assert.True(queue.Count == 0, "a window that was to be answered did not open; shown: " + string.Join(" / ", shown));
            return shown;
        }

        /// <summary>
        /// The window's caption, the text of its controls and, for a message box, its message.
        /// </summary>
        static string TextOf(Form form)
        {
            var texts = new List<string> { form.Text };
            texts.AddRange(form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form)));
            texts.AddRange(form.Controls.Cast<Control>().Select(c => c.Text));
            return string.Join(" ", texts);
        }

        /// <summary>
        /// Clicks the host menu entry as the host example wires it, and returns the window it opened.
        /// </summary>
        public static T OpenFromMenu<T>(string entry) where T : Form
        {
            var button = new ToolStripDropDownButton();
            MenuClass.Add(button, new Form[0], null);
            button.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == entry).PerformClick();
            return Application.OpenForms.OfType<T>().Last();
        }
    }
}
