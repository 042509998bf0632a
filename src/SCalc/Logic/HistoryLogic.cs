/*
 * Reads and changes calculation history rows in the SQLite table history, and each method opens
 * its own short-lived connection to the same relative database file. Reads turn rows into
 * HistoryModel objects, treating a NULL updateUser as an empty string and a NULL updateDateTime as
 * null. The search path narrows rows in SQL and then copies them into HistoryDataViewModel items.
 * Deletion is logical: rows are flagged through deleteFlg and stay in the table, and the two
 * list-reading methods leave flagged rows out. New rows get the number after the highest existing
 * no. The user name for inserts and importance updates comes from SettingLogic, while deletion
 * takes it from its caller.
 */
using Microsoft.Data.Sqlite;
using SCalc.Model;
using SCalc.ViewModel;
using System.Data;
using System.Windows;

namespace SCalc.Logic
{
    /// <summary>
    /// クラス名:HistoryLogic
    /// 計算結果処理処理Logic
    /// </summary>
    public class HistoryLogic
    {
        /// <summary>
        /// 履歴件数取得
        /// </summary>
        /// <returns></returns>
        public double GetHistoryCount()
        {           
            // Counts every row in history, including rows already flagged with deleteFlg = 1, so
            // the result can be larger than the number of items GetHistory returns; the int is
            // widened to double on return.
            int historyCount = 0;
            //データベース接続テキストを定義する
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            //Sqliteの接続を確立する
            using (SqliteConnection sqliteConnection = new SqliteConnection(connectionString))
            {
                // The connection must be open before the command runs, and the using block
                // disposes it even when the query throws.
                sqliteConnection.Open();
                using (SqliteCommand sqliteCommand = new SqliteCommand(connectionString))
                {
                    sqliteCommand.Connection = sqliteConnection;
                    sqliteCommand.CommandText = "select count(*) from history";
                    // count(*) comes back boxed as a 64-bit integer, and Convert.ToInt32 narrows
                    // it; an empty table yields 0.
                    historyCount = Convert.ToInt32(sqliteCommand.ExecuteScalar());
                }
                sqliteConnection.Close();
                return historyCount;
            }
        }
        /// <summary>
        /// 履歴データ取得
        /// </summary>
        /// <returns></returns>
        public List<HistoryModel> GetHistory()
        {
            // Collects every row whose DeleteFlg is not 1. An empty table, or a table whose rows
            // are all flagged, gives an empty list, never null.
            List<HistoryModel> historyList = new List<HistoryModel>();
            //データベース接続テキストを定義する
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            //Sqliteの接続を確立する
            using (SqliteConnection sqliteConnection = new SqliteConnection(connectionString))
            {
                sqliteConnection.Open();
                using (SqliteCommand sqliteCommand = new SqliteCommand(connectionString))
                {
                    sqliteCommand.Connection = sqliteConnection;
                    // All rows and columns are fetched and flagged rows are skipped in C# below,
                    // so a row with any DeleteFlg value other than 1 is returned.
                    sqliteCommand.CommandText = "select * from history";
                    using (SqliteDataReader sqliteDataReader = sqliteCommand.ExecuteReader())
                    {
                        // Each pass maps one row. formula, answer, calcDatetime and createUser are
                        // cast straight to string, so a NULL in any of them throws
                        // InvalidCastException and ends the whole read; only updateUser and
                        // updateDateTime are checked for DBNull. createDateTime and updateDateTime
                        // go through ToString and DateTime.Parse, so they must hold text the
                        // current culture can parse.
                        while (sqliteDataReader.Read())
                        {
                            //DataModelClassのインスタンスを生成する
                            HistoryModel history = new HistoryModel();
                            
                            //削除フラグが1に等しくない場合
                            if (Convert.ToInt32(sqliteDataReader["DeleteFlg"]) != 1)
                            {
                                //データベースから取得した項番をHistoryのNoプロパティにint型にキャストして代入する
                                history.No = Convert.ToInt32(sqliteDataReader["no"]);
                                //データベースから取得した数式をHistoryのFormulaプロパティにstring型にキャストして代入する
                                history.Formula = (string)sqliteDataReader["formula"];
                                //データベースから取得した答えをHistoryのAnswerプロパティにstring型にキャストして代入する
                                history.Answer = (string)sqliteDataReader["answer"];
                                //データベースから取得したエラーフラグをHistoryのErrorFlgプロパティにint型にキャストして代入する
                                history.ErrorFlg = Convert.ToInt32(sqliteDataReader["errorFlg"]);
                                //データベースから取得した日付をHistoryのCalcDatetimeプロパティにstring型にキャストして代入する
                                history.CalcDatetime = (string)sqliteDataReader["calcDatetime"];
                                //データベースから取得した重要フラグをHistoryのImportantFlgプロパティにint型にキャストして代入する
                                history.ImportantFlg = Convert.ToInt32(sqliteDataReader["importantFlg"]);
                                //データベースから取得した削除フラグをHistoryのDeleteFlgプロパティにint型にキャストして代入する
                                history.DeleteFlg = Convert.ToInt32(sqliteDataReader["DeleteFlg"]);
                                //データベースから取得した作成ユーザーをHistoryのCreateUserプロパティにstring型にキャストして代入する
                                history.CreateUser = (string)sqliteDataReader["createUser"];
                                //データベースから取得した作成日をHistoryのCreateDateTimeプロパティにDateTime型に変換して代入する
                                history.CreateDateTime = DateTime.Parse(sqliteDataReader["createDateTime"].ToString());
                                //更新ユーザーカラム値がDBNUllでない場合
                                if (!(sqliteDataReader["updateUser"].Equals(DBNull.Value)))
                                {
                                    //データベースから取得した更新ユーザーをHistoryのUpdateUserプロパティにstring型にキャストして代入する
                                    history.UpdateUser = (string)sqliteDataReader["updateUser"];
                                }
                                else
                                {
                                    //更新ユーザーに空文字を代入する
                                    history.UpdateUser = "";
                                }
                                //更新日時カラム値がDBNUllでない場合
                                if (!(sqliteDataReader["updateDateTime"].Equals(DBNull.Value)))
                                {
                                    //データベースから取得した更新日をHistoryのUpdateDateTimeプロパティにDateTime型に変換して代入する
                                    history.UpdateDateTime = DateTime.Parse(sqliteDataReader["updateDateTime"].ToString());
                                }
                                else
                                {
                                    //更新日にnullを代入する
                                    history.UpdateDateTime = null;
                                }
                                //Historyのインスタンスをリストに格納する
                                historyList.Add(history);
                            }
                        }
                    }
                }
                sqliteConnection.Close();
                // The list keeps the order in which SQLite produced the rows, because the query
                // has no ORDER BY.
                return historyList;
            }
        }
        /// <summary>
        /// 履歴データ検索
        /// </summary>
        /// <param name="formula"></param>
        /// <param name="solution"></param>
        /// <param name="importantFlg"></param>
        /// <returns></returns>
        public List<HistoryDataViewModel> GetHistoryOnSearch(string formula, string solution, int importantFlg)
        {
            // Rows are first collected as HistoryModel from a filtered query and then copied into
            // HistoryDataViewModel items. Those items keep only No, Formula, Answer, ErrorFlg,
            // CalcDatetime and a bool importance flag.
            List<HistoryModel> historyList = new List<HistoryModel>();
            //データベース接続テキストを定義する
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            //Sqliteの接続を確立する
            using (SqliteConnection sqliteConnection = new SqliteConnection(connectionString))
            {
                sqliteConnection.Open();

                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = sqliteConnection;

                    // The base filter keeps only rows whose deleteFlg is exactly 0. Each optional
                    // condition below is appended with and, so it narrows the result further.
                    command.CommandText = "select * from history where deleteFlg = 0";
                    // An empty string skips the formula condition. A null is not equal to "", so
                    // it takes this branch, where concatenation turns it into "%%", which matches
                    // every non-null formula.
                    if (formula != "")
                    {
                        command.CommandText += " and formula like @formula";
                        // The text is passed as a parameter wrapped in %, so it matches anywhere
                        // in the column: searching 2+ becomes %2+% and matches 12+3. A % or _ in
                        // the input still acts as a LIKE wildcard, and SQLite's LIKE ignores case
                        // only for ASCII letters.
                        command.Parameters.Add(new SqliteParameter("@formula", "%" + formula + "%"));
                    }
                    if (solution != "")
                    {
                        command.CommandText += " and answer like @answer";
                        // The answer column uses the same substring match: 5 becomes %5% and
                        // matches both 15 and 0.5.
                        command.Parameters.Add(new SqliteParameter("@answer", "%" + solution + "%"));
                    }
                    // The importance condition is always added. An argument of 0 returns only rows
                    // not marked important and 1 returns only important ones, and no value returns
                    // both.
                    command.CommandText += " and importantFlg = @impFlag";
                    command.Parameters.Add(new SqliteParameter("@impFlag", importantFlg));
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        //取得するデータがなくなるまでループ
                        while (reader.Read())
                        {
                            // The column reads and NULL handling below match GetHistory, including
                            // the string casts that throw on NULL.
                            HistoryModel history = new HistoryModel();

                            //削除フラグが1に等しくない場合
                            if (Convert.ToInt32(reader["DeleteFlg"]) != 1)
                            {
                                //データベースから取得した項番をHistoryのNoプロパティにint型にキャストして代入する
                                history.No = Convert.ToInt32(reader["no"]);
                                //データベースから取得した数式をHistoryのFormulaプロパティにstring型にキャストして代入する
                                history.Formula = (string)reader["formula"];
                                //データベースから取得した答えをHistoryのAnswerプロパティにstring型にキャストして代入する
                                history.Answer = (string)reader["answer"];
                                //データベースから取得したエラーフラグをHistoryのErrorFlgプロパティにint型にキャストして代入する
                                history.ErrorFlg = Convert.ToInt32(reader["errorFlg"]);
                                //データベースから取得した日付をHistoryのCalcDatetimeプロパティにstring型にキャストして代入する
                                history.CalcDatetime = (string)reader["calcDatetime"];
                                //データベースから取得した重要フラグをHistoryのImportantFlgプロパティにint型にキャストして代入する
                                history.ImportantFlg = Convert.ToInt32(reader["importantFlg"]);
                                //データベースから取得した削除フラグをHistoryのDeleteFlgプロパティにint型にキャストして代入する
                                history.DeleteFlg = Convert.ToInt32(reader["DeleteFlg"]);
                                //データベースから取得した作成ユーザーをHistoryのCreateUserプロパティにstring型にキャストして代入する
                                history.CreateUser = (string)reader["createUser"];
                                //データベースから取得した作成日をHistoryのCreateDateTimeプロパティにDateTime型に変換して代入する
                                history.CreateDateTime = DateTime.Parse(reader["createDateTime"].ToString());
                                //更新ユーザーカラム値がDBNUllでない場合
                                if (!(reader["updateUser"].Equals(DBNull.Value)))
                                {
                                    //データベースから取得した更新ユーザーをHistoryのUpdateUserプロパティにstring型にキャストして代入する
                                    history.UpdateUser = (string)reader["updateUser"];
                                }
                                else
                                {
                                    //更新ユーザーに空文字を代入する
                                    history.UpdateUser = "";
                                }
                                //更新日時カラム値がDBNUllでない場合
                                if (!(reader["updateDateTime"].Equals(DBNull.Value)))
                                {
                                    //データベースから取得した更新日をHistoryのUpdateDateTimeプロパティにDateTime型に変換して代入する
                                    history.UpdateDateTime = DateTime.Parse(reader["updateDateTime"].ToString());
                                }
                                else
                                {
                                    //更新日にnullを代入する
                                    history.UpdateDateTime = null;
                                }
                                //Historyのインスタンスをリストに格納する
                                historyList.Add(history);
                            }
                        }
                    }
                }
                //DBコネクションを閉じる
                sqliteConnection.Close();
                // The connection is closed before mapping. The view-model list gets one entry per
                // collected row, in the same order.
                List<HistoryDataViewModel> historyDataViewModels = new List<HistoryDataViewModel>();
                for (int i = 0; historyList.Count > i; i++)
                {
                    HistoryDataViewModel historyModel = new HistoryDataViewModel();
                    historyModel.No = historyList[i].No;
                    historyModel.Formula = historyList[i].Formula;
                    historyModel.Answer = historyList[i].Answer;
                    historyModel.ErrorFlg = historyList[i].ErrorFlg;
                    historyModel.CalcDatetime = historyList[i].CalcDatetime;
                    // Only 0 maps to false; any other stored value, such as 2, shows as important.
                    if(historyList[i].ImportantFlg == 0)
                    {
                        historyModel.ImportantFlg = false;
                    }
                    else
                    {
                        historyModel.ImportantFlg = true;
                    }
                    historyDataViewModels.Add(historyModel);
                }
                // A search that matches nothing returns an empty list.
                return historyDataViewModels;
            }
                
        }
        /// <summary>
        /// 履歴データ取り込み処理を行う
        /// </summary>
        /// <param name="history"></param>
        public void ImportHistory(HistoryModel history)
        {
            // Only maxHistory.No is used later in this method; the other fields are filled from
            // the newest row but not read afterwards.
            HistoryModel maxHistory = new HistoryModel();
            //データベース接続テキストを定義する
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            //作成ユーザーは設定ファイルからユーザー名を取得して設定する
            SettingLogic settingLogic = new SettingLogic();
            // The user name is read once, before any database work, and is stored as createUser of
            // the new row.
            string userName = settingLogic.GetUserName();
            //取り込み履歴テーブルの項番の最大値を取得する
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    // Ordering by no descending with LIMIT 1 returns the row with the largest
                    // number. Logically deleted rows are included, so a flagged row still counts
                    // toward the maximum and its number is not handed out again here.
                    command.CommandText = "select no,formula,answer,errorFlg,calcDatetime,importantFlg,DeleteFlg,createUser,createDateTime,updateUser,updateDateTime from history ORDER BY no DESC LIMIT 1";
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        // The result of Read is not checked; HasRows decides instead. On an empty
                        // table No stays 0, so the first imported row gets number 1.
                        reader.Read();
                        if (reader.HasRows)
                        {
                            //データベースから取得した項番をHistoryのNoプロパティにint型にキャストして代入する
                            maxHistory.No = Convert.ToInt32(reader["no"]);
                            //データベースから取得した数式をHistoryのFormulaプロパティにstring型にキャストして代入する
                            maxHistory.Formula = (string)reader["formula"];
                            //データベースから取得した答えをHistoryのAnswerプロパティにstring型にキャストして代入する
                            maxHistory.Answer = (string)reader["answer"];
                            //データベースから取得したエラーフラグをHistoryのErrorFlgプロパティにint型にキャストして代入する
                            maxHistory.ErrorFlg = Convert.ToInt32(reader["errorFlg"]);
                            //データベースから取得した日付をHistoryのCalcDatetimeプロパティにstring型にキャストして代入する
                            maxHistory.CalcDatetime = (string)reader["calcDatetime"];
                            //データベースから取得した重要フラグをHistoryのImportantFlgプロパティにint型にキャストして代入する
                            maxHistory.ImportantFlg = Convert.ToInt32(reader["importantFlg"]);
                            //データベースから取得した削除フラグをHistoryのDeleteFlgプロパティにint型にキャストして代入する
                            maxHistory.DeleteFlg = Convert.ToInt32(reader["DeleteFlg"]);
                            //データベースから取得した作成ユーザーをHistoryのCreateUserプロパティにstring型にキャストして代入する
                            maxHistory.CreateUser = (string)reader["createUser"];
                            //データベースから取得した作成日をHistoryのCreateDateTimeプロパティにDateTime型に変換して代入する
                            maxHistory.CreateDateTime = DateTime.Parse(reader["createDateTime"].ToString());
                            //更新ユーザーカラム値がDBNUllでない場合
                            if (!(reader["updateUser"].Equals(DBNull.Value)))
                            {
                                //データベースから取得した更新ユーザーをHistoryのUpdateUserプロパティにstring型にキャストして代入する
                                maxHistory.UpdateUser = (string)reader["updateUser"];
                            }
                            else
                            {
                                //更新ユーザーに空文字を代入する
                                maxHistory.UpdateUser = "";
                            }
                            //更新日時カラム値がDBNUllでない場合
                            if (!(reader["updateDateTime"].Equals(DBNull.Value)))
                            {
                                //データベースから取得した更新日をHistoryのUpdateDateTimeプロパティにDateTime型に変換して代入する
                                maxHistory.UpdateDateTime = DateTime.Parse(reader["updateDateTime"].ToString());
                            }
                            else
                            {
                                //更新日にnullを代入する
                                maxHistory.UpdateDateTime = null;
                            }
                        }
                        else
                        {
                            //取得したデータがない場合は0でNoに設定する
                            maxHistory.No = 0;
                        }
                        
                    }
                }
            }

            //DBコネクションオブジェクトを作成する
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                //コネクションを開く
                connection.Open();
                // The insert runs on a second connection after the first has been disposed, and no
                // transaction spans the max lookup and this insert. If the highest existing no is
                // 41, @no below becomes 42.
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    //Sqlite接続を確立する
                    command.Connection = connection;
                    //SQL文を挿入する
                    command.CommandText = "insert into history(no, formula, answer, errorFlg, calcDatetime, importantFlg, deleteFlg, createUser, createDateTime, updateUser, updateDateTime) values(@no, @formula, @answer, @errorFlg, @calcDateTime, @importantFlg, @deleteFlg, @createUser, @createDateTime, @updateUser, @updateDateTime)";
                    //項番の最大値に1を加えた値を項番として設定する
                    command.Parameters.Add(new SqliteParameter("@no", maxHistory.No + 1));
                    //取り込み履歴データの計算式をカラム値として設定する
                    command.Parameters.Add(new SqliteParameter("@formula", history.Formula));
                    //取り込み履歴データの答えをカラム値として設定する
                    command.Parameters.Add(new SqliteParameter("@answer", history.Answer));
                    //エラーフラグは0(正常)をカラム値として設定する
                    command.Parameters.Add(new SqliteParameter("@errorFlg", DbType.Int32) { Value = 0 });
                    //現在の日時をカラム値として設定する
                    command.Parameters.Add(new SqliteParameter("@calcDateTime", DateTime.Now));
                    //重要フラグは0(false)を設定する
                    command.Parameters.Add(new SqliteParameter("@importantFlg", DbType.Int32) { Value = 0 });
                    //削除フラグは0を設定する
                    command.Parameters.Add(new SqliteParameter("@deleteFlg", DbType.Int32) { Value = 0 });
                    // The name read from SettingLogic at the start becomes the creator. Only
                    // Formula and Answer come from the incoming history object. calcDateTime and
                    // createDateTime both take the import moment from DateTime.Now, and errorFlg,
                    // importantFlg and deleteFlg always start at 0.
                    command.Parameters.Add(new SqliteParameter("@createUser", userName));
                    //現在の日時をカラム値として設定する
                    command.Parameters.Add(new SqliteParameter("@createDateTime", DateTime.Now));
                    //更新ユーザーは初期設定時はNULLを設定する
                    command.Parameters.Add(new SqliteParameter("@updateUser", DBNull.Value));
                    //更新日時は初期設定時はNULLを設定する
                    command.Parameters.Add(new SqliteParameter("@updateDateTime", DBNull.Value));
                    //SQLを実行する
                    command.ExecuteNonQuery();
                }
                //コネクションを閉じる
                connection.Close();
            }
        }
        /// <summary>
        /// 履歴データ削除
        /// </summary>
        /// <param name="historyId"></param>
        /// <returns></returns>
        public bool DeleteHistory(long historyId, string userName)
        {
            // new MessageBoxResult() is the enum default, None. It stays None when the language
            // setting is neither japanese nor english, and because only No cancels, the update
            // then runs with no confirmation dialog.
            MessageBoxResult result = new MessageBoxResult();
            SettingLogic settingLogic = new SettingLogic();
            string setLanguage = settingLogic.GetLanguage();
            if (setLanguage == "japanese")
            {
                result = System.Windows.MessageBox.Show("項番" + historyId.ToString() + "番のデータを本当に削除しても良いですか？", "データ削除確認", MessageBoxButton.YesNo);
            }
            else if (setLanguage == "english")
            {
                result = System.Windows.MessageBox.Show("Are you sure you want to delete the data in item number " + historyId.ToString() + "?", "Confirm data deletion", MessageBoxButton.YesNo);
            }
            
            // Declining also returns true, so the return value shows only whether an exception
            // occurred, not whether a row was flagged.
            if (result == MessageBoxResult.No)
            {
                return true;
            }
            // Only the database work is inside try. A failure opening the file or running the
            // update is shown to the user and reported as false.
            try
            {

                //データベース接続テキストを定義する
                string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
                using (SqliteConnection connection = new SqliteConnection(connectionString))
                {
                    connection.Open();

                    using (SqliteCommand command = new SqliteCommand(connectionString))
                    {
                        command.Connection = connection;
                        // The row stays in the table with deleteFlg = 1 and records who changed it
                        // and when, using the userName the caller supplied. If no row has this no,
                        // nothing changes and the method still returns true.
                        command.CommandText = "update history set deleteFlg = 1, updateUser = @user, updateDateTime = @datetime where no = @no";
                        command.Parameters.Add(new SqliteParameter("@no", historyId));
                        command.Parameters.Add(new SqliteParameter("@user", userName));
                        command.Parameters.Add(new SqliteParameter("@datetime", DateTime.Now));
                        command.ExecuteNonQuery();
                    }
                    connection.Close();
                    return true;
                }
            }
            catch (Exception e)
            {
                // The exception is not rethrown; its message is shown and false is returned.
                System.Windows.MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 重要フラグのチェックボックスチェック選択時に選択したデータの項番テーブルの重要フラグを更新する
        /// </summary>
        /// <param name="historyId"></param>
        /// <param name="checkBoxChecked"></param>
        /// <returns></returns>
        public bool HistoryChecked(long historyId,bool checkBoxChecked)
        {
            // Sets importantFlg to 1 for a checked box and 0 for an unchecked one on the row
            // numbered historyId, and records the settings user name and the current time as the
            // updater. It returns true after the update even when no row matched, and false after
            // showing the message of any exception.
            try
            {

                //データベース接続テキストを定義する
                string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
                using (SqliteConnection connection = new SqliteConnection(connectionString))
                {
                    connection.Open();

                    using (SqliteCommand command = new SqliteCommand(connectionString))
                    {
                        command.Connection = connection;
                        SettingLogic settingLogic = new SettingLogic();
                        // The two statements differ only in the literal flag value, so the
                        // parameters added below apply to either one.
                        if (checkBoxChecked)
                        {
                            command.CommandText = "update history set importantFlg = 1, updateUser = @user, updateDateTime = @datetime where no = @no";
                        }
                        else
                        {
                            command.CommandText = "update history set importantFlg = 0, updateUser = @user, updateDateTime = @datetime where no = @no";
                        }
                        command.Parameters.Add(new SqliteParameter("@no", historyId));
                        // The user name is read from settings here, whereas DeleteHistory receives
                        // it from its caller.
                        command.Parameters.Add(new SqliteParameter("@user", settingLogic.GetUserName()));
                        command.Parameters.Add(new SqliteParameter("@datetime", DateTime.Now));
                        command.ExecuteNonQuery();
                    }
                    connection.Close();
                    return true;
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
                return false;
            }
        }
    }
}
