// Stand-in for the maker's ZnDatabaseConnection library: SQL on the clinic's MariaDB, ini
// settings beside the program, and showing a window in the host.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;
using ZnDatabaseConnection.ZnPub;

namespace ZnDatabaseConnection
{
    public class RunSqlCommon
    {
        /// <summary>
        /// The connection string is the setting ConnectionString in ZnDatabase.ini beside the program.
        /// </summary>
        static readonly string ConnectionString = DataPublic._znrw.IniReadN("ZnDatabase.ini", "ConnectionString", "");

        public DataTable GetDataTableSql(string sql, string tableName, params MySqlParameter[] parameters)
        {
            using (var conn = new MySqlConnection(ConnectionString))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                var dt = new DataTable(tableName);
                new MySqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        public int RunMysql(string sql)
        {
            using (var conn = new MySqlConnection(ConnectionString))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }

    public static class LoadMenu
    {
        static readonly Dictionary<string, Form> _forms = new Dictionary<string, Form>();

        /// <summary>
        /// Shows the window owned by the host's main window; the same key again brings the open
        /// one forward. (DockPanelSuite shows no DockContent without a theme package.)
        /// </summary>
        public static void LoadDockForm(Form form, string key)
        {
            if (_forms.TryGetValue(key, out var open) && !open.IsDisposed)
            {
                form.Dispose();
                open.Activate();
                return;
            }
            _forms[key] = form;
            form.Owner = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
            form.Show();
        }
    }
}

namespace ZnDatabaseConnection.ZnPub
{
    public static class DataPublic
    {
        public static readonly ZnReadWrite _znrw = new ZnReadWrite();
    }

    public class ZnReadWrite
    {
        /// <summary>
        /// The value of key=value in that ini file beside the program, else the default.
        /// </summary>
        public string IniReadN(string file, string key, string defaultValue)
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
            if (!File.Exists(path)) return defaultValue;
            foreach (var line in File.ReadAllLines(path))
            {
                int p = line.IndexOf('=');
                if (p > 0 && line.Substring(0, p).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(p + 1).Trim();
            }
            return defaultValue;
        }
    }
}
