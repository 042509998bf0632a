/*
 * Reads a tab-separated file written by TsvExportWindow, previews its rows in one of two grids and
 * stores the rows the user checks. selectFileBtn_Click parses the whole file. Depending on the tag
 * on the first line, it fills and shows either the custom formula grid or the constant grid and
 * hides the other. importBtn_Click and CheckBox_Click choose which list to work on only by which
 * grid is visible, so that visibility is the state the handlers share. Importing depends on a file
 * having been loaded first; until then both grids are hidden and nothing is saved.
 */
using SCalc.Logic;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.TextFormatting;

namespace SCalc.Window
{
    /// <summary>
    /// TsvImportWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class TsvImportWindow : System.Windows.Window
    {
        public TsvImportWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SettingLogic setting = new SettingLogic();
            string language = setting.GetLanguage();
            // Only "japanese" and "english" set the captions; any other value leaves the title,
            // label and buttons without text.
            if (language == "japanese")
            {
                this.Title = "ファイル読み込み画面";
                this.importDataLabel.Content = "読み込むファイルを指定してください。";
                this.selectFileBtn.Content = "選択";
                this.importBtn.Content = "読み込み";
            }
            else if (language == "english")
            {
                this.Title = "FileImportWindow";
                this.importDataLabel.Content = "Please specify the file to read.";
                this.selectFileBtn.Content = "select";
                this.importBtn.Content = "import";
            }
         }

