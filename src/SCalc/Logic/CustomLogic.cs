/*
 * Keeps user-defined formulas in the custom table of the same SQLite file, following the
 * constant-table pattern. Each method opens its own connection, new rows get No = current maximum
 * + 1, and a delete only flags the row with deleteFlg = 1 plus the user and time. Typed input is
 * stamped with the current user and time on insert and on edit. Imports instead carry the caller's
 * audit strings through unchanged. Name lookups and listings see only rows whose flag marks them
 * live. Deletion first asks the user to confirm in the configured language.
 */
using Microsoft.Data.Sqlite;
using SCalc.Model;
using System;
using System.Collections.Generic;
using System.Windows;

namespace SCalc.Logic
{
    public class CustomLogic
    {
        /// <summary>
        /// 入力されたカスタム数式を登録する
        /// </summary>
        /// <param name="formulaName">数式名</param>
        /// <param name="formula">数式</param>
        /// <param name="explanation">説明</param>
        public void InsertCustomFormula(string formulaName, string formula, string explanation, string userName)
        {
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            double customNo = 0;

            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {   //最大値を求める
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    // On an empty table MAX returns NULL, whose string form is "", so the check
                    // below yields 0 and the first formula becomes No 1. With a highest No of 12,
                    // the next one is 13.
                    command.CommandText = "select MAX(No) from custom";

                    string result = command.ExecuteScalar().ToString();

                    if (result == "")
                    {
                        customNo = 0;
                    }
                    else
                    {
                        // The scalar query is executed again to get the value that is parsed.
                        customNo = Convert.ToDouble(command.ExecuteScalar().ToString());
                    }
                }
            }

