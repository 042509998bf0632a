/*
 * Records search conditions, each a formula text, an answer text and an importance flag, in the
 * SQLite table searchHistory, using the same relative database file as the history code.
 * InsertSearchHistory turns the importance bool into 0 or 1 and looks up the highest existing no.
 * It then inserts the conditions under the next number, with the user name from SettingLogic as
 * creator, using two separate connections in sequence. GetSearchHistory reads every stored row
 * back into SearchHistoryModel objects, turning a NULL updateUser into an empty string and a NULL
 * updateDateTime into null.
 */
using Microsoft.Data.Sqlite;
using SCalc.Model;
using SCalc.ViewModel;

namespace SCalc.Logic
{
    /// <summary>
    /// クラス名:SearchHistoryLogic
    /// 検索履歴Logic
    /// </summary>
    public class SearchHistoryLogic
    {
        /// <summary>
        /// 検索履歴に登録する
        /// </summary>
        /// <param name="searchFormulaString"></param>
        /// <param name="searchAnswerString"></param>
        /// <param name="searchImportantCheck"></param>
        public void InsertSearchHistory(string searchFormulaString,string searchAnswerString,bool searchImportantCheck)
        {
            // The bool is stored as an integer: true becomes 1 and false stays 0.
            int importantCheck = 0;
            if(searchImportantCheck == true)
            {
                importantCheck = 1;
            }
            //SearchHistoryをインスタンス化
            SearchHistoryModel searchHistory = new SearchHistoryModel();
            //データベース接続テキストを定義する
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            //設定ファイルからユーザー名を取得する
            SettingLogic settingLogic = new SettingLogic();
            // The user name is read from settings before any database work and is written as
            // createUser.
            string userName = settingLogic.GetUserName();
            //検索履歴テーブルの項番の最大値を取得する
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    command.Connection = connection;

                    // Descending order with LIMIT 1 yields the row with the highest no. Only its
                    // No is used afterwards, although every column is copied into searchHistory.
                    command.CommandText = "select no, searchFormula, searchAnswer, searchImportantCheck, createUser, createDateTime, updateUser, updateDateTime from searchHistory ORDER BY no DESC LIMIT 1";
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        // The result of Read is not checked; HasRows decides instead, and an empty
                        // table leaves No at 0 so the first entry is numbered 1. The string casts
                        // below throw if searchFormula, searchAnswer or createUser is NULL in that
                        // row, and createDateTime must be text DateTime.Parse accepts.
                        reader.Read();
                        if (reader.HasRows)
                        {
                            //データベースから取得した項番をsearchHistoryのNoプロパティにint型にキャストして代入する
                            searchHistory.No = Convert.ToInt32(reader["no"]);
                            //データベースから取得した検索数式をsearchHistoryのSearchFormulaプロパティにstring型にキャストして代入する
                            searchHistory.SearchFormula = (string)reader["searchFormula"];
                            //データベースから取得した検索答えをsearchHistoryのSearchAnswerプロパティにstring型にキャストして代入する
                            searchHistory.SearchAnswer = (string)reader["searchAnswer"];
                            //データベースから取得した重要チェックをsearchHistoryのSearchImportantCheckプロパティにint型にキャストして代入する
                            searchHistory.SearchImportantCheck = Convert.ToInt32(reader["searchImportantCheck"]);
                            //データベースから取得した作成ユーザーをsearchHistoryのCreateUserプロパティにstring型にキャストして代入する
                            searchHistory.CreateUser = (string)reader["createUser"];
                            //データベースから取得した作成日をsearchHistoryのCreateDateTimeプロパティにDateTime型に変換して代入する
                            searchHistory.CreateDateTime = DateTime.Parse(reader["createDateTime"].ToString());
                            //更新ユーザーカラム値がDBNUllでない場合
                            if (!(reader["updateUser"].Equals(DBNull.Value)))
                            {
                                //データベースから取得した更新ユーザーをsearchHistoryのUpdateUserプロパティにstring型にキャストして代入する
                                searchHistory.UpdateUser = (string)reader["updateUser"];
                            }
                            else
                            {
                                //更新ユーザーに空文字を代入する
                                searchHistory.UpdateUser = "";
                            }
                            //更新日時カラム値がDBNUllでない場合
                            if (!(reader["updateDateTime"].Equals(DBNull.Value)))
                            {
                                //データベースから取得した更新日をsearchHistoryのUpdateDateTimeプロパティにDateTime型に変換して代入する
                                searchHistory.UpdateDateTime = DateTime.Parse(reader["updateDateTime"].ToString());
                            }
                            else
                            {
                                //更新日にnullを代入する
                                searchHistory.UpdateDateTime = null;
                            }
                        }
                        else
                        {
                            //取得したデータがない場合は0でNoに設定する
                            searchHistory.No = 0;
                        }

                    }
                }
            }

            //DBコネクションオブジェクトを作成する
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                //コネクションを開く
                connection.Open();
                // The insert uses a fresh connection after the lookup connection has been
                // disposed, and no transaction spans the two steps.
                using (SqliteCommand command = new SqliteCommand(connectionString))
                {
                    //Sqlite接続を確立する
                    command.Connection = connection;
                    //SQL文を挿入する
                    command.CommandText = "insert into searchHistory(no, searchFormula, searchAnswer, searchImportantCheck, createUser, createDateTime, updateUser, updateDateTime) values(@no, @searchFormula, @searchAnswer, @searchImportantCheck, @createUser, @createDateTime, @updateUser, @updateDateTime)";
                    // The next number is the maximum plus one: if the highest existing no is 7,
                    // the new row gets 8. The formula and answer strings are stored as passed,
                    // empty strings included.
                    command.Parameters.Add(new SqliteParameter("@no", searchHistory.No + 1));
                    //検索条件の計算式をカラム値として設定する
                    command.Parameters.Add(new SqliteParameter("@searchFormula", searchFormulaString));
                    //検索条件の答えをカラム値として設定する
                    command.Parameters.Add(new SqliteParameter("@searchAnswer", searchAnswerString));
                    //検索条件の重要フラグをカラム値として設定する
                    command.Parameters.Add(new SqliteParameter("@searchImportantCheck", importantCheck));
                    //作成ユーザーは設定ファイルから取得したユーザー名を設定する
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
        /// 検索履歴取得
        /// </summary>
        /// <returns></returns>
        public List<SearchHistoryModel> GetSearchHistory()
        {
            //SearchHistoryModelクラスのリストを生成する
            List<SearchHistoryModel> searchHistoryList = new List<SearchHistoryModel>();
            //データベース接続テキストを定義する
            string connectionString = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            //Sqliteの接続を確立する
            using (SqliteConnection sqliteConnection = new SqliteConnection(connectionString))
            {
                // Reads every row of searchHistory with no filter and no ORDER BY, so the list
                // order is whatever SQLite returns, and an empty table gives an empty list rather
                // than null.
                sqliteConnection.Open();
                using (SqliteCommand sqliteCommand = new SqliteCommand(connectionString))
                {
                    sqliteCommand.Connection = sqliteConnection;
                    sqliteCommand.CommandText = "select * from searchHistory";
                    // Each row is mapped the same way as the lookup in InsertSearchHistory.
                    // createDateTime and updateDateTime are parsed from their text with
                    // DateTime.Parse, so stored values must be parseable in the current culture. A
                    // NULL in searchFormula, searchAnswer or createUser makes the cast throw and
                    // ends the whole read.
                    using (SqliteDataReader sqliteDataReader = sqliteCommand.ExecuteReader())
                    {
                        //sqliteDataReaderの読み込みがからになるまで繰り返す
                        while (sqliteDataReader.Read())
                        {
                            //SearchHistoryModelクラスのインスタンスを生成する
                            SearchHistoryModel searchHistory = new SearchHistoryModel();
                            //searchHistoryのNoプロパティにデータベースの値からキャストして値を設定する
                            searchHistory.No = Convert.ToInt32(sqliteDataReader["no"]);
                            //searchHistoryのSearchFormulaプロパティにデータベースの値からキャストして値を設定する
                            searchHistory.SearchFormula = (string)sqliteDataReader["searchFormula"];
                            //searchHistoryのSearchAnswerプロパティにデータベースの値からキャストして値を設定する
                            searchHistory.SearchAnswer = (string)sqliteDataReader["searchAnswer"];
                            //searchHistoryのSearchImportantCheckプロパティにデータベースの値からキャストして値を設定する
                            searchHistory.SearchImportantCheck = Convert.ToInt32(sqliteDataReader["searchImportantCheck"]);
                            //searchHistoryのCreateUserプロパティにデータベースの値からキャストして値を設定する
                            searchHistory.CreateUser = (string)sqliteDataReader["createUser"];
                            //searchHistoryのCreateDateTimeプロパティにデータベースの値からキャストして値を設定する
                            searchHistory.CreateDateTime = DateTime.Parse(sqliteDataReader["createDateTime"].ToString());
                            //更新ユーザーカラム値がDBNUllでない場合
                            if (!(sqliteDataReader["updateUser"].Equals(DBNull.Value)))
                            {
                                //データベースから取得した更新ユーザーをsearchHistoryのUpdateUserプロパティにstring型にキャストして代入する
                                searchHistory.UpdateUser = (string)sqliteDataReader["updateUser"];
                            }
                            else
                            {
                                //更新ユーザーに空文字を代入する
                                searchHistory.UpdateUser = "";
                            }
                            //更新日時カラム値がDBNUllでない場合
                            if (!(sqliteDataReader["updateDateTime"].Equals(DBNull.Value)))
                            {
                                //データベースから取得した更新日をsearchHistoryのUpdateDateTimeプロパティにDateTime型に変換して代入する
                                searchHistory.UpdateDateTime = DateTime.Parse(sqliteDataReader["updateDateTime"].ToString());
                            }
                            else
                            {
                                //更新日にnullを代入する
                                searchHistory.UpdateDateTime = null;
                            }
                            //検索履歴をリストに追加する
                            searchHistoryList.Add(searchHistory);
                        }
                    }
                }
                // The connection is closed explicitly before returning; the using block would
                // dispose it anyway, including when the read throws.
                sqliteConnection.Close();
                return searchHistoryList;
            }
        }

    }
}
