/*
 * Shows the digit count used for random numbers and saves a new one through SettingLogic. On load
 * it localizes the captions and puts the stored count into the text box. The button asks for
 * confirmation, saves the typed text, reports completion and closes the window. The two public
 * flags closing and closingForMainwindow decide what Window_Closed does. After a save both are
 * true and the close passes quietly, while a close with both still false shuts down the whole
 * application.
 */
using SCalc.Logic;
using System;
using System.Windows;

namespace SCalc.Window
{
    /// <summary>
    /// DigitsOfRandomNumberWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class DigitsOfRandomNumberWindow : System.Windows.Window
    {
        // データ登録完了後に使用する変数
        public bool closing;
        /// <summary>
        /// When this is true while closing is still false, Window_Closed skips the shutdown. It is
        /// public, so code outside this window can set it.
        /// </summary>
        public bool closingForMainwindow;

        public DigitsOfRandomNumberWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 画面ロード時
        /// 「設定ファイルから乱数の桁数を取得し、テキストボックスへ表示する」
        /// </summary>
        /// <param name="sender">呼び出し元</param>
        /// <param name="e">イベント情報</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 言語設定の取得
            SCalc.Logic.SettingLogic settingLogic = new SCalc.Logic.SettingLogic();

            // Only "japanese" and "english" get captions; any other value leaves the markup's
            // title, label and button text.
            string language = settingLogic.GetLanguage();

            if (language == "japanese")
            {
                this.Title = "乱数桁設定画面";
                this.titleLabel.Content = "乱数で使用する桁数を設定してください。";
                this.addButton.Content = "登録";
            }
            else if (language == "english")
            {
                this.Title = "DigitsOfRandomNumberWindow";
                this.titleLabel.Content = "Please set the number of digits to be used for random numbers.";
                this.addButton.Content = "entry";
            }

            // 設定ファイルから入力されている桁数を取得
            string digitCount = settingLogic.getDigitCount();

            // 表示項目へ設定ファイルから取得した値を挿入
            this.digitCountText.Text = digitCount;

        }

        /// <summary>
        /// 登録ボタン押下時
        /// 「乱数の桁数を記録する」
        /// </summary>
        /// <param name="sender">呼び出し元</param>
        /// <param name="e">イベント情報</param>
        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            // コンストラクタ宣言
            MessageBoxResult messageBoxResult = new MessageBoxResult();

            SCalc.Logic.SettingLogic settingLogic = new SCalc.Logic.SettingLogic();

            string language = settingLogic.GetLanguage();

            if (language == "japanese")
            {
                // 確認メッセージ表示
                messageBoxResult = MessageBox.Show(this.digitCountText.Text + Environment.NewLine + "こちらの桁数で間違いないですか？", "データ登録確認", MessageBoxButton.OKCancel);
            }
            else if (language == "english")
            {
                // 確認メッセージ表示
                messageBoxResult = MessageBox.Show(this.digitCountText.Text + Environment.NewLine + "Are you sure this digitCount is correct?", "Data registration confirmation.", MessageBoxButton.OKCancel);
            }

            // Only OK saves, and it passes the box's text exactly as typed. Cancel, closing the
            // box, or a result still at None go to the else branch.
            if (messageBoxResult == MessageBoxResult.OK)
            {
                // 設定ファイルの桁数情報を画面で表示している桁数で更新する。
                settingLogic.updateDigitCount(this.digitCountText.Text);
            }
            else
            {
                // Returning here leaves both flags false and the window open, so the user can
                // correct the value and press the button again.
                if (language == "japanese")
                {
                    MessageBox.Show("データを再入力してください。");
                    return;
                }
                else if (language == "english")
                {
                    MessageBox.Show("Please re-enter your data.");
                    return;
                }
            }

            // The completion box offers OK and Cancel, but its result is ignored; the window
            // closes either way.
            if (language == "japanese")
            {
                // 完了メッセージ表示
                MessageBox.Show("データ登録を正常に行いました。"
                                                  + Environment.NewLine
                                                  + "登録画面をクローズします。", "データ登録完了", MessageBoxButton.OKCancel);
            }
            else if (language == "english")
            {
                // 完了メッセージ表示
                MessageBox.Show("Data registration completed successfully."
                                                  + Environment.NewLine
                                                  + "The registration screen will be closed.", "Data registration complete", MessageBoxButton.OKCancel);
            }


            // 画面クローズフラグ更新
            this.closing = true;
            // Both flags are set before Close, so Window_Closed sees closing as true and neither
            // shuts down the application nor calls Close itself.
            this.closingForMainwindow = true;
            // 画面クローズ
            this.Close();
        }

        /// <summary>
        /// 画面閉じた際
        /// 「登録完了前に閉じられた場合はアプリケーションを終了する」
        /// </summary>
        /// <param name="sender">呼び出し元</param>
        /// <param name="e">イベント情報</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // 登録完了後に閉じた場合は以下処理を行わないように対策
            if (this.closing == false && this.closingForMainwindow == false)
            {
                // アプリケーションを終了
                System.Windows.Application.Current.Shutdown();
            }
            else if (this.closing == false && this.closingForMainwindow == true)
            {
                // 画面クローズフラグ更新
                this.closing = true;
                // closing is set to true first, so a later run of Window_Closed cannot match
                // either condition again.
                this.closingForMainwindow = true;

                // 画面クローズ
                this.Close();
            }
        }
    }
}
