// Stand-in for the maker's ZnCommon library: message boxes, value conversion, the database helper
// MySql and the DES helper. Only the members this plug-in calls are here.
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using ZnDatabaseConnection;

namespace ZnCommon.ZnClass
{
    public static class ZnGeneral
    {
        /// <summary>
        /// Shows msg in a message box; type "yesno" asks Yes/No and returns true for Yes.
        /// </summary>
        public static bool JbMess(string msg, string type = "")
        {
            if (type == "yesno")
                return MessageBox.Show(msg, "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            MessageBox.Show(msg, "提示");
            return true;
        }

        public static string GetValueString(object value)
        {
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }

        public static decimal GetValueDecimal(object value)
        {
            return decimal.TryParse(GetValueString(value).Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0;
        }

        public static double GetValueDouble(object value)
        {
            return (double)GetValueDecimal(value);
        }

        public static DateTime GetValueDateTime(object value)
        {
            if (value is DateTime dt) return dt;
            return DateTime.TryParse(GetValueString(value), out dt) ? dt : DateTime.MinValue;
        }

        /// <summary>
        /// The value as yyyy-MM-dd HH:mm:ss cut to length: 10 a date, 19 date and time.
        /// </summary>
        public static string GetDateTimeToString(object value, int length)
        {
            if (value == null || value == DBNull.Value) return "";
            return GetValueDateTime(value).ToString("yyyy-MM-dd HH:mm:ss").Substring(0, length);
        }
    }

    public static class ZnDecryptDesEncryptDes
    {
        /// <summary>
        /// The ini value it is given is hidden on purpose: this stand-in decodes nothing.
        /// </summary>
        public static string DecryptDes(string value, string key, int salt)
        {
            return "";
        }
    }
}

namespace ZnCommon.MyDataConnection
{
    public static class MySql
    {
        /// <summary>
        /// The bit literal of the database.
        /// </summary>
        public static string SqlBit(bool value)
        {
            return value ? "b'1'" : "b'0'";
        }

        public static DataTable GetDataTable(string fields, string table, string where)
        {
            return new RunSqlCommon().GetDataTableSql($"select {fields} from {table} where {where}", table);
        }
    }
}
