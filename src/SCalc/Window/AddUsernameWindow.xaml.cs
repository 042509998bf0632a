/*
 * Shows a window that asks for a username and sets its label and button text in Japanese or
 * English from the stored language setting. On click, it asks the user to confirm the entry in an
 * OK/Cancel box. On OK it saves the name through SettingLogic.UpdateUserName, reports success and
 * closes itself. Closing the window any other way shuts down the whole application, because the
 * closing flag is set only after a save.
 */
using SCalc.Logic;
using System;
using System.Windows;
using System.Windows.Controls;


namespace SCalc.Window
{
    /// <summary>
    /// AddUsernameWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class AddUsernameWindow : System.Windows.Window
    {
        /// <summary>
        /// Set to true only just before the window closes itself after saving; Window_Closed reads
        /// it to tell that path apart from the user closing the window.
        /// </summary>
        public bool closing = false;
        public AddUsernameWindow()
        {
            InitializeComponent();

            SettingLogic settingLogic = new SettingLogic();
            string nowlang = settingLogic.GetLanguage();

            // Any language value other than these two leaves the designer's default texts in
            // place.
            if (nowlang == "japanese")
            {
                messageLabel.Content = "ユーザ名を入力してください。";
                addUserNameButton.Content = "登録";
                return;
            }
            if (nowlang == "english")
            {
                messageLabel.Content = "Please enter your username.";
                addUserNameButton.Content = "entry";
                return;
            }

        }

        private void addUserNameButton_Click(object sender, RoutedEventArgs e)
        {
            // Starts as None, so for an unknown language no confirmation box is shown, the result
            // is not OK, and the method returns without saving.
            System.Windows.MessageBoxResult result = MessageBoxResult.None;
            SettingLogic settingLogic = new SettingLogic();
            string nowlang = settingLogic.GetLanguage();

            if (nowlang == "japanese")
            {
                result = System.Windows.MessageBox.Show($"{userNameText.Text}{Environment.NewLine}こちらのユーザ名で間違いないですか？",
                                "データ登録確認",
                                MessageBoxButton.OKCancel);

            }
            else if (nowlang == "english")
            {
                result = System.Windows.MessageBox.Show($"{userNameText.Text}{Environment.NewLine}Are you sure this username is correct?",
                                "Data registration confirmation.",
                                MessageBoxButton.OKCancel);
            }

            // Cancel or any other non-OK result skips the save and keeps the window open for
            // another try.
            if (result == MessageBoxResult.OK)
            {
                settingLogic.UpdateUserName(userNameText.Text);
            }
            else
            {
                if (nowlang == "japanese")
                {
                    System.Windows.MessageBox.Show("データを再入力してください。"
                                    );

                }
                else if (nowlang == "english")
                {
                    System.Windows.MessageBox.Show("Please re-enter your data."
                                    );
                }
                return;
            }

            // The OK/Cancel choice on this completion box is not read; the window closes either
            // way.
            if (nowlang == "japanese")
            {
                System.Windows.MessageBox.Show("データ登録を正常に行いました。" + Environment.NewLine + "登録画面をクローズします。",
                                "データ登録完了",
                                MessageBoxButton.OKCancel
                                );

            }
            else if (nowlang == "english")
            {
                System.Windows.MessageBox.Show("Data registration completed successfully." + Environment.NewLine + "The registration screen will be closed.",
                                "Data registration complete",
                                MessageBoxButton.OKCancel
                                );
            }
            closing = true;
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // A close without a completed save ends the application.
            if (!closing)
                System.Windows.Application.Current.Shutdown();

        }
    }
}