        private void selectFileBtn_Click(object sender, RoutedEventArgs e)
        {
            string selectFileName = "";
            string item = "";

            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

            // デフォルトの拡張子を.tsvに設定
            dialog.DefaultExt = ".tsv";

            // フィルターを設定
            dialog.Filter = "TSV files (*.tsv)|*.tsv";

            SettingLogic setting = new SettingLogic();
            string language = setting.GetLanguage();
           
            // 開くダイアログの表示とダイアログの結果がTrueなら以下を処理
            if (dialog.ShowDialog() == true)
            {
                // 選択ファイルのフルパスを取得
                selectFileName = dialog.FileName;
            }
            else
            {
                // Cancelling keeps the previous file path and grid contents as they were.
                return;
            }

            // 画面反映用のファイル名表示ボックスに選択されたファイルのフルパスを反映
            this.selectedFiles.Text = selectFileName;

            // 選択ファイルの中身を読み込む
            using (System.IO.StreamReader r = new System.IO.StreamReader(selectFileName))
            {
                // The text is split on CR LF only. Split always returns at least one element, so
                // strLines[0] exists even for an empty file. A file with bare LF line ends becomes
                // a single element that matches neither tag, so the grids stay as they were.
                item = r.ReadToEnd();
            }

            // 読み込んだ内容を改行ごとに分割
            string[] strLines = item.Split("\r\n");

            // 先頭の行がcustomの場合、カスタム関数テーブルのデータと認識
            if (strLines[0].ToString() == "custom")
            {
                // カスタム関数登録のデータグリッドのみ表示
                this.InsertCustomGrid.Visibility = Visibility.Visible;
                // Hiding the other grid is required: importBtn_Click and CheckBox_Click test
                // IsVisible to decide which list to read, so only one grid may be visible at a
                // time.
                this.InsertConstantGrid.Visibility = Visibility.Hidden;

                // インサート用のカスタム関数のリストを宣言
                List<ViewModel.CustomViewModel> insertCustomViewModelList = new List<ViewModel.CustomViewModel>();

                // 分割した読み込みデータを改行ごとに処理
                int rowIndex = 0;

                // rowIndex only marks the tag line at position 0. Blank elements, including the
                // empty one after the final CR LF, produce no row. For example,
                // "custom\r\nA\r\nB\r\n" splits into "custom", "A", "B" and "", which yields two
                // rows.
                foreach(string row in strLines)
                {
                    if (rowIndex == 0)
                    {
                        // 先頭行は区分の情報なので、インクリメントして処理を抜ける
                        rowIndex++;
                    }
                    else if (row == "")
                    {
                        // 行の文字列がからの場合処理を飛ばす
                        rowIndex++;
                    }
                    else
                    {
                        // インサート用のカスタム関数データを宣言
                        ViewModel.CustomViewModel insertCustomViewModel = new ViewModel.CustomViewModel();
                        // 分割した行をタブごとに分割して配列に格納
                        string[] rowArray = row.Split("\t");

                        // Fields are read by their export position, and AddCheck stays false, so
                        // every row starts unchecked. A row with fewer than six fields, a
                        // non-numeric flag or an unreadable date empties the grid and ends the
                        // handler with a message.
                        try
                        {
                            insertCustomViewModel.FormulaName = rowArray[0];
                            insertCustomViewModel.Formula = rowArray[1];
                            insertCustomViewModel.Explanation = rowArray[2];
                            insertCustomViewModel.DeleteFlg = int.Parse(rowArray[3]);
                            insertCustomViewModel.CreateUser = rowArray[4];
                            // DateTime.Parse uses the current culture, so it matches what
                            // DateTime.ToString wrote on export only when both run under the same
                            // culture.
                            insertCustomViewModel.CreateDateTime = DateTime.Parse(rowArray[5]);
                        }
                        catch (Exception)
                        {
                            this.InsertCustomGrid.ItemsSource = null;
                            MessageBox.Show(language == "english" ? "The file could not be read." : "ファイルを読み込めませんでした。");
                            return;
                        }

                        // リストに1行分の情報を挿入
                        insertCustomViewModelList.Add(insertCustomViewModel);
                        rowIndex++;
                    }
                }
                // リストの情報をデータグリッドに表示
                this.InsertCustomGrid.ItemsSource = insertCustomViewModelList;
            }
            // 先頭の行がconstantの場合、定数テーブルのデータと認識
            else if (strLines[0].ToString() == "constant")
            {
                // 定数登録のデータグリッドのみ表示
                this.InsertCustomGrid.Visibility = Visibility.Hidden;
                // Only the constant grid stays visible, so later handlers work on constants.
                this.InsertConstantGrid.Visibility = Visibility.Visible;

                // インサート用の定数のリストを宣言
                List<ViewModel.ConstantViewModel> insertConstantViewModelList = new List<ViewModel.ConstantViewModel>();

                // 分割した読み込みデータを改行ごとに処理
                int rowIndex = 0;

                foreach (string row in strLines)
                {
                    if (rowIndex == 0)
                    {
                        // 先頭行は区分の情報なので、インクリメントして処理を抜ける
                        rowIndex++;
                    }
                    else if (row == "")
                    {
                        // 行の文字列がからの場合処理を飛ばす
                        rowIndex++;
                    }
                    else
                    {
                        // インサート用の定数データを宣言
                        ViewModel.ConstantViewModel insertConstantViewModel = new ViewModel.ConstantViewModel();
                        // 分割した行をタブごとに分割して配列に格納
                        string[] rowArray = row.Split("\t");

                        // Constant rows need at least five fields; short or malformed rows are
                        // refused in the same way as in the custom branch.
                        try
                        {
                            insertConstantViewModel.ConstantName = rowArray[0];
                            insertConstantViewModel.ConstantValue = rowArray[1];
                            insertConstantViewModel.DeleteFlg = int.Parse(rowArray[2]);
                            insertConstantViewModel.CreateUser = rowArray[3];
                            insertConstantViewModel.CreateDateTime = DateTime.Parse(rowArray[4]);
                        }
                        catch (Exception)
                        {
                            this.InsertConstantGrid.ItemsSource = null;
                            MessageBox.Show(language == "english" ? "The file could not be read." : "ファイルを読み込めませんでした。");
                            return;
                        }

                        // リストに1行分の情報を挿入
                        insertConstantViewModelList.Add(insertConstantViewModel);
                        rowIndex++;
                    }
                }
                // リストの情報をデータグリッドに表示
                this.InsertConstantGrid.ItemsSource = insertConstantViewModelList;
            }
        }

