/*
 * Sets the special-thanks window's title and text from the language setting when it loads. Only
 * "japanese" and "english" are handled. The title is the same in both, so only thanksText differs
 * between them, and any other setting leaves the markup's text.
 */
using SCalc.Logic;
using System.Windows;

namespace SCalc.Window
{
    public partial class SpecialThanksDisplayWindow : System.Windows.Window
    {
        public SpecialThanksDisplayWindow()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // コンストラクタ宣言
            SCalc.Logic.SettingLogic settingLogic = new SCalc.Logic.SettingLogic();

            // 言語設定の取得
            string language = settingLogic.GetLanguage();

            if (language == "japanese")
            {

                this.Title = "special thanks";

                // The two sentences are joined without Environment.NewLine, so the text is a
                // single paragraph.
                this.thanksText.Text
                    = "本システムの開発において、xFuncライブラリの機能に大いに支えられました。"
                        + "この場をお借りし、素晴らしいライブラリを提供してくださった開発者の皆様へ心より感謝申し上げます。";
            }
            else if (language == "english")
            {

                this.Title = "special thanks";

                // In English a trailing space separates the two sentences; the Japanese text needs
                // none.
                this.thanksText.Text
                    = "During the development of this system, we were greatly supported by the functionality of the xFunc library. "
                        + "We would like to take this opportunity to express our sincere gratitude to all the developers who have provided wonderful libraries.";

            }
        }
    }
}
