/*
 * Shows a small prompt for a variable name, with its labels set from the stored language. OK
 * copies the text box into InputText and reports true through DialogResult. Cancel reports false
 * and leaves InputText untouched.
 */
using System.Windows;
using System.Windows.Controls;
using SCalc.Logic;

namespace SCalc.Window;

public partial class InputDialog : System.Windows.Window
{
    /// <summary>
    /// InputDialogが開かれている時、メインウインドウを操作できないようにする変数
    /// </summary>
    public bool closing;
    
    /// <summary>
    /// 入力テキストボックスから取得した文字列
    /// </summary>
    public string InputText { get; set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public InputDialog()
    {
        InitializeComponent();

        //DBから現在の設定言語を取得
        SettingLogic logic = new SettingLogic();
        // Only the values "japanese" and "english" change the texts; any other stored value keeps
        // the strings defined in the XAML.
        string langege = logic.GetLanguage();
        //画面の文字列の言語化
        //日本語
        if (langege == "japanese")
        {
            this.MessageLabel.Content = "変数名を入力してください。";
            this.CancelButton.Content = "キャンセル";
            this.Title = "変数名を入力";
        }
        //英語
        else if (langege == "english")
        {
            this.MessageLabel.Content = "Please enter a variable name.";
            this.CancelButton.Content = "Cancel";
            this.Title = "Enter variable name";
        }

        // closing is set to true here in every case and is not read anywhere in this class.
        closing = true;
    }
    
    /// <summary>
    /// OKボタンを押したときのイベント
    /// </summary>
    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
        //テキストボックスに入力した内容をInputTextプロパティに格納
        InputText = InputTextBox.Text;
        // InputText is assigned before DialogResult, so it is already filled when the true result
        // reaches the caller.
        DialogResult = true;
        //親ウインドウの変数入力に結果を渡して画面を閉じる。
        Close();
    }

    /// <summary>
    /// キャンセルボタンを押したときのイベント
    /// </summary>
    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        // InputText is not touched on cancel, so it keeps whatever value it held before.
        DialogResult = false;
        //親ウインドウの変数入力に結果を渡して画面を閉じる。
        Close();
    }
}