            // No transaction joins this insert with the maximum read above. The computed number is
            // unique only if no other insert lands between the two connections.
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {   //追加実行
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    // The column casing here (no, deleteFlg) differs from other statements. This
                    // works because SQLite matches column names case-insensitively.
                    command.CommandText = "insert into " +
                    "custom(no, formulaName, formula, explanation, deleteFlg, CreateUser, CreateDateTime, UpdateUser, UpdateDateTime) " +
                    "values(@no, @formulaName, @formula, @explanation, @deleteFlg, @CreateUser, @CreateDateTime, @UpdateUser, @UpdateDateTime)";

                    command.Parameters.Add(new SqliteParameter("@no", customNo + 1));
                    command.Parameters.Add(new SqliteParameter("@formulaName", formulaName));
                    command.Parameters.Add(new SqliteParameter("@formula", formula));
                    command.Parameters.Add(new SqliteParameter("@explanation", explanation));
                    // A flag of 0 makes the formula live, so both GetCustom and the name lookup
                    // see it.
                    command.Parameters.Add(new SqliteParameter("@deleteFlg", System.Data.DbType.Int32) { Value = 0 });
                    command.Parameters.Add(new SqliteParameter("@CreateUser", userName));
                    // Creation is stamped with the local time. The update columns start as NULL,
                    // which GetCustom turns into "" and null.
                    command.Parameters.Add(new SqliteParameter("@CreateDateTime", DateTime.Now));
                    command.Parameters.Add(new SqliteParameter("@UpdateUser", System.DBNull.Value));
                    command.Parameters.Add(new SqliteParameter("@UpdateDateTime", System.DBNull.Value));

                    command.ExecuteNonQuery();
                }
                connection.Close();
            }
        }

        /// <summary>
        /// インポート時に数式を登録する
        /// </summary>
        /// <param name="formulaName">数式名</param>
        /// <param name="formula">数式</param>
        /// <param name="explanation">説明</param>
        public void AddCustomFormula(string formulaName, string formula, string explanation, string createUserName, string createDateTime, string updateUserName, string updateDateTime)
        {
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            // Import path. The caller's audit strings are stored, but No is recomputed from the
            // current maximum, so numbers from the imported data are not kept.
            double customNo = 0;

            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                //最大値を求める
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    // The same empty-table rule applies: "" from a NULL MAX gives 0, and the first
                    // imported formula becomes No 1.
                    command.CommandText = "select MAX(No) from custom";

                    string result = command.ExecuteScalar().ToString();

                    if (result == "")
                    {
                        customNo = 0;
                    }
                    else
                    {
                        customNo = System.Convert.ToDouble(command.ExecuteScalar().ToString());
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
                    "custom(no, formulaName, formula, explanation, deleteFlg, CreateUser, CreateDateTime, UpdateUser, UpdateDateTime) " +
                    "values(@no, @formulaName, @formula, @explanation, @deleteFlg, @CreateUser, @CreateDateTime, @UpdateUser, @UpdateDateTime)";

                    command.Parameters.Add(new SqliteParameter("@no", customNo + 1));
                    command.Parameters.Add(new SqliteParameter("@formulaName", formulaName));
                    command.Parameters.Add(new SqliteParameter("@formula", formula));
                    command.Parameters.Add(new SqliteParameter("@explanation", explanation));
                    command.Parameters.Add(new SqliteParameter("@deleteFlg", System.Data.DbType.Int32) { Value = 0 });
                    command.Parameters.Add(new SqliteParameter("@CreateUser", createUserName));
                    // The creation date is stored as the given text. GetCustom later parses it
                    // with DateTime.Parse, so a format that call rejects makes GetCustom throw for
                    // that row.
                    command.Parameters.Add(new SqliteParameter("@CreateDateTime", createDateTime));
                    // The update fields are taken as passed, not forced to NULL. Only a NULL
                    // column is turned into "" and null when read back.
                    command.Parameters.Add(new SqliteParameter("@UpdateUser", updateUserName));
                    command.Parameters.Add(new SqliteParameter("@UpdateDateTime", updateDateTime));

                    command.ExecuteNonQuery();
                }
                connection.Close();
            }
        }

        /// <summary>
        /// カスタム式を編集する
        /// </summary>
        /// <param name="id">番号</param>
        /// <param name="formulaName">数式名</param>
        /// <param name="formula">数式</param>
        /// <param name="explanation">説明</param>
        public void UpdateCustomFormula(long id, string formulaName, string formula, string explanation, string userName)
        {
            // Rewrites the name, formula and explanation of the row whose no equals id, and stamps
            // the user and local time. Creation fields and deleteFlg are left untouched, and the
            // WHERE clause ignores the flag, so a soft-deleted row is edited too.
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                //編集実行
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    command.CommandText = "update custom set formulaName = @formulaName, formula = @formula, explanation = @explanation, updateUser = @UpdateUser, updateDateTime = @UpdateDateTime where no = @no";

                    command.Parameters.Add(new SqliteParameter("@no", id));
                    command.Parameters.Add(new SqliteParameter("@formulaName", formulaName));
                    command.Parameters.Add(new SqliteParameter("@formula", formula));
                    command.Parameters.Add(new SqliteParameter("@explanation", explanation));
                    command.Parameters.Add(new SqliteParameter("@UpdateUser", userName));
                    command.Parameters.Add(new SqliteParameter("@UpdateDateTime", DateTime.Now));

                    // The affected-row count is not checked. An id that matches no row changes
                    // nothing and raises nothing.
                    command.ExecuteNonQuery();
                }
                connection.Close();
            }
        }


        /// <summary>
        /// 同名のカスタムが登録されているかどうかを調べて、登録されてたらそのカスタムの番号を返す
        /// </summary>
        /// <param name="formulaName">数式名</param>
        /// <returns></returns>
        public long CountSameNameCustom(string formulaName)
        {
            // Despite its name and return type, this looks up at most one live formula with
            // exactly this name and returns its No, not a count.
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            long customNo = 0;

            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    // Only rows with DeleteFlg = 0 take part in the search.
                    command.CommandText = "select * from custom where formulaName = @formulaName and DeleteFlg = 0";
                    command.Parameters.Add(new SqliteParameter("@formulaName", formulaName));

                    // The model exists before the query runs. When nothing matches, its fields
                    // keep the values CustomModel is constructed with.
                    CustomModel customModel = new CustomModel();

                    using (var reader = command.ExecuteReader())
                    {
                        // Read advances to the first match only. When several live rows share the
                        // name, the others are ignored, and with no ORDER BY, SQLite decides which
                        // row comes first.
                        reader.Read();                 
                        // HasRows reports whether the query produced any row. With no match, every
                        // assignment below is skipped.
                        if (reader.HasRows)            
                        {
                            customModel.No = Convert.ToInt32(reader["no"]);
                            customModel.FormulaName = (string)reader["formulaName"];
                            customModel.Formula = (string)reader["formula"];
                            customModel.Explanation = (string)reader["explanation"];
                            customModel.DeleteFlg = Convert.ToInt32(reader["deleteFlg"]);
                            customModel.CreateUser = (string)reader["createUser"];
                            // The text is parsed with DateTime.Parse under the current culture, so
                            // a stored date in an unparsable format throws here.
                            customModel.CreateDateTime = DateTime.Parse(reader["createDateTime"].ToString());

                            // A NULL update user or time, as written by InsertCustomFormula,
                            // becomes "" and null on the model.
                            if (!reader["updateUser"].Equals(System.DBNull.Value))
                            {
                                customModel.UpdateUser = (string)reader["updateUser"];
                            }
                            else
                            {
                                customModel.UpdateUser = "";
                            }
                            if (!reader["updateDateTime"].Equals(System.DBNull.Value))
                            {
                                customModel.UpdateDateTime = DateTime.Parse(reader["updateDateTime"].ToString());
                            }
                            else
                            {
                                customModel.UpdateDateTime = null;
                            }
                        }                     
                    }

                    if (customModel != null)
                    {
                        // With a match this is that row's number. Without one it is whatever No
                        // the freshly constructed model carries.
                        customNo = customModel.No;
                    }
                    else
                    {
                        customNo = 0;
                    }
                }
            }
            return customNo;
        }

        /// <summary>
        /// カスタムデータを取得する
        /// </summary>
        /// <returns></returns>
        public List<CustomModel> GetCustom()
        {
            // Only rows whose DeleteFlg is not 1 are returned. An empty table or an all-deleted
            // table gives an empty list, not null.
            List<CustomModel> customModel = new List<CustomModel>();

            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    // Every row is fetched, and deleted ones are filtered in the loop below
                    // instead of in SQL.
                    command.CommandText = "select * from custom";
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        int count = 0;
                        while (reader.Read())
                        {
                            CustomModel model = new CustomModel();

                            // Only a flag of exactly 1 hides a row. Any other value is listed.
                            if (System.Convert.ToInt32(reader["DeleteFlg"]) != 1)
                            {
                                model.No = Convert.ToInt32(reader["no"]);
                                model.FormulaName = (string)reader["formulaName"];
                                model.Formula = (string)reader["formula"];
                                model.Explanation = (string)reader["explanation"];
                                model.DeleteFlg = Convert.ToInt32(reader["deleteFlg"]);
                                model.CreateUser = (string)reader["createUser"];
                                // Dates are read back through their text form. An imported date
                                // string that DateTime.Parse rejects throws out of GetCustom.
                                model.CreateDateTime = DateTime.Parse(reader["createDateTime"].ToString());

                                if (!reader["updateUser"].Equals(System.DBNull.Value))
                                {
                                    model.UpdateUser = (string)reader["updateUser"];
                                }
                                else
                                {
                                    model.UpdateUser = "";
                                }
                                // UpdateDateTime stays null until the row is edited or deleted, or
                                // until an import supplies a non-NULL value.
                                if (!reader["updateDateTime"].Equals(System.DBNull.Value))
                                {
                                    model.UpdateDateTime = DateTime.Parse(reader["updateDateTime"].ToString());
                                }
                                else
                                {
                                    model.UpdateDateTime = null;
                                }

                                customModel.Add(model);
                            }
                            count++;
                        }
                    }
                }
                connection.Close();
            }

            return customModel;
        }

        /// <summary>
        /// カスタム数式を削除する
        /// </summary>
        /// <param name="customNo"></param>
        public bool DeleteCustom(long customNo, string userName)
        {
            // Asks for confirmation, then soft-deletes the formula whose no equals customNo by
            // setting deleteFlg to 1 and recording the user and time.
            MessageBoxResult result = new MessageBoxResult();
            SettingLogic languageLogic = new SettingLogic();
            string language = languageLogic.GetLanguage();

            // Only the language values "japanese" and "english" produce a dialog.
            if (language == "japanese")
            {
                result = MessageBox.Show("項番" + customNo.ToString() + "番のデータを本当に削除しても良いですか？",
                                "データ削除確認",
                                MessageBoxButton.OKCancel);
            }
            else if (language == "english")
            {
                result = MessageBox.Show("Are you sure you want to delete the data in item number " + customNo.ToString() + "?",
                                "Confirm data deletion",
                                MessageBoxButton.OKCancel);
            }

            // Under any other language, result keeps its default MessageBoxResult.None. None is
            // not Cancel, so deletion proceeds unconfirmed.
            if (result == MessageBoxResult.Cancel)
            {
                // Cancelling also returns true, so callers cannot tell a cancelled delete from a
                // completed one by the return value.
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

                        // The row stays in the table. It only disappears from GetCustom and the
                        // name lookup, and an unknown customNo updates nothing yet still returns
                        // true.
                        command.CommandText = "update custom set deleteFlg = 1, updateUser = @user, updateDateTime = @datetime where no = @no";
                        command.Parameters.Add(new SqliteParameter("@no", customNo));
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
                // Any exception from opening or updating is shown to the user as its message and
                // reported as false.
                MessageBox.Show(ex.Message);
                return false;
            }
        }
    }
}
