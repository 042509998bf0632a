/*
 * Sets captions from the saved language, then opens an import or export window and hides itself.
 * Both buttons subscribe the same Window_Close handler to the child's Closed event, which shows
 * this dialog again.
 */
using SCalc.Logic;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SCalc.Window
{
    /// <summary>
    /// TransSelectWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class TransSelectWindow : System.Windows.Window
    {
        public TransSelectWindow()
        {
            InitializeComponent();
            SettingLogic settingLogic = new();

            // Only "japanese" and "english" are matched; any other value leaves the Japanese
            // defaults from the XAML in place.
            string lang = settingLogic.GetLanguage();
            if (lang == "japanese")
            {
                ImportBtn.Content = "入力";
                ExportBtn.Content = "出力";
                content.Text = "行いたい処理を選択してください。";

                this.Title = "ファイル処理選択";
            }
            else if (lang == "english")
            {
                ImportBtn.Content = "Import";
                ExportBtn.Content = "Export";
                content.Text = "Please select the process you want to perform.";

                this.Title = "FileProcessingSelection";
            }
        }

        private void ImportBtn_Click(object sender, RoutedEventArgs e)
        {
            var transWindow = new TsvImportWindow();
            transWindow.Closed += Window_Close;
            this.Hide();
            // ShowDialog blocks until the import window closes, while Show in the export handler
            // returns at once.
            transWindow.ShowDialog();
        }

        private void ExportBtn_Click(object sender, RoutedEventArgs e)
        {
            var transWindow = new TsvExportWindow();
            transWindow.Closed += Window_Close;
            this.Hide();
            transWindow.Show();
        }

        private void Window_Close(object sender, EventArgs e)
        {
            var win = sender as System.Windows.Window;
            if (win != null)
            {
                // Unsubscribing means each child window restores this dialog only once, and the
                // closed child no longer keeps a reference to this dialog's handler.
                win.Closed -= Window_Close;
                this.Show();
            }
        }
    }
}