        // 読み込み処理
        private void importBtn_Click(object sender, RoutedEventArgs e)
        {
            // insertCount counts only the checked rows handed to the logic classes. It stays 0
            // when nothing is checked or no grid is visible, and the message is shown in that case
            // too.
            int insertCount = 0;

            // カスタム関数のデータグリッドが表示されているかどうか
            if (this.InsertCustomGrid.IsVisible)
            {
                // 表示件数分繰り返し
                for (int gridIndex = 0; gridIndex <= this.InsertCustomGrid.Items.Count-1;  gridIndex++)
                {
                    // Items holds the CustomViewModel objects bound in selectFileBtn_Click, so the
                    // cast matches. AddCheck follows the checkbox because the cell binding is
                    // TwoWay with a PropertyChanged trigger.
                    ViewModel.CustomViewModel customViewModel = (ViewModel.CustomViewModel)this.InsertCustomGrid.Items[gridIndex];

                    // チェックボックスがオンになっていたらinsert処理を実行
                    if (customViewModel.AddCheck)
                    {
                        // 更新者情報取得（マスタより）
                        SettingLogic getUserNamLogic = new SettingLogic();
                        // The user name is fetched once for each checked row.
                        string userName = getUserNamLogic.GetUserName();

                        // 入力データをinsert
                        CustomLogic customLogic = new CustomLogic();
                        // Each checked row is passed in its own call, in grid order. The call gets
                        // the file's creator and creation time, the creation time turned back into
                        // culture-formatted text, then the current user name and the current time
                        // as text.
                        customLogic.AddCustomFormula(customViewModel.FormulaName,
                            customViewModel.Formula,
                            customViewModel.Explanation,
                            customViewModel.CreateUser,
                            customViewModel.CreateDateTime.ToString(),
                            userName,
                            System.DateTime.Now.ToString());
                        insertCount++;
                    }
                }

            }
            //　定数のデータグリッドが表示されているかどうか
            else if (this.InsertConstantGrid.IsVisible)
            {
                // 表示件数文繰り返し
                for (int gridIndex = 0; gridIndex <= this.InsertConstantGrid.Items.Count-1;  gridIndex++)
                {
                    ViewModel.ConstantViewModel constantViewModel = (ViewModel.ConstantViewModel)this.InsertConstantGrid.Items[gridIndex];

                    // チェックボックスがオンになっていたらinsert処理を実行
                    if (constantViewModel.AddCheck)
                    {
                        // 更新者情報取得（マスタより）
                        SettingLogic getUserNamLogic = new SettingLogic();
                        // Fetched once for each checked constant row.
                        string userName = getUserNamLogic.GetUserName();

                        // 入力データをinsert
                        ConstantLogic customLogic = new ConstantLogic();
                        // Same argument pattern as the custom branch, without an explanation
                        // field.
                        customLogic.AddConstant(constantViewModel.ConstantName,
                            constantViewModel.ConstantValue,
                            constantViewModel.CreateUser,
                            constantViewModel.CreateDateTime.ToString(),
                            userName,
                            System.DateTime.Now.ToString());
                        insertCount++;
                    }
                }
            }
            // The same message serves both branches; for example, three checked rows out of five
            // give a count of 3.
            MessageBox.Show(insertCount.ToString() + "件のデータを保存しました。");
        }

        // 全件取込みチェックボックスのイベント
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // ヘッダのチェックボックスのオンオフで取込みチェックを動作させる
            CheckBox headerCheckBox = sender as CheckBox;

            // Both grids attach this handler to their header checkbox, so sender is that header;
            // the as cast skips any sender that is not a CheckBox.
            if (headerCheckBox != null)
            {
                // IsChecked is a nullable bool, so an indeterminate state counts as unchecked.
                bool isChecked = headerCheckBox.IsChecked == true;

                // カスタム関数のデータグリッドのみ表示されているときの処理
                if (this.InsertCustomGrid.IsVisible)
                {
                    foreach (var item in this.InsertCustomGrid.Items)
                    {
                        // 型安全にキャスト
                        if (item is ViewModel.CustomViewModel row)
                        {
                            // CustomViewModel.AddCheck is a plain auto-property that raises no
                            // change notice, so the row checkboxes show the new value only after
                            // Items.Refresh regenerates them.
                            row.AddCheck = isChecked;
                        }
                    }

                    // 取込みチェックボックスの描画を更新
                    this.InsertCustomGrid.Items.Refresh();
                }
                // 定数のデータグリッドのみ表示されているときの処理
                else
                {
                    // Runs whenever the custom grid is not visible; if no constant file has been
                    // loaded, Items is empty and the loop does nothing.
                    foreach (var item in this.InsertConstantGrid.Items)
                    {
                        // 型安全にキャスト
                        if (item is ViewModel.ConstantViewModel row)
                        {
                            row.AddCheck = isChecked;
                        }
                    }

                    // 取込みチェックボックスの描画を更新
                    this.InsertConstantGrid.Items.Refresh();
                }
            }
        }
    }
}
