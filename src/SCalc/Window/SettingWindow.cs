/*
 * Lets the user choose the interface language and saves it through SettingLogic. The constructor
 * localizes the labels and preselects the stored language. The register button asks for
 * confirmation, saves the choice, reports success and closes. Window_Closed ends the application
 * only when both public flags are false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SCalc.Logic;

namespace SCalc.Window;

public partial class SettingWindow : System.Windows.Window
{
    /// <summary>
    /// 直接画面を閉じるための判定項目
    /// </summary>
    public bool closingFlg;
    
    /// <summary>
    /// メイン画面による画面を閉じる操作時の判定項目
    /// </summary>
    public bool closingForMainwindow;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SettingWindow()
    {
        InitializeComponent();

        //コンボボックスにの項目を設定
        string[] warnings = {"日本語", "English"};
        // The choices are fixed in both languages. Their order matches the index checks in
        // updateLanguageButton_Click: 0 is "japanese" and 1 is "english".
        this.languageCombo.ItemsSource = warnings;

        //DBから現在の設定言語を取得
        SettingLogic logic = new SettingLogic();
        string langege = logic.GetLanguage();
        //画面の文字列の言語化
        //日本語
        if (langege == "japanese")
        {
            this.messageLabel.Content = "変更する言語を選択してください。";
            this.updateLanguageButton.Content = "登録";
            this.languageCombo.SelectedIndex = 0;
            this.Title = "言語設定";
        }
        //英語
        else if (langege == "english")
        {
            this.messageLabel.Content = "Select the language you want to change.";
            this.updateLanguageButton.Content = "Registration";
            this.languageCombo.SelectedIndex = 1;
            this.Title = "Setting language";
        }
        
        // closingFlg is true from construction on and is never cleared in this class. The shutdown
        // in Window_Closed therefore depends on the flags being set from outside.
        closingFlg = true;
    }

    /// <summary>
    /// 「登録」ボタン押下時のイベント
    /// </summary>
    private void updateLanguageButton_Click(object sender, RoutedEventArgs e)
    {
        //コンボボックスプルダウンから選択したインデックス
        int index = this.languageCombo.SelectedIndex;

        //言語データの登録
        SettingLogic logic = new SettingLogic();
        
        //日本語
        MessageBoxResult result = MessageBoxResult.No;
        // The confirmation is worded in the language being chosen, not the current setting. For
        // example, picking English while the stored value is "japanese" asks in English.
        if (index == 0)
        {
            result = MessageBox.Show("言語を更新してもよろしいですか？", "データ登録確認", MessageBoxButton.OKCancel);
        }
        //英語
        else if (index == 1)
        {
            result = MessageBox.Show("Are you sure you want to update the language?", "Data registration confirmation.",
                MessageBoxButton.OKCancel);
        }
        //ユーザーがOKをした時DBの値を更新
        if (result == MessageBoxResult.OK)
        {
            //日本語
            if (index == 0)
            {
                logic.UpdateLanguage("japanese");
            }
            //英語
            else if (index == 1)
            {
                logic.UpdateLanguage("english");
            }
        }
        //キャンセル時は登録せずに画面に戻る
        else if (result == MessageBoxResult.Cancel)
        {
            // Cancel returns with the window still open and nothing saved.
            return;
        }
        //日本語
        if (index == 0)
        {
            MessageBox.Show("データ登録を正常に行いました。" + Environment.NewLine + "登録画面をクローズします。",
                "データ登録完了", MessageBoxButton.OK);
        }
        //英語
        else if (index == 1)
        {
            MessageBox.Show("Data registration completed successfully." + Environment.NewLine + "The registration screen will be closed.",
                "Data registration complete", MessageBoxButton.OK);
        }

        //設定画面のClose処理時メインウインドウを操作可能にする。
        closingFlg = true;
        // With no item selected (index -1), result stays No. Nothing is saved and no message is
        // shown, yet the window still closes here.
        Close();
    }

    /// <summary>
    /// 言語設定画面を閉じた時のイベント
    /// </summary>
    private void Window_Closed(object sender, EventArgs e)
    {
        //メインウインドウから表示時以外のとき設定画面を閉じたら、アプリケーションを終了する。
        if (!closingFlg && !closingForMainwindow)
        {
            // Shutdown happens only if outside code has cleared closingFlg and
            // closingForMainwindow is false.
            Application.Current.Shutdown();
        }
    }
}
