/*
 * Carries setting fields and reads or writes setting values in a SQLite file at a path relative to
 * the working directory. Each method opens its own connection, runs one parameterised statement
 * and closes it, so nothing is shared between calls.
 */
using Microsoft.Data.Sqlite;

namespace SCalc.Model
{
    /// <summary>
    /// 設定モデル
    /// </summary>
    public class SettingModel
    {
        /// <summary>
        /// No
        /// </summary>
        public int No { get; set; }

        /// <summary>
        /// 設定名称
        /// </summary>
        public string SettingName { get; set; } = string.Empty;

        /// <summary>
        /// 設定値
        /// </summary>
        public string Value { get; set; } = string.Empty;

        /// <summary>
        /// 作成日時
        /// </summary>
        public DateTime CreateDateTime { get; set; } = new DateTime();

        /// <summary>
        /// 更新日時
        /// </summary>
        public DateTime UpdateDateTime { get; set; } = new DateTime();

        /// <summary>
        /// 作成者
        /// </summary>
        public string CreateUser { get; set; } = string.Empty;

        /// <summary>
        /// 更新者
        /// </summary>
        public string UpdateUser { get; set; } = string.Empty;

        /// <summary>
        /// 指定した設定値を取得する
        /// </summary>
        /// <param name="settingName">設定名</param>
        /// <returns>設定値</returns>
        public string GetSettingValue(string settingName)
        {
            string Value = "";
            const string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            using (var conn = new SqliteConnection(connectionString))
            {
                conn.Open(); // DBへ接続
                using (var command = new SqliteCommand(connectionString))
                {
                    command.Connection = conn;
                    // The name is bound as the @name parameter rather than pasted into the SQL,
                    // and only the first row returned is read.
                    command.CommandText = @$"select * from setting where settingName = @name";
                    command.Parameters.Add(new SqliteParameter("@name", settingName));
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        reader.Read();
                        // A database NULL arrives as DBNull; both it and a null value give "".
                        if (reader["value"] == null)
                        {
                            Value = "";
                        }
                        else if (reader["value"] is System.DBNull)
                        {
                            Value = "";
                        }
                        else
                        {
                            Value = reader["value"].ToString()!;
                        }
                    }
                }
                conn.Close();
                return Value;
            }

        }

        /// <summary>
        /// Writes expansionMode into the value of the row named expansion. If there is no such row,
        /// nothing changes and no row is added.
        /// </summary>
        public void SetWindowExpansion(string expansionMode)
        {
            const string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            using (var conn = new SqliteConnection(connectionString))
            {
                conn.Open(); // DBへ接続
                using (var command = new SqliteCommand(connectionString))
                {
                    command.Connection = conn;
                    // SQLite reads the double-quoted "expansion" as a string literal only while no
                    // column has that name. Adding such a column to setting would change what this
                    // statement compares against.
                    command.CommandText = @$"update setting set value = @value where settingName = ""expansion""";
                    command.Parameters.Add(new SqliteParameter("@value", expansionMode));
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
    }
}
