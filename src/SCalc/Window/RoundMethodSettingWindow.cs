/*
 * Edits the stored rounding method and the number of rounding digits. The constructor localizes
 * the labels and combo items, then preselects the stored method code and shows the stored digit
 * count. Registering parses the digits, saves both values through SettingLogic and closes.
 * Window_Closed ends the whole application unless closing or closingForMainwindow was set first.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using SCalc.Logic;

namespace SCalc.Window;

public partial class RoundMethodSettingWindow : System.Windows.Window
{
    /// <summary>
    /// 直接画面を閉じるための判定項目
    /// </summary>
    public bool closing;
    
    /// <summary>
    /// メイン画面による画面を閉じる操作時の判定項目
    /// </summary>
    public bool closingForMainwindow;
    
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public RoundMethodSettingWindow()
    {
        InitializeComponent();

        //DBから現在の設定言語を取得
        SettingLogic logic = new SettingLogic();
        string langege = logic.GetLanguage();
        //画面の文字列の言語化
        //日本語
        if (langege == "japanese")
        {
            // Both language branches fill the combo with items in the same order, so index 0, 1
            // and 2 mean the same method in either language.
            this.Title = "丸め設定画面";
            this.content.Text = "小数点以下の丸め方法と丸め桁数を指定してください。";
            this.roundingMethodLabel.Content = "丸め方法";
            this.numOfRoundingDigitsLabel.Content = "丸め桁数";
            this.UpdateRoundMethodButton.Content = "登録";
            ObservableCollection<string> roundingItems = new ObservableCollection<string>
            {
                "四捨五入",
                "切り上げ",
                "切り捨て"
            };
            this.roundingMethodCombo.ItemsSource = roundingItems;
        }
        //英語
        else if (langege == "english")
        {
            this.Title = "RoundMethodSettingWindow";
            this.content.Text = "Please specify the rounding method and number of digits below the decimal point.";
            this.roundingMethodLabel.Content = "rounding method";
            this.numOfRoundingDigitsLabel.Content = "number of rounding digits";
            this.UpdateRoundMethodButton.Content = "entry";
            ObservableCollection<string> roundingItems = new ObservableCollection<string>
            {
                "RoundingOff",
                "RoundUp",
                "RoundDown"
            };
            this.roundingMethodCombo.ItemsSource = roundingItems;
        }
        // num receives the stored rounding method code and digit receives the digit count, both as
        // strings.
        string num = logic.GetRoundingMethod();
        string digit = logic.GetNumOfRoundDigits();
        //デフォルト項目の設定
        if (num == "0")
        {
            this.roundingMethodCombo.SelectedIndex = 0;
        }
        else if (num == "1")
        {
            this.roundingMethodCombo.SelectedIndex = 1;
        }
        else if (num == "2")
        {
            this.roundingMethodCombo.SelectedIndex = 2;
        }
        else
        {
            // Any code other than "0", "1" or "2" falls back to the first item.
            this.roundingMethodCombo.SelectedIndex = 0;
        }
        // The stored digit count is shown as it is and is only checked as an integer when
        // registering.
        this.numOfRoundingDigitsText.Text = digit;
    }

    /// <summary>
    /// 登録ボタン押下時のイベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UpdateRoundMethodButton_Click(object sender, RoutedEventArgs e)
    {
        //整数かどうかのチェック
        try
        {
            // int.Parse throws on empty, non-numeric or out-of-range text such as "2.5" or "abc".
            // The parse runs before any update, so on such input nothing is saved and the catch
            // shows the integer prompt.
            int num_int = int.Parse(this.numOfRoundingDigitsText.Text);
            // The selected index is saved as the method code, so indexes 0, 1 and 2 round-trip
            // with the "0", "1" and "2" codes the constructor maps back.
            string num = this.roundingMethodCombo.SelectedIndex.ToString();
            //DBの更新
            SettingLogic logic = new SettingLogic();
            logic.UpdateRoundingMethod(num);
            logic.GetNumOfRoundDigits();
            // Saving num_int rather than the raw text normalizes it: " 03" parses to 3 and is
            // stored as "3". Negative values such as "-2" parse and are accepted.
            logic.UpdateNumOfRoundDigits(num_int.ToString());
            //DBから現在の設定言語を取得
            string langege = logic.GetLanguage();
            //日本語
            if (langege == "japanese")
            {
                MessageBox.Show("データ登録を正常に行いました。" + Environment.NewLine + "登録画面をクローズします。", "データ登録完了", MessageBoxButton.OK);
            }
            //英語
            else if (langege == "english")
            {
                MessageBox.Show("Data registration completed successfully." + Environment.NewLine + "The registration screen will be closed.",
                    "Data registration complete", MessageBoxButton.OK);
            }

            //設定画面のClose処理時メインウインドウを操作可能にする。
            closing = true;
            // closing is set before Close so that Window_Closed sees it and does not shut the
            // application down.
            Close();
        }
        catch (Exception)
        {
            //DBから現在の設定言語を取得
            SettingLogic logic = new SettingLogic();
            // A new SettingLogic is created because the instance declared inside the try block is
            // out of scope here.
            string langege = logic.GetLanguage();
            //日本語
            if (langege == "japanese")
            {
                MessageBox.Show("丸め桁数には整数を入力してください。");
            }
            //英語
            else if (langege == "english")
            {
                MessageBox.Show("Please enter an integer for the number of rounding digits.");
            }
        }
    }

    /// <summary>
    /// 画面を閉じた際のイベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_Closed(object sender, EventArgs e)
    {
        //メインウインドウから表示時以外のとき設定画面を閉じたら、アプリケーションを終了する。
        if (!closing && !closingForMainwindow)
        {
            // Within this class, closing becomes true only after a successful registration, and
            // closingForMainwindow is never set. Closing the window any other way with both flags
            // false ends the application.
            Application.Current.Shutdown();
        }
    }
}
