/*
 * Exports either all custom formulas or all constants to a tab-separated file that TsvImportWindow
 * can read back. Window_Loaded fills the combo box and captions from the language setting. The
 * order of the two items it adds fixes the index that selectButton_Click reads: 0 means custom
 * formulas and 1 means constants. The click handler asks for a target path first, then loads the
 * rows through CustomLogic or ConstantLogic. It writes a tag line followed by one line per row and
 * reports completion in the chosen language.
 */
using Microsoft.Win32;
using SCalc.Logic;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace SCalc.Window
{
    /// <summary>
    /// TsvExportWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class TsvExportWindow : System.Windows.Window
    {
        public TsvExportWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the values "japanese" and "english" are handled; any other value leaves the
            // captions and the combo box empty.
            SettingLogic setting = new SettingLogic();
            string language = setting.GetLanguage();

            if (language == "japanese")
            {
                this.exportDataLabel.Content = "書き出すデータを選択してください。";
                this.selectTable.Items.Add("カスタム関数");
                this.selectTable.Items.Add("定数");
                this.Title = "ファイル書き出し画面";
                this.selectButton.Content = "出力";
            }
            else if (language == "english")
            {
                this.exportDataLabel.Content = "Please select the data to export.";
                this.selectTable.Items.Add("customFormulaItem");
                this.selectTable.Items.Add("constantItem");
                this.selectButton.Content = "export";
                this.Title = "FileExportWindow";
            }
        }

        private void selectButton_Click(object sender, RoutedEventArgs e)
        {
            // The index is compared as text below; with no item picked it is "-1", so the dialog
            // still opens but neither branch runs and no file is written.
            string selectIndex = this.selectTable.SelectedIndex.ToString();
            string fName = "";

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "TSV files (*.tsv)|*.tsv";
            dialog.RestoreDirectory = true;

            // ShowDialog returns a nullable bool, so cancelling or closing the dialog leaves the
            // method before any data is read.
            if (dialog.ShowDialog() == true)
            {
                fName = dialog.FileName;
            }
            else
            {
                return;
            }

            if (selectIndex == "0")
            {
                CustomLogic customLogic = new CustomLogic();
                List<Model.CustomModel> customModelList = new List<Model.CustomModel>();
                List<string> stringList = new List<string>();

                customModelList = customLogic.GetCustom();

                for (int rowIndex = 0;rowIndex <= customModelList.Count-1; rowIndex ++)
                {
                    string str = "";
                    // Each line holds six fields joined by tabs in a fixed order: name, formula,
                    // explanation, delete flag, creator and creation time, ending in CR LF.
                    // TsvImportWindow reads the columns back by these positions, so the order must
                    // match on both sides and the fields must not contain tabs or CR LF.
                    // CreateDateTime uses the current culture's default format, which
                    // DateTime.Parse reads back only under the same culture.
                    str = customModelList[rowIndex].FormulaName + "\t"
                        + customModelList[rowIndex].Formula + "\t"
                        + customModelList[rowIndex].Explanation + "\t"
                        + customModelList[rowIndex].DeleteFlg.ToString() + "\t"
                        + customModelList[rowIndex].CreateUser + "\t"
                        + customModelList[rowIndex].CreateDateTime.ToString() + "\r\n";
                    stringList.Add(str);
                }

                using (StreamWriter sw = new StreamWriter(fName, false))
                {
                    // The "custom" line is the tag TsvImportWindow checks to choose the custom
                    // formula grid. No header row follows, and each row already ends in its own CR
                    // LF, so Write is used instead of WriteLine.
                    sw.WriteLine("custom");
                    for (int colIndex = 0;colIndex <= stringList.Count-1; colIndex++)
                    {
                        sw.Write(stringList[colIndex].ToString());
                    }
                }

                SettingLogic setting = new SettingLogic();
                string language = setting.GetLanguage();

                if (language == "japanese")
                {
                    MessageBox.Show("ファイル出力が完了しました。");
                }
                else if(language == "english")
                {
                    MessageBox.Show("File output is complete.");
                }
            }
            else if(selectIndex == "1")
            {
                ConstantLogic constantLogic = new ConstantLogic();
                List<Model.ConstantModel> constantModelList = new List<Model.ConstantModel>();
                List<string> stringList = new List<string>();

                constantModelList = constantLogic.GetConstant();

                for (int rowIndex = 0;rowIndex <= constantModelList.Count-1; rowIndex ++)
                {
                    string str = "";
                    // Constant lines have five fields: name, value, delete flag, creator and
                    // creation time, matching the positions TsvImportWindow reads under the
                    // "constant" tag.
                    str = constantModelList[rowIndex].ConstantName + "\t"
                        + constantModelList[rowIndex].ConstantValue + "\t"
                        + constantModelList[rowIndex].DeleteFlg.ToString() + "\t"
                        + constantModelList[rowIndex].CreateUser + "\t"
                        + constantModelList[rowIndex].CreateDateTime.ToString() + "\r\n";
                    stringList.Add(str);
                }

                using (StreamWriter sw = new StreamWriter(fName, false))
                {
                    // This tag makes TsvImportWindow show the constant grid and parse each row as
                    // five fields.
                    sw.WriteLine("constant");
                    for (int colIndex = 0; colIndex <= stringList.Count-1; colIndex++)
                    {
                        sw.Write(stringList[colIndex].ToString());
                    }
                }

                // The setting is read again only to choose the message text; for any other
                // language value no message is shown.
                SettingLogic setting = new SettingLogic();
                string language = setting.GetLanguage();

                if (language == "japanese")
                {
                    MessageBox.Show("ファイル出力が完了しました。");
                }
                else if (language == "english")
                {
                    MessageBox.Show("File output is complete.");
                }
            }
        }
    }
}
