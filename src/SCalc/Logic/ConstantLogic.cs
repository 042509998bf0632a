/*
 * Reads, adds, counts and soft-deletes rows of the constant table in the SQLite file
 * sqlite3/ScientificCalculator.sqlite3, resolved against the process working directory. Every
 * method opens its own short-lived connection, so no state is shared between calls and they may
 * run in any order. A delete never removes a row. It sets DeleteFlg to 1 and stamps the user and
 * time, and the read and count methods then leave that row out. A new row gets No = current
 * maximum No + 1, read on a separate connection just before the insert.
 */
using Microsoft.Data.Sqlite;
using SCalc.Model;
using System.Collections.Generic;
using System.Windows;

namespace SCalc.Logic
{
    public class ConstantLogic
    {
        /// <summary>
        /// 定数データを取得する
        /// </summary>
        /// <returns></returns>
        public List<ConstantModel> GetConstant()
        {
            // Only rows whose DeleteFlg is not 1 are collected. With no such rows the result is an
            // empty list, not null.
            List<ConstantModel> constantModel = new List<ConstantModel>();

            // The path is relative, so the database is looked up under the current working
            // directory. Every method in this class repeats this same string.
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                // The single-string constructor takes command text, so the connection string
                // briefly serves as the command text. It is replaced by the real query once
                // Connection is set.
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    // All rows are fetched and the deleted ones are dropped in C# below, not by a
                    // WHERE clause.
                    command.CommandText = "select * from constant";
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        int count = 0;

                        while (reader.Read())
                        {
                            ConstantModel model = new ConstantModel();

                            // Only a flag of exactly 1 counts as deleted. Any other value, 0
                            // included, keeps the row in the list.
                            if (System.Convert.ToInt32(reader["DeleteFlg"]) != 1)
                            {
                                model.No = System.Convert.ToInt32(reader["No"]);
                                model.ConstantName = (string)reader["ConstantName"];
                                model.ConstantValue = (string)reader["ConstantValue"];
                                model.DeleteFlg = System.Convert.ToInt32(reader["DeleteFlg"]);
                                model.CreateUser = (string)reader["CreateUser"];
                                // The stored value goes through its string form and DateTime.Parse
                                // under the current culture. A text that does not parse throws
                                // FormatException out of this method.
                                model.CreateDateTime = System.DateTime.Parse(reader["CreateDateTime"].ToString());

                                // The insert writes NULL into UpdateUser and UpdateDateTime, and
                                // they stay NULL until DeleteConstant stamps them. NULL becomes an
                                // empty string and a null DateTime respectively.
                                if (!reader["UpdateUser"].Equals(System.DBNull.Value))
                                {
                                    model.UpdateUser = (string)reader["UpdateUser"];
                                }
                                else
                                {
                                    model.UpdateUser = "";
                                }
                                if (!reader["UpdateDateTime"].Equals(System.DBNull.Value))
                                {
                                    model.UpdateDateTime = System.DateTime.Parse(reader["UpdateDateTime"].ToString());
                                }
                                else
                                {
                                    model.UpdateDateTime = null;
                                }

                                constantModel.Add(model);
                            }
                            count++;
                        }
                    }
                }
                connection.Close();
            }

            return constantModel;
        }

        /// <summary>
        /// 入力された定数データを登録する
        /// </summary>
        /// <param name="constantName">定数名</param>
        /// <param name="constantValue">定数値</param>
        /// <returns></returns>
        public bool InsertConstant(string constantName, string constantValue, string userName)
        {
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            double constantNo = 0;

            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {   //最大値を求める
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    // MAX over an empty table yields SQL NULL, which arrives as DBNull.
                    // DBNull.ToString() is the empty string, and the check below maps that to 0.
                    command.CommandText = "select MAX(No) from constant";

                    string result = command.ExecuteScalar().ToString();

                    // Example: on an empty table result is "", and the row is inserted as No 1. If
                    // the highest No is 7, "7" parses to 7.0 and the new row gets 8.
                    if (result == "")
                    {
                        constantNo = 0;
                    }
                    else
                    {
                        // The scalar query runs a second time here to get the value that is
                        // parsed.
                        constantNo = System.Convert.ToDouble(command.ExecuteScalar().ToString());
                    }
                }
            }

            // The maximum was read on the previous connection, and no transaction spans both
            // steps. The new number therefore holds only while nothing else inserts between the
            // two.
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {   //追加実行
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    command.CommandText = "insert into " +
                    "constant(No, ConstantName, ConstantValue, DeleteFlg, CreateUser, CreateDateTime, UpdateUser, UpdateDateTime) " +
                    "values(@No, @ConstantName, @ConstantValue, @DeleteFlg, @CreateUser, @CreateDateTime, @UpdateUser, @UpdateDateTime)";

                    command.Parameters.Add(new SqliteParameter("@No", constantNo + 1));
                    command.Parameters.Add(new SqliteParameter("@ConstantName", constantName));
                    command.Parameters.Add(new SqliteParameter("@ConstantValue", constantValue));
                    // The parameter is created with an Int32 type and then given 0, which marks
                    // the row live so both GetConstant and CountSameNameConstant include it.
                    command.Parameters.Add(new SqliteParameter("@DeleteFlg", System.Data.DbType.Int32) { Value = 0 });
                    command.Parameters.Add(new SqliteParameter("@CreateUser", userName));
                    // Creation time is the local clock at insert. The update columns start as
                    // NULL, which GetConstant turns into "" and null.
                    command.Parameters.Add(new SqliteParameter("@CreateDateTime", System.DateTime.Now));
                    command.Parameters.Add(new SqliteParameter("@UpdateUser", System.DBNull.Value));
                    command.Parameters.Add(new SqliteParameter("@UpdateDateTime", System.DBNull.Value));

                    command.ExecuteNonQuery();
                }
                connection.Close();
                // Every path that completes returns true. A failing open or statement throws
                // instead of returning false.
                return true;
            }
        }

        /// <summary>
        /// インポート時に定数データを登録する
        /// </summary>
        /// <param name="constantName">定数名</param>
        /// <param name="constantValue">定数値</param>
        public void AddConstant(string constantName, string constantValue, string createUserName, string createDateTime, string updateUserName, string updateDateTime)
        {
            // Used for imports. The caller supplies the audit fields as strings, but No is still
            // reassigned as current maximum + 1, so an imported row does not keep its earlier
            // number.
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";

            double constantNo = 0;

            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                //最大値を求める
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    // The same empty-table rule as InsertConstant applies: NULL from MAX gives "",
                    // and the first row imported into an empty table becomes No 1.
                    command.CommandText = "select MAX(No) from constant";

                    string result = command.ExecuteScalar().ToString();

                    if (result == "")
                    {
                        constantNo = 0;
                    }
                    else
                    {
                        constantNo = System.Convert.ToDouble(command.ExecuteScalar().ToString());
                    }
                }
            }

            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                //追加実行
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    command.CommandText = "insert into " +
                    "constant(No, ConstantName, ConstantValue, DeleteFlg, CreateUser, CreateDateTime, UpdateUser, UpdateDateTime) " +
                    "values(@no, @constantName, @constantValue, @deleteFlg, @CreateUser, @CreateDateTime, @UpdateUser, @UpdateDateTime)";

                    command.Parameters.Add(new SqliteParameter("@no", constantNo + 1));
                    command.Parameters.Add(new SqliteParameter("@constantName", constantName));
                    command.Parameters.Add(new SqliteParameter("@constantValue", constantValue));
                    command.Parameters.Add(new SqliteParameter("@deleteFlg", System.Data.DbType.Int32) { Value = 0 });
                    command.Parameters.Add(new SqliteParameter("@CreateUser", createUserName));
                    // The dates are stored exactly as the passed strings. GetConstant can read
                    // them back only if DateTime.Parse accepts their format.
                    command.Parameters.Add(new SqliteParameter("@CreateDateTime", createDateTime));
                    // The update fields come from the caller instead of being forced to NULL.
                    // GetConstant substitutes "" and null only when the stored column is NULL.
                    command.Parameters.Add(new SqliteParameter("@UpdateUser", updateUserName));
                    command.Parameters.Add(new SqliteParameter("@UpdateDateTime", updateDateTime));

                    command.ExecuteNonQuery();
                }
                connection.Close();
            }
        }

        /// <summary>
        /// 同名の定数がいくつあるのかを調べて返す
        /// </summary>
        /// <param name="constantName">定数名</param>
        /// <returns></returns>
        public double CountSameNameConstant(string constantName)
        {
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            // Counts live rows (DeleteFlg = 0) whose name matches exactly, and returns 0 when
            // there are none.
            double count = 0;

            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    command.CommandText = "select count(*) from constant where ConstantName = @ConstantName and DeleteFlg = 0";
                    command.Parameters.Add(new SqliteParameter("@ConstantName", constantName));
                    // count(*) comes back as an integer. It is narrowed with Convert.ToInt32 and
                    // then widened into the double result.
                    count = System.Convert.ToInt32(command.ExecuteScalar());    //countを返す
                }
            }
            return count;
        }

        /// <summary>
        /// Asks the user to confirm, then soft-deletes the row whose No equals constantNo by
        /// setting DeleteFlg to 1 and recording who did it and when.
        /// </summary>
        public bool DeleteConstant(long constantNo, string userName)
        {
            MessageBoxResult result = new MessageBoxResult();
            SettingLogic languageLogic = new SettingLogic();
            // The dialog text follows the stored language setting. Only the values "japanese" and
            // "english" produce a dialog.
            string language = languageLogic.GetLanguage();

            if (language == "japanese")
            {
                result = MessageBox.Show("項番" + constantNo.ToString() + "番のデータを本当に削除しても良いですか？",
                                "データ削除確認",
                                MessageBoxButton.OKCancel);
            }
            else if (language == "english")
            {
                result = MessageBox.Show("Are you sure you want to delete the data in item number " + constantNo.ToString() + "?",
                                "Confirm data deletion",
                                MessageBoxButton.OKCancel);
            }

            // For any other language no dialog appears, and result keeps its default
            // MessageBoxResult.None. None is not Cancel, so the update proceeds without
            // confirmation.
            if (result == MessageBoxResult.Cancel)
            {
                // Cancelling also returns true, so the return value alone does not tell a caller
                // whether the row was flagged.
                return true;
            }

            try
            {
                string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
                using (SqliteConnection connection = new SqliteConnection(connectionString))
                {   //削除フラグを立てる
                    connection.Open();
                    using (SqliteCommand command = new SqliteCommand(connectionString))
                    {
                        command.Connection = connection;

                        // An unknown constantNo matches no row and still returns true, because the
                        // affected-row count from ExecuteNonQuery is not checked.
                        command.CommandText = "update constant set DeleteFlg = 1, updateUser = @user, updateDateTime = @datetime where no = @no";
                        command.Parameters.Add(new SqliteParameter("@no", constantNo));
                        command.Parameters.Add(new SqliteParameter("@user", userName));
                        command.Parameters.Add(new SqliteParameter("@datetime", System.DateTime.Now));

                        command.ExecuteNonQuery();
                    }
                    connection.Close();
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                // Any failure in opening or updating, such as a missing table, is shown to the
                // user as its message and reported as false.
                MessageBox.Show(ex.Message);
                return false;
            }
        }
    }
}
