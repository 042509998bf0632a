/*
 * Runs the calculator's main window. On load it opens a setup window for each missing setting,
 * fills the history, custom-formula and constant lists from their logic classes, and registers the
 * tokens a formula may contain. Buttons and typed keys funnel through insertFunction and
 * InsertTextAtCursor, which edit formulaText at the caret after Validate_formulaText has checked
 * that position. Pressing = or Enter validates the text, has CalculateLogic transform and evaluate
 * it, formats real, radian or complex results, applies the stored rounding method and digit count,
 * and saves formula and answer to history. Side windows open while this window hides, and their
 * Closed handlers show it again.
 */
using SCalc.Logic;
using SCalc.Model;
using SCalc.ViewModel;
using SCalc.Window;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MessageBox = System.Windows.MessageBox;

namespace SCalc
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        //計算可能な関数
        List<string> calcItems = new List<string>();
        /// <summary>
        /// Width read in Window_Loaded before the expansion setting resizes the window;
        /// openButton_Click restores the window to this width.
        /// </summary>
        double windowSize;
        /// <summary>
        /// Set while constantCombo_SelectionChanged resets the combo to its first entry, so the
        /// SelectionChanged raised by that reset is ignored.
        /// </summary>
        private bool _ignoreSelectionChange;
        //お気に入りデータObserverブル
        private ObservableCollection<SCalc.ViewModel.Items> Items = new ObservableCollection<ViewModel.Items>();
        public MainWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs once the window has loaded. Each missing setting opens its setup window modally
        /// with this window hidden. Because ShowDialog blocks, language, user name, rounding and
        /// random-digit setup run one after another. The Closed handlers show this window again
        /// only when the dialog reports its closing flag.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            SettingLogic settingLogic = new SettingLogic();
            //言語設定がされていなければ設定画面を表示
            if (settingLogic.GetLanguage() == "")
            {
                SettingWindow settingWindow = new SettingWindow();
                settingWindow.Closed += SettingWindow_Close;
                Hide();
                // ShowDialog returns only after the dialog closes, so the next check already sees
                // any value the dialog saved.
                settingWindow.ShowDialog();
            }
            //ユーザー名が登録されているか&空白出ないかチェック
            if (settingLogic.GetUserName() == "")
            {
                AddUsernameWindow userNameWindow = new AddUsernameWindow();
                userNameWindow.Closed += AddUsernameWindow_Close;
                Hide();
                userNameWindow.ShowDialog();
            }
            //丸め設定がされていなければ設定画面を表示
            if (settingLogic.GetRoundingMethod() == "")
            {
                RoundMethodSettingWindow roundSettingWindow = new RoundMethodSettingWindow();
                roundSettingWindow.Closed += RoundMethodSettingWindow_Close;
                Hide();
                roundSettingWindow.ShowDialog();
            }
            //乱数桁数設定がされていなければ設定画面を表示
            if (settingLogic.getDigitCount() == "")
            {
                DigitsOfRandomNumberWindow digitsOfRandomNumberWindow = new DigitsOfRandomNumberWindow();
                digitsOfRandomNumberWindow.Closed += DigitsOfRandomNumberWindow_Close;
                Hide();
                digitsOfRandomNumberWindow.ShowDialog();
            }
            
            // ウィンドウの幅を取得
            windowSize = Width;


            // ラベルを表示
            searchFormulaLabel.Visibility = Visibility.Visible;
            searchAnswerLabel.Visibility = Visibility.Visible;
            searchImportantLabel.Visibility = Visibility.Visible;
            // テキストボックスを表示
            SearchformulaString.Visibility = Visibility.Visible;
            SearchAnswerString.Visibility = Visibility.Visible;
            SearchImportantCheck.Visibility = Visibility.Visible;
            // 検索ボタンを検索履歴一覧ともども表示
            SearchButton.Visibility = Visibility.Visible;
            SearchHistoryButton.Visibility = Visibility.Visible;
            AllGetButton.Visibility = Visibility.Visible;
            //計算履歴一覧を表示
            HistoryGrid.Visibility = Visibility.Visible;

            // A stored "true" pairs with the 500-pixel width and a visible open button, the state
            // closeButton_Click writes. Any other value sets the 1000-pixel width and hides the
            // open button. windowSize was read before this point, so it holds the width the window
            // had when loaded.
            SettingModel settingModel = new SettingModel();
            //拡張しているか否か
            if (settingModel.GetSettingValue("expansion") == "true")
            {
                Width = 500;
            }
            else
            {
                Width = 1000;
                openButton.Visibility = Visibility.Hidden;
            }



            //前回計算履歴一覧データ読み込み
            HistoryLogic historyLogic = new HistoryLogic();
            // Copies each stored history row into a view model. ImportantFlg is stored as a
            // number: 0 becomes false and any other value becomes true.
            List<HistoryModel> resultHistory1 = new List<HistoryModel>();
            resultHistory1 = historyLogic.GetHistory();
            List<HistoryDataViewModel> resultHistory2 = new List<HistoryDataViewModel>();
            if (resultHistory1.Count > 0)
            {
                for (int i = 0; i < resultHistory1.Count; i++)
                {
                    HistoryDataViewModel item = new HistoryDataViewModel();
                    item.No = resultHistory1[i].No;
                    item.Formula = resultHistory1[i].Formula;
                    item.Answer = resultHistory1[i].Answer;
                    item.ErrorFlg = resultHistory1[i].ErrorFlg;
                    item.CalcDatetime = resultHistory1[i].CalcDatetime;
                    if (resultHistory1[i].ImportantFlg == 0)
                    {
                        item.ImportantFlg = false;
                    }
                    else
                    {
                        item.ImportantFlg = true;
                    }
                    item.CreateUser = resultHistory1[i].CreateUser;
                    item.CreateDateTime = resultHistory1[i].CreateDateTime;
                    item.UpdateUser = resultHistory1[i].UpdateUser;
                    item.UpdateDateTime = resultHistory1[i].UpdateDateTime;
                    resultHistory2.Add(item);
                }
            }

            // Selecting the last index puts the newest row in focus. With an empty list the index
            // is -1, which leaves nothing selected.
            HistoryGrid.ItemsSource = resultHistory2;
            HistoryGrid.SelectedIndex = HistoryGrid.Items.Count - 1; // 最後の行
            HistoryGrid.Focus();

            //前回カスタム登録一覧読み込み
            List<CustomModel> resultCustom1 = new List<CustomModel>();
            CustomLogic customLogic = new CustomLogic();
            resultCustom1 = customLogic.GetCustom();
            // Bound here as an ObservableCollection, while ReloadCustomGrid later binds a plain
            // List; both are rebuilt from CustomLogic every time.
            ObservableCollection<CustomViewModel> resultCustom2 = new ObservableCollection<CustomViewModel>();
            if (resultCustom1.Count > 0)
            {
                for (int i = 0; i < resultCustom1.Count; i++)
                {
                    CustomViewModel item = new CustomViewModel();
                    item.No = resultCustom1[i].No;
                    item.FormulaName = resultCustom1[i].FormulaName;
                    item.Formula = resultCustom1[i].Formula;
                    item.Explanation = resultCustom1[i].Explanation;
                    item.CreateUser = resultCustom1[i].CreateUser;
                    item.CreateDateTime = resultCustom1[i].CreateDateTime;
                    item.UpdateUser = resultCustom1[i].UpdateUser;
                    item.UpdateDateTime = resultCustom1[i].UpdateDateTime;
                    resultCustom2.Add(item);
                }
            }
            CustomFormulaGrid.ItemsSource = resultCustom2;
            CustomFormulaGrid.SelectedIndex = CustomFormulaGrid.Items.Count - 1;

            formulaText.Focus();
            // ScrollIntoView needs an existing item, so it runs only when the history has rows.
            if (HistoryGrid.Items.Count > 0)
            {
                HistoryGrid.ScrollIntoView(HistoryGrid.Items[HistoryGrid.Items.Count - 1]);
            }
            //前回定数登録一覧読み込み
            ConstantComboReload();

            //画面起動処理
            degreeButton.IsEnabled = false;
            formulaNameLabel.Visibility = Visibility.Hidden;
            formulaNameText.Visibility = Visibility.Hidden;
            variableButton.Visibility = Visibility.Hidden;
            // Index 0 is the language placeholder that ConstantComboReload put first.
            constantCombo.SelectedIndex = 0;
            formulaText.Text = "";
            HistoryGrid.Items.Refresh();


            //言語設定に合わせて変更
            ChangedLanguage();
            // calcItems lists every token that formulaTextValidityCheck strips from a formula;
            // anything left over makes the formula invalid. The list is filled only here, so that
            // check works only after loading. Removal runs in list order: arcsin, arccos and
            // arctan come before sin, cos and tan, and {i} comes before i, so each longer token is
            // removed whole instead of leaving fragments such as "arc".
            calcItems.Add("1");
            calcItems.Add("2");
            calcItems.Add("3");
            calcItems.Add("4");
            calcItems.Add("5");
            calcItems.Add("6");
            calcItems.Add("7");
            calcItems.Add("8");
            calcItems.Add("9");
            calcItems.Add("0");
            //演算記号
            calcItems.Add("+");
            calcItems.Add("-");
            calcItems.Add("/");
            calcItems.Add("*");
            calcItems.Add(".");
            //関数
            calcItems.Add("log");
            calcItems.Add("ln");
            calcItems.Add("arcsin");
            calcItems.Add("arccos");
            calcItems.Add("arctan");
            calcItems.Add("sin");
            calcItems.Add("cos");
            calcItems.Add("tan");
            calcItems.Add("√");
            calcItems.Add("[");
            calcItems.Add("]");
            calcItems.Add("^");
            calcItems.Add("|");
            calcItems.Add("!");
            calcItems.Add("%");
            calcItems.Add("C");
            calcItems.Add("P");
            calcItems.Add(",");
            //定数
            calcItems.Add("π");
            calcItems.Add("{i}");
            calcItems.Add("i");
            calcItems.Add("e");
            //その他
            calcItems.Add("°");
            calcItems.Add("(");
            calcItems.Add(")");
        }
        /// <summary>
        /// Opens language settings without blocking and hides this window. The closingForMainwindow
        /// flag is set on the child, and SettingWindow_Close reapplies the labels and decides
        /// whether to show this window again.
        /// </summary>
        private void languageButton_Click(object sender, RoutedEventArgs e)
        {
            SettingWindow settingWindow = new SettingWindow();
            settingWindow.Closed += SettingWindow_Close;
            settingWindow.closingForMainwindow = true;
            settingWindow.Show();
            this.Hide();
        }

        /// <summary>
        /// Shows this window again only when the dialog's closing flag is true; otherwise this
        /// window stays hidden.
        /// </summary>
        private void AddUsernameWindow_Close(object? sender, EventArgs e)
        {
            if (((AddUsernameWindow)sender).closing == true)
            {
                Show();
            }
        }

        //設定画面を閉じたときイベント
        private void SettingWindow_Close(object? sender, EventArgs e)
        {
            // Labels are reapplied before the flag check, so the chosen language takes effect even
            // while this window stays hidden.
            ChangedLanguage();
            if (((SettingWindow)sender).closingFlg == true)
            {
                Show();
            }
        }
        //丸め設定画面を閉じたときイベント
        private void RoundMethodSettingWindow_Close(object? sender, EventArgs e)
        {
            // Either the dialog's own closing flag or the flag set when roundMethodButton_Click
            // opened it shows this window again.
            if (((RoundMethodSettingWindow)sender).closing == true || ((RoundMethodSettingWindow)sender).closingForMainwindow == true)
            {
                Show();
            }

        }
        //乱数設定画面を閉じたときイベント
        private void DigitsOfRandomNumberWindow_Close(object? sender, EventArgs e)
        {
            // Shows this window again only when the random-digit dialog reports its closing flag.
            if (((DigitsOfRandomNumberWindow)sender).closing == true)
            {
                Show();
            }
        }
        private void SpecialThanksWindow_Close(object? sender, EventArgs e)
        {
            Show();
        }

        private void CopyRightWindow_Close(object? sender, EventArgs e)
        {
            Show();
        }

        //window開閉

        //openボタンクリック
        private void openButton_Click(object sender, RoutedEventArgs e)
        {
            // Persists "false", restores the width captured at load, and hides the open button,
            // which only the 500-pixel layout uses.
            SettingModel settingModel = new SettingModel();
            settingModel.SetWindowExpansion("false");
            Width = windowSize;
            openButton.Visibility = Visibility.Hidden;

        }

        //closeボタンクリック
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // Persists "true" with a 500-pixel width. Window_Loaded reads the same value to start
            // in this layout next time.
            SettingModel settingModel = new SettingModel();
            settingModel.SetWindowExpansion("true");
            Width = 500;
            openButton.Visibility = Visibility.Visible;

        }

        //0ボタンクリック
        private void zeroButton_Click(object sender, RoutedEventArgs e)
        {
            // Each digit button clears the previous answer first, then refuses input when
            // Validate_formulaText rejects the caret position, then inserts at the caret. The
            // other digit and operator handlers below follow the same three steps.
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("0");
            formulaText.Focus();
        }

        //.ボタンクリック
        private void periodButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor(".");
            formulaText.Focus();
        }

        //:←　ボタンクリック
        private void leftButton_Click(object sender, RoutedEventArgs e)
        {
            // Uses SelectionStart as the caret position. A caret already at 0 stays where it is,
            // because the new index would be -1.
            int caretIndex = formulaText.SelectionStart;
            caretIndex = caretIndex - 1;
            if (caretIndex >= 0)
            {
                formulaText.SelectionStart = caretIndex;
            }
            formulaText.Focus();
        }

        //:→　ボタンクリック
        private void rightButton_Click(object sender, RoutedEventArgs e)
        {
            int caretIndex = formulaText.SelectionStart;
            caretIndex = caretIndex + 1;
            formulaText.SelectionStart = caretIndex;
            formulaText.Focus();
        }

        //=ボタンクリック
        private void equalButton_Click(object sender, RoutedEventArgs e)
        {
            // Everything from validation to saving history runs inside one try block. Any
            // exception from parsing, evaluation or storage ends in a message box showing its
            // text.
            try
            {
                //計算処理をするクラス
                object result = new object();
                SettingLogic settingLogic = new SettingLogic();
                string currentLanguage = settingLogic.GetLanguage();
                CalculateLogic calculateLogic = new CalculateLogic();

                //式の最後の文字の検証
                string lastString = "";
                // Last character of the formula, or empty for an empty formula. The empty case is
                // handled later by the "enter a formula" branch.
                lastString = formulaText.Text.Length > 0 ? formulaText.Text[formulaText.Text.Length - 1].ToString() : "";
                int i;
                // A formula may end in a digit or in one of ) π e i % ! | ] }. Anything else, such
                // as the trailing + in "2+", colours the box pink and stops. If the language is
                // neither japanese nor english, neither branch runs and evaluation continues.
                if (lastString != "" && Int32.TryParse(lastString, out i) == false)
                {
                    if (lastString != ")" && lastString != "π" && lastString != "e" && lastString != "i" && lastString != "%" && lastString != "!" && lastString != "|" && lastString != "]" && lastString != "}")
                    {
                        if (currentLanguage == "japanese")
                        {
                            formulaText.Background = System.Windows.Media.Brushes.HotPink;
                            MessageBox.Show("式の末尾の文字が不正です。");
                            formulaText.Focus();
                            return;
                        }
                        else if (currentLanguage == "english")
                        {
                            formulaText.Background = System.Windows.Media.Brushes.HotPink;
                            MessageBox.Show("The last character in the expression is invalid.");
                            formulaText.Focus();
                            return;
                        }
                    }
                }

                //変数の存在チェック
                string open = "【";
                string close = "】";
                if (System.Text.RegularExpressions.Regex.IsMatch(formulaText.Text, open))
                {
                    if (currentLanguage == "japanese")
                    {
                        formulaText.Background = System.Windows.Media.Brushes.HotPink;
                        MessageBox.Show("式中に【が残っています。");
                        formulaText.Focus();
                        return;
                    }
                    else if (currentLanguage == "english")
                    {
                        formulaText.Background = System.Windows.Media.Brushes.HotPink;
                        MessageBox.Show("【 remains in the formula.");
                        formulaText.Focus();
                        return;
                    }
                }
                if (System.Text.RegularExpressions.Regex.IsMatch(formulaText.Text, close))
                {
                    if (currentLanguage == "japanese")
                    {
                        formulaText.Background = System.Windows.Media.Brushes.HotPink;
                        MessageBox.Show("式中に】が残っています。");
                        formulaText.Focus();
                        return;
                    }
                    else if (currentLanguage == "english")
                    {
                        formulaText.Background = System.Windows.Media.Brushes.HotPink;
                        MessageBox.Show("】 remains in the formula.");
                        formulaText.Focus();
                        return;
                    }
                }

                //かっこの数が合うかチェック
                int open_cnt = System.Text.RegularExpressions.Regex.Count(formulaText.Text, "\\(");
                int close_cnt = System.Text.RegularExpressions.Regex.Count(formulaText.Text, "\\)");
                if (open_cnt != close_cnt)
                {
                    if (currentLanguage == "japanese")
                    {
                        formulaText.Background = System.Windows.Media.Brushes.HotPink;
                        MessageBox.Show("かっこの数が一致しません。計算式を見直してください。");
                        formulaText.Focus();
                        return;
                    }
                    else if (currentLanguage == "english")
                    {
                        formulaText.Background = System.Windows.Media.Brushes.HotPink;
                        MessageBox.Show("Mismatched number of parentheses. Please review the calculation formula.");
                        formulaText.Focus();
                        return;
                    }
                }

                //計算式に文字列が入っていないか1文字ずつ検証
                if (!formulaTextValidityCheck(formulaText.Text))
                {
                    if (currentLanguage == "japanese")
                    {
                        formulaText.Background = System.Windows.Media.Brushes.HotPink;
                        MessageBox.Show("計算式に不正な文字列が入力されています。計算式を見直してください。");
                        formulaText.Focus();
                        return;
                    }
                    else if (currentLanguage == "english")
                    {
                        formulaText.Background = System.Windows.Media.Brushes.HotPink;
                        MessageBox.Show("An invalid string has been entered in the calculation formula. Please review the calculation formula.");
                        formulaText.Focus();
                        return;
                    }
                }
                //計算実行　計算結果表示
                if (formulaText.Text != "")
                {
                    //定数や関数を式に組み込む
                    string expression = calculateLogic.TransformExpression(formulaText.Text);
                    // An infinite result is displayed and saved to history before the warning
                    // appears, so the history keeps it too.
                    if (expression == "∞")
                    {
                        answerText.Text = expression;
                        //計算履歴に保存
                        HistoryModel insertHistoryModel = new HistoryModel();
                        insertHistoryModel.Formula = formulaText.Text;
                        insertHistoryModel.Answer = answerText.Text;
                        HistoryLogic historyLogic = new HistoryLogic();
                        historyLogic.ImportHistory(insertHistoryModel);
                        ReloadHistoryGrid();
                        if (currentLanguage == "japanese")
                        {
                            MessageBox.Show("解が無限大です。");
                            return;
                        }
                        else if (currentLanguage == "english")
                        {
                            MessageBox.Show("The solution is infinite.");
                            return;
                        }
                    }
                    else if (expression.Contains("<") == false && expression.Contains("radian") == false && (Convert.ToDouble(expression) > 1E+15 || Convert.ToDouble(expression) < -1E+15))
                    {
                        answerText.Text = expression;
                        //計算履歴に保存
                        HistoryModel insertHistoryModel = new HistoryModel();
                        insertHistoryModel.Formula = formulaText.Text;
                        insertHistoryModel.Answer = answerText.Text;
                        HistoryLogic historyLogic = new HistoryLogic();
                        historyLogic.ImportHistory(insertHistoryModel);
                        ReloadHistoryGrid();
                        if (currentLanguage == "japanese")
                        {
                            MessageBox.Show("解の桁数が大きすぎる、もしくは小さすぎます。");
                            return;
                        }
                        else if (currentLanguage == "english")
                        {
                            MessageBox.Show("The number of digits in the solution is too large or too small.");
                            return;
                        }
                    }

                    // 数式評価する元の文字列が"()"を含んでいたら、かっこの中身を計算結果に置き換えてから計算する
                    while (expression.Contains("("))
                    {
                        expression = System.Text.RegularExpressions.Regex.Replace(
                            expression, @"\(([^()]+)\)", m =>
                            {
                                string innerExpression = m.Groups[1].Value;
                                // The Result of Evaluate is parsed as a double, so a group whose
                                // value is not a plain number throws here and ends in the catch.
                                double innerResult = double.Parse(calculateLogic.Evaluate(innerExpression).Result);
                                return "{" + innerResult.ToString() + "}";
                            }
                        );
                    }

                    // Turns the placeholder braces back into parentheses before the final parse.
                    expression = expression.Replace("{", "(").Replace("}", ")");

                    //丸め設定
                    string method = settingLogic.GetRoundingMethod();
                    string num = settingLogic.GetNumOfRoundDigits();
                    // The digit setting must be an integer string; int.Parse throws for anything
                    // else, and the catch reports it.
                    int iNum = int.Parse(num);
                    Complex resultNumber = new Complex();

                    //double型数値変換に成功
                    if (Double.TryParse(expression, out double number))
                    {
                        result = number;
                    }
                    //radian型出力
                    else if (expression.Contains("radian"))
                    {
                        // Removes the " 'radian'" marker and keeps the rest of the text as the
                        // result.
                        result = expression.Replace(" 'radian'", "");
                    }
                    else
                    {
                        //double型数値変換に失敗（複素数）
                        string[] parts = expression.Trim('<', '>').Split(';');
                        if (parts.Length == 2 && double.TryParse(parts[0], out double real) && double.TryParse(parts[1], out double imaginary))
                        {
                            resultNumber = new Complex(real, imaginary);
                            string number1;
                            number1 = resultNumber.Real.ToString();
                            string number2;
                            // number2 carries its sign: "+ 2i", with a space after the plus, for a
                            // non-negative part, and "-2i" otherwise. The Trim calls below strip
                            // these marks when the parts are joined.
                            if (resultNumber.Imaginary >= 0)
                            {
                                number2 = $"+ {resultNumber.Imaginary}i";
                            }
                            else
                            {
                                number2 = $"{resultNumber.Imaginary}i";
                            }
                            // A real part printed as "-0" is treated as zero. Only the imaginary
                            // part is shown, keeping its sign, and an imaginary part of -1 is
                            // written "-1i".
                            if (number1 == "-0")
                            {

                                if (number2[0].ToString() != "-")
                                {
                                    //number2のみ
                                    result = number2.Trim(' ', '+');

                                }
                                else if (number2 == "-1i")
                                {
                                    result = "-1i";
                                }
                                else
                                {
                                    //-number2
                                    result = '-' + number2.Trim(' ', '-');


                                }
                            }
                            else if (number2 == "+ 0i" || number2 == "- 0i")
                            {
                                result = number1.Trim(' ');
                            }
                            else if (number2 == "+ -0i")
                            {
                                result = number1.Trim(' ');
                            }
                            else if (number1 != "0")
                            {

                                if (number2[0].ToString() != "-")
                                {
                                    result = number1.Trim(' ') + "+" + number2.Trim(' ', '+');
                                }
                                else
                                {
                                    result = number1.Trim(' ') + "-" + number2.Trim(' ', '-');
                                }
                            }
                            else
                            {
                                if (number2[0].ToString() != "-")
                                {
                                    result = number2.Trim(' ', '+');
                                }
                                else
                                {
                                    result = '-' + number2.Trim(' ', '-');
                                }
                            }
                        }

                    }

                }
                else
                {
                    // An empty formula turns the box pink and asks for input; the last-character
                    // check let it through because empty text skips that test.
                    if (currentLanguage == "japanese")
                    {
                        formulaText.Background = System.Windows.Media.Brushes.HotPink;
                        MessageBox.Show("計算式を入力してください。");
                        return;
                    }
                    else if (currentLanguage == "english")
                    {
                        formulaText.Background = System.Windows.Media.Brushes.HotPink;
                        MessageBox.Show("Please enter the calculation formula.");
                        return;
                    }
                }
                // Rounding and display. A result whose text contains E, such as a double printed
                // as "1E-07", is shown unrounded, because the regex below accepts only plain
                // decimal digits.
                if (result == null)
                {
                    answerText.Text = "";
                }
                else if (result.ToString().Contains("E"))
                {
                    answerText.Text = result.ToString();
                }
                else
                {
                    //解の丸め設定
                    string method = settingLogic.GetRoundingMethod();
                    string num = settingLogic.GetNumOfRoundDigits();
                    // The pattern has two alternatives. The first is a complex form: an optional
                    // real part (group 1), an optional signed imaginary part (group 2) and a
                    // trailing i. The second is a plain decimal (group 3). Examples: "3.14159"
                    // matches the second with group 3 set, "2i" sets group 1 to 2, and "3-2i" sets
                    // group 1 to 3 and group 2 to -2.
                    Match match = Regex.Match(result.ToString(), @"^([-+]?\d*\.?\d*)\s*([-+]\s*\d*\.?\d*)?i$|^([-+]?\d*\.?\d+)$");
                    decimal number1;
                    number1 = 0;
                    string number2 = "";

                    if (match.Groups.Count == 1 && match.Groups[0].Value != "")
                    {
                        number1 = Convert.ToDecimal(match.Groups[0].Value);
                        number2 = "";
                    }
                    else if (match.Groups[0].Value != "" && match.Groups[2].Value == "" && match.Groups[0].Value.Substring(match.Groups[0].Value.Length - 1) == "i")
                    {
                        number1 = 0;
                        number2 = Math.Round(Convert.ToDouble(match.Groups[1].Value), 2).ToString();
                    }
                    else if (match.Groups[0].Value != "" && match.Groups[2].Value == "" && match.Groups[0].Value.Substring(match.Groups[0].Value.Length - 1) != "i")
                    {
                        number1 = Convert.ToDecimal(match.Groups[0].Value);
                        number2 = "";
                    }
                    else
                    {
                        number1 = Convert.ToDecimal(match.Groups[1].Value);
                        if (Convert.ToDouble(match.Groups[2].Value) > 0)
                        {
                            number2 = "+" + Math.Round(Convert.ToDouble(match.Groups[2].Value), 2).ToString();
                        }
                        else if (Convert.ToDouble(match.Groups[2].Value) < 0)
                        {
                            number2 = Math.Round(Convert.ToDouble(match.Groups[2].Value), 2).ToString();
                        }
                    }
                    // Rounds the real part to num decimal places by scaling: multiply by 10^num,
                    // round to a whole number, divide back. With num 2 and method "0", 2.675
                    // becomes 267.5, rounds to the even 268 and ends as 2.68, while 2.665 becomes
                    // 266.5, rounds to 266 and ends as 2.66.
                    number1 = number1 * (Convert.ToDecimal(Math.Pow(10, Convert.ToDouble(num))));
                    if (method == "0")
                    {
                        number1 = Math.Round(number1, 0, MidpointRounding.ToEven);
                    }
                    else if (method == "1")
                    {
                        number1 = Math.Ceiling(number1);
                    }
                    else 
                    {
                        // Any other method value rounds down: -1.234 with num 1 becomes -12.34,
                        // then -13, then -1.3.
                        number1 = Math.Floor(number1);
                    }
                    number1 = number1 / (Convert.ToDecimal(Math.Pow(10, Convert.ToInt32(num))));
                    // A real part that rounds to 0 is dropped when an imaginary part exists. For
                    // example, "0.001+2i" with num 2 shows "+2i". With neither part the answer is
                    // "0".
                    if (number1 != 0 && number2 == "")
                    {
                        answerText.Text = number1.ToString();
                    }
                    else if (number1 == 0 && number2 != "")
                    {
                        answerText.Text = number2 + "i";
                    }
                    else if (number1 != 0 && number2 != "")
                    {
                        answerText.Text = number1.ToString() + number2 + "i";
                    }
                    else
                    {
                        answerText.Text = "0";
                    }
                }

                //計算履歴に保存
                HistoryModel insertHistoryModel1 = new HistoryModel();
                insertHistoryModel1.Formula = formulaText.Text;
                insertHistoryModel1.Answer = answerText.Text;
                HistoryLogic historyLogic1 = new HistoryLogic();
                historyLogic1.ImportHistory(insertHistoryModel1);
                ReloadHistoryGrid();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //1ボタンクリック
        private void oneButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("1");
            formulaText.Focus();
        }

        //2ボタンクリック
        private void twoButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("2");
            formulaText.Focus();
        }

        //3ボタンクリック
        private void threeButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("3");
            formulaText.Focus();
        }

        //+ボタンクリック
        private void plusButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("+");
            formulaText.Focus();
        }

        //-ボタンクリック
        private void minusButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("-");
            formulaText.Focus();
        }

        //4ボタンクリック
        private void fourButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("4");
            formulaText.Focus();
        }

        //5ボタンクリック
        private void fiveButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("5");
            formulaText.Focus();
        }

        //6ボタンクリック
        private void sixButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("6");
            formulaText.Focus();
        }

        //*ボタンクリック
        private void multiplyButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("*");
            formulaText.Focus();
        }

        // /ボタンクリック
        private void divideButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("/");
            formulaText.Focus();
        }

        //7ボタンクリック
        private void sevenButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("7");
            formulaText.Focus();
        }

        //8ボタンクリック
        private void eightButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("8");
            formulaText.Focus();
        }

        //9ボタンクリック
        private void nineButton_Click(object sender, RoutedEventArgs e)
        {
            deleteAnswer();
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("9");
            formulaText.Focus();
        }

        //入力DEL（左削除）ボタンクリック
        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the character left of the caret, except that a variable bracket removes the
            // whole 【name】 token.
            int caretIndex = formulaText.CaretIndex;
            string currentText = formulaText.Text;

            if (caretIndex > 0)
            {
                // With the caret just after 【, this looks for the next 】 and removes everything
                // from 【 through 】. If there is no 】, nothing is deleted.
                if (currentText[caretIndex - 1] == '【')
                {
                    int rightIndex = caretIndex - 1;
                    int leftIndex = currentText.IndexOf('】', rightIndex + 1);
                    if (leftIndex != -1)
                    {
                        formulaText.Text = currentText.Remove(rightIndex, (leftIndex - rightIndex) + 1);
                        formulaText.CaretIndex = rightIndex;
                    }
                }
                else if (currentText[caretIndex - 1] == '】')
                {
                    int rightIndex = caretIndex - 1;
                    int leftIndex = currentText.LastIndexOf('【', rightIndex - 1);
                    if (leftIndex != -1)
                    {
                        formulaText.Text = currentText.Remove(leftIndex, (rightIndex - leftIndex) + 1);
                        formulaText.CaretIndex = leftIndex;
                    }
                }
                else
                {
                    formulaText.Text = currentText.Remove(caretIndex - 1, 1);
                    formulaText.CaretIndex = caretIndex - 1;
                }

            }
            //背景色が赤の場合formulaTextの背景色変更
            if (formulaText.Background == System.Windows.Media.Brushes.HotPink)
            {
                formulaText.Background = System.Windows.Media.Brushes.White;
            }
            formulaText.Focus();
        }

        //AC全消去ボタンクリック
        private void allClearButton_Click(object sender, RoutedEventArgs e)
        {
            // Also disables the degree button, because TextChanged re-checks that button only for
            // non-empty text.
            formulaText.Text = "";
            answerText.Text = "";
            degreeButton.IsEnabled = false;

            //背景色が赤の場合formulaTextの背景色変更
            if (formulaText.Background == System.Windows.Media.Brushes.HotPink)
            {
                formulaText.Background = System.Windows.Media.Brushes.White;
            }
            formulaText.Focus();
        }

        //Callボタンクリック
        private void callButton_Click(object sender, RoutedEventArgs e)
        {
            // The button sits inside a history row, so its DataContext is that row's view model.
            HistoryDataViewModel dataContext = (HistoryDataViewModel)((FrameworkElement)sender).DataContext;
            //式をformulaTextboxへ転記
            formulaText.Text = dataContext.Formula.ToString();
            answerText.Text = "";
        }

        //Deleteボタンクリック
        private void deleteButton_Click_1(object sender, RoutedEventArgs e)
        {
            // CanUserDeleteRows is switched on only while this handler runs and switched off again
            // on every way out.
            HistoryGrid.CanUserDeleteRows = true;
            HistoryLogic historyLogic = new HistoryLogic();
            HistoryDataViewModel dataContext = (HistoryDataViewModel)((FrameworkElement)sender).DataContext;
            SettingLogic settingLogic = new SettingLogic();
            string userName = settingLogic.GetUserName();
            string currentLanguage = settingLogic.GetLanguage();
            // The confirmation appears only for japanese or english; with any other language value
            // the row is deleted without asking.
            if (currentLanguage == "japanese")
            {
                // The prompt names the row number. Cancel switches row deletion off again and
                // leaves the history untouched.
                if (System.Windows.MessageBox.Show("No." + dataContext.No.ToString() + "の計算履歴を削除してよろしいですか？", "削除確認", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    HistoryGrid.CanUserDeleteRows = false;
                    return;
                }
            }
            else if (currentLanguage == "english")
            {
                if (System.Windows.MessageBox.Show("Are you sure you want to delete data No." + dataContext.No.ToString() + "？", "Delete confirmation", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    HistoryGrid.CanUserDeleteRows = false;
                    return;
                }
            }
            // DeleteHistory receives the current user name along with the row number.
            historyLogic.DeleteHistory(dataContext.No, userName);
            ReloadHistoryGrid();
            HistoryGrid.CanUserDeleteRows = false;

        }
        //履歴データ読み込み
        private void HistoryGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // ダブルクリックされた行のデータを取得
            var selectedItem = (sender as DataGrid).SelectedItem as HistoryDataViewModel;

            // A double-click on empty space leaves SelectedItem null, so nothing changes.
            if (selectedItem != null)
            {
                formulaText.Text = selectedItem.Formula.ToString();
                answerText.Text = "";
            }
        }
        //カスタム登録式データ読み込み
        private void CustomFormulaGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // ダブルクリックされた行のデータを取得
            var selectedItem = (sender as DataGrid).SelectedItem as CustomViewModel;

            if (selectedItem != null)
            {
                formulaText.Text = selectedItem.Formula.ToString();
                answerText.Text = "";
            }

            formulaText.Focus();
        }
        //定数登録式データ読み込み
        private void ConstantGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // ダブルクリックされた行のデータを取得
            var selectedItem = (sender as DataGrid).SelectedItem as ConstantViewModel;
            // Unlike the history and custom grids, a constant is inserted at the caret rather than
            // replacing the formula, so the caret position is checked first.
            if (!Validate_formulaText())
            {
                return;
            }

            if (selectedItem != null)
            {
                InsertTextAtCursor(selectedItem.ConstantValue);
            }

            formulaText.Focus();
        }


        //常用対数ボタンクリック
        private void logButton_Click(object sender, RoutedEventArgs e)
        {
            // Each function button calls insertFunction with a one-letter key.
            // formulaText_PreviewTextInput sends typed letters to the same method, so these
            // letters also work as keyboard shortcuts; for example, typing q inserts log().
            insertFunction("q");
        }

        //自然対数ボタンクリック
        private void lnButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("w");
        }
        //（ボタンクリック
        private void startParenthesesButton_Click(object sender, RoutedEventArgs e)
        {
            // Key e inserts an opening parenthesis; the constant e comes from key j.
            insertFunction("e");
        }

        //）ボタンクリック
        private void endParenthesesButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("r");
        }

        // -（負号）ボタンクリック
        private void negativeButton_Click(object sender, RoutedEventArgs e)
        {
            // The negative sign is inserted as the same - character used for subtraction.
            insertFunction("t");
        }

        // sinボタンクリック
        private void sinButton_Click(object sender, RoutedEventArgs e)
        {
            // Keys a, s and d insert sin(), cos() and tan() with the caret inside, which is where
            // degree input becomes available (see IsInsideTrigFunction).
            insertFunction("a");
        }

        // cosボタンクリック
        private void cosButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("s");
        }

        // tanボタンクリック
        private void tanButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("d");
        }

        // √ボタンクリック
        private void roteButton_Click(object sender, RoutedEventArgs e)
        {
            // The root opens square brackets, √[], instead of parentheses.
            insertFunction("f");
        }

        // べき乗ボタンボタンクリック
        private void exponentialButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("g");
        }

        //πボタンクリック
        private void piButton_Click(object sender, RoutedEventArgs e)
        {
            // π, e and i are inserted as single characters, which the final-character check
            // accepts.
            insertFunction("h");
        }

        //eボタンクリック
        private void napierButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("j");
        }
        //i虚数ボタンクリック
        private void complexNumberButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("n");
        }

        //絶対値式ボタンクリック
        private void absoluteButton_Click(object sender, RoutedEventArgs e)
        {
            // Absolute value inserts "||"; a trailing | is an allowed final character.
            insertFunction("z");
        }

        //階乗ボタンクリック
        private void factorialButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("x");
        }

        //百分率ボタンクリック
        private void percentButton_Click(object sender, RoutedEventArgs e)
        {
            // Percent inserts the ASCII "%". The keyboard list holds the full-width ％ instead,
            // which insertFunction inserts exactly as typed.
            insertFunction("c");
        }

        //組合せボタンクリック
        private void ncrButton_Click(object sender, RoutedEventArgs e)
        {
            // C(,) and P(,) take two arguments separated by a comma, a token that calcItems
            // accepts.
            insertFunction("v");
        }

        //順列ボタンクリック
        private void nprClearButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("b");
        }

        //°ボタンクリック
        private void degreeButton_Click(object sender, RoutedEventArgs e)
        {
            // Inserts ° at the caret. The button is enabled only while the caret sits inside sin(,
            // cos( or tan( (see formulaText_TextChanged).
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor("°");
            formulaText.Focus();
        }

        //変数化ボタンクリック
        private void variableButton_Click(object sender, RoutedEventArgs e)
        {
            // The caret index is read before the dialog opens, since focus moves to the dialog. A
            // confirmed name is inserted as 【name】, and the caret is then placed at currentIndex
            // plus the name length plus the two brackets.
            int currentIndex = formulaText.CaretIndex;
            string variable = "";
            if (!Validate_formulaText())
            {
                return;
            }
            InputDialog inputDialog = new InputDialog();
            inputDialog.Closed += inputDialog_Close;
            if (inputDialog.ShowDialog() == true)
            {
                variable = inputDialog.InputText;
                formulaText.Text = formulaText.Text.Insert(currentIndex, "【" + variable + "】");

            }
            formulaText.Focus();
            formulaText.CaretIndex = currentIndex + (variable.Length + 2);
        }
        private void inputDialog_Close(object? sender, EventArgs e)
        {
            if (((InputDialog)sender).closing == true)
            {
                Show();
            }
        }
        //指数ボタンクリック
        private void tenExButton_Click(object sender, RoutedEventArgs e)
        {
            // Q inserts 10^() and W inserts e^(), each leaving the caret inside the parentheses.
            insertFunction("Q");
        }

        //ネイピアボタンクリック
        private void eExButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("W");
        }
        //逆三角関数
        private void arcsinButton_Click(object sender, RoutedEventArgs e)
        {
            // A, S and D are the inverse trig keys; arcsin() and the others are inserted with the
            // caret inside.
            insertFunction("A");
        }
        private void arccosButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("S");
        }
        private void arctanButton_Click(object sender, RoutedEventArgs e)
        {
            insertFunction("D");
        }

        //formulaText_の文章が変更時に呼び出す　三角関数のみを含む式の判定
        private void formulaText_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Empty text leaves the degree button as it was; allClearButton_Click disables it
            // itself.
            if (formulaText.Text.Length > 0)
            {
                string inputText = formulaText.Text;
                int caretPosition = formulaText.CaretIndex;

                //カーソルがその部分にある場合、度ボタンを表示
                bool isInsideTrigFunction = IsInsideTrigFunction(inputText, caretPosition);
                // Degree input is allowed when the caret is inside an unclosed trig call and no
                // log, ln, sqrt or pow follows a closed trig call before the caret.
                bool hasPowerAfterTrig = IsOtherFunctionAfterTrig(inputText, caretPosition);

                if (isInsideTrigFunction && !hasPowerAfterTrig)
                {
                    degreeButton.IsEnabled = true;
                }
                else
                {
                    degreeButton.IsEnabled = false;
                }
            }
        }

        //キーでの入力と機能ボタンのキーを対応
        private void formulaText_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Intercepts typed text before the TextBox handles it. Every accepted key is routed
            // through insertFunction, and e.Handled stops the TextBox from inserting the raw
            // character as well.
            string keyInput = e.Text;
            // Texts that are inserted as typed. Entries longer than one character, such as
            // "log()", match only when a single input event delivers that whole text.
            List<string> insertFormulaTextKeyList = new List<string>
    {
        "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", ".", "*", "/", "+", "-",
        "log()", "ln()", "(", ")", "e+", "-", "sin()", "cos()", "tan()", "√()", "^()",
        "||", "!", "％", "C(,)", "P(,)", "π", "i", "°","【】","arcsin()","arccos()","arctan()"
    };
            // Single characters mapped to insertFunction actions; "\r" is the Enter key, which
            // evaluates the formula.
            List<string> insertFunctionKeyList = new List<string>
    {
        "q", "w", "e", "r", "t", "a", "s", "d", "f", "g",
        "h", "j", "z", "x", "c", "v", "b", "n", "m",
        "Q","W","A","S","D","\r"
    };

            // No key appears in both lists, so this test holds for every input and the inner
            // branches decide what happens.
            if (!insertFormulaTextKeyList.Contains(keyInput) || !insertFunctionKeyList.Contains(keyInput))
            {
                if (insertFunctionKeyList.Contains(keyInput))
                {
                    insertFunction(keyInput);
                    e.Handled = true;
                }
                else if (insertFormulaTextKeyList.Contains(keyInput))
                {
                    // Digits and operators reach insertFunction's final branch and are inserted as
                    // typed.
                    insertFunction(keyInput);
                    e.Handled = true;
                }
                else
                {
                    // Any other character, including unmapped letters and spaces, is blocked with
                    // a message in the current language.
                    SettingLogic settingLogic = new SettingLogic();
                    string currentLanguage = settingLogic.GetLanguage();
                    if (currentLanguage == "japanese")
                    {
                        MessageBox.Show("入力値として正しくありません。");
                    }
                    else if (currentLanguage == "english")
                    {
                        MessageBox.Show("Invalid input value.");
                    }
                    e.Handled = true;
                }
            }
        }

        //段階での度ボタン表示非表示ロジック
        private bool IsInsideTrigFunction(string input, int caretPosition)
        {
            // 三角関数の開始位置を正規表現で検索
            string pattern = @"(sin|cos|tan)\([^\)]*$";
            // Looks only at the text before the caret. It is true when that text contains sin(,
            // cos( or tan( with no ) after it up to the caret. Examples: "sin(30" matches and
            // "sin(30)+" does not. The pattern is unanchored, so "arcsin(" also matches.
            return Regex.IsMatch(input.Substring(0, caretPosition), pattern);
        }

        private bool IsOtherFunctionAfterTrig(string input, int caretPosition)
        {
            // 三角関数の後に他の関数が続くかを正規表現で検索
            string pattern = @"(sin|cos|tan)\([^\)]*\)\s*(log|ln|sqrt|pow)";
            // True when, before the caret, a closed trig call is followed by log, ln, sqrt or pow,
            // optionally after spaces, e.g. "sin(30)log(".
            return Regex.IsMatch(input.Substring(0, caretPosition), pattern);
        }

        //カーソル位置より度ボタン表示
        private void formulaText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Runs the same test as formulaText_TextChanged, so moving the caret by keys or clicks
            // also updates the degree button.
            if (formulaText.Text.Length > 0)
            {
                string inputText = formulaText.Text;
                int caretPosition = formulaText.CaretIndex;

                bool isInsideTrigFunction = IsInsideTrigFunction(inputText, caretPosition);
                bool hasPowerAfterTrig = IsOtherFunctionAfterTrig(inputText, caretPosition);
                if (isInsideTrigFunction && !hasPowerAfterTrig)
                {
                    degreeButton.IsEnabled = true;
                }
                else
                {
                    degreeButton.IsEnabled = false;
                }

            }
        }

        //履歴ボタンクリック 履歴データ一覧リストボックスを表示
        //カスタムボタンクリック カスタムデータ一覧リストボックスを表示
        //定数ボタンクリック 定数データ一覧リストボックスを表示
        private void historyButton_Click(object sender, RoutedEventArgs e)
        {
            // ラベルを表示
            searchFormulaLabel.Visibility = Visibility.Visible;
            // History mode shows the search fields, the search buttons and the history grid, and
            // hides the constant and custom lists. It also shows the equals button and answer box
            // and hides the custom-formula name, explanation, add and variable controls.
            searchAnswerLabel.Visibility = Visibility.Visible;
            searchImportantLabel.Visibility = Visibility.Visible;
            // テキストボックスを表示
            SearchformulaString.Visibility = Visibility.Visible;
            SearchAnswerString.Visibility = Visibility.Visible;
            SearchImportantCheck.Visibility = Visibility.Visible;
            // 検索ボタンを検索履歴一覧ともども表示
            SearchButton.Visibility = Visibility.Visible;
            SearchHistoryButton.Visibility = Visibility.Visible;
            // 履歴一覧を表示
            HistoryGrid.Visibility = Visibility.Visible;
            AllGetButton.Visibility = Visibility.Visible;
            //定数一覧を非表示
            ConstantGrid.Visibility = Visibility.Hidden;
            //定数登録ボタン非表示
            InsertConstantButton.Visibility = Visibility.Hidden;
            //カスタム関数一覧ボタンを非表示
            CustomFormulaGrid.Visibility = Visibility.Hidden;
            //以下名称欄以外を表示
            equalButton.Visibility = Visibility.Visible;
            addButton.Visibility = Visibility.Hidden;
            answerLabel.Visibility = Visibility.Visible;
            answerText.Visibility = Visibility.Visible;
            variableButton.Visibility = Visibility.Hidden;
            formulaNameLabel.Visibility = Visibility.Hidden;
            formulaNameText.Visibility = Visibility.Hidden;
            explanationLabel.Visibility = Visibility.Hidden;
            explanationText.Visibility = Visibility.Hidden;
        }

        //カスタムボタンクリック カスタムデータ一覧表示
        private void customButton_Click(object sender, RoutedEventArgs e)
        {
            // ラベルを非表示
            searchFormulaLabel.Visibility = Visibility.Hidden;
            // Custom mode swaps the evaluation controls for the formula name, explanation, add and
            // variable controls, so the formula box defines a custom formula instead of computing
            // one.
            searchAnswerLabel.Visibility = Visibility.Hidden;
            searchImportantLabel.Visibility = Visibility.Hidden;
            // テキストボックスを非表示
            SearchformulaString.Visibility = Visibility.Hidden;
            SearchAnswerString.Visibility = Visibility.Hidden;
            SearchImportantCheck.Visibility = Visibility.Hidden;
            // 計算履歴一覧を非表示
            SearchButton.Visibility = Visibility.Hidden;
            SearchHistoryButton.Visibility = Visibility.Hidden;
            AllGetButton.Visibility = Visibility.Hidden;
            HistoryGrid.Visibility = Visibility.Hidden;
            //定数一覧を非表示
            ConstantGrid.Visibility = Visibility.Hidden;
            //定数登録ボタン非表示
            InsertConstantButton.Visibility = Visibility.Hidden;
            //カスタム関数一覧ボタンを表示
            CustomFormulaGrid.Visibility = Visibility.Visible;
            //=ボタンと解欄を非表示、名称欄と関数登録ボタンを表示
            equalButton.Visibility = Visibility.Hidden;
            addButton.Visibility = Visibility.Visible;
            answerLabel.Visibility = Visibility.Hidden;
            answerText.Visibility = Visibility.Hidden;
            variableButton.Visibility = Visibility.Visible;
            formulaNameLabel.Visibility = Visibility.Visible;
            formulaNameText.Visibility = Visibility.Visible;
            explanationLabel.Visibility = Visibility.Visible;
            explanationText.Visibility = Visibility.Visible;
        }

        //定数ボタンクリック 定数データ一覧表示
        private void constantButton_Click(object sender, RoutedEventArgs e)
        {
            // ラベルを非表示
            searchFormulaLabel.Visibility = Visibility.Hidden;
            // Constant mode swaps the list area for the constant grid and its insert button.
            searchAnswerLabel.Visibility = Visibility.Hidden;
            searchImportantLabel.Visibility = Visibility.Hidden;
            // テキストボックスを非表示
            SearchformulaString.Visibility = Visibility.Hidden;
            SearchImportantCheck.Visibility = Visibility.Hidden;
            // 計算履歴一覧を非表示
            SearchButton.Visibility = Visibility.Hidden;
            SearchHistoryButton.Visibility = Visibility.Hidden;
            HistoryGrid.Visibility = Visibility.Hidden;
            SearchAnswerString.Visibility = Visibility.Hidden;
            AllGetButton.Visibility = Visibility.Hidden;
            //定数一覧を表示
            ConstantGrid.Visibility = Visibility.Visible;
            //定数登録ボタンを表示
            InsertConstantButton.Visibility = Visibility.Visible;
            //カスタム関数一覧ボタンを非表示
            CustomFormulaGrid.Visibility = Visibility.Hidden;
            //変数化ボタンと名称欄、関数登録ボタン以外を表示
            equalButton.Visibility = Visibility.Visible;
            addButton.Visibility = Visibility.Hidden;
            variableButton.Visibility = Visibility.Hidden;
            // The name fields are left as they were: visible after custom mode and hidden
            // otherwise, with the answer box in the opposite state. A custom formula being edited
            // therefore stays on screen while constants are browsed.
            if (formulaNameLabel.Visibility.Equals(Visibility.Visible))
            {
                formulaNameLabel.Visibility = Visibility.Visible;
                formulaNameText.Visibility = Visibility.Visible;
                explanationLabel.Visibility = Visibility.Visible;
                explanationText.Visibility = Visibility.Visible;
                answerLabel.Visibility = Visibility.Hidden;
                answerText.Visibility = Visibility.Hidden;
            }
            else
            {

                formulaNameLabel.Visibility = Visibility.Hidden;
                formulaNameText.Visibility = Visibility.Hidden;
                explanationLabel.Visibility = Visibility.Hidden;
                explanationText.Visibility = Visibility.Hidden;
                answerLabel.Visibility = Visibility.Visible;
                answerText.Visibility = Visibility.Visible;
            }
        }

        //AddConstantの画面を閉じたときのイベント
        private void AddConstant_Close(object? sender, EventArgs e)
        {
            //定数グリッドリロード
            ConstantLogic constantLogic = new ConstantLogic();
            // Rebuilds the constant grid, then the combo (which binds the grid again), and shows
            // this window again whatever way the dialog was closed.
            List<ConstantModel> resultConstant1 = new List<ConstantModel>();
            resultConstant1 = constantLogic.GetConstant();
            List<ConstantViewModel> resultConstant2 = new List<ConstantViewModel>();
            if (resultConstant1.Count > 0)
            {
                for (int i = 0; i < resultConstant1.Count; i++)
                {
                    ConstantViewModel item = new ConstantViewModel();
                    item.No = resultConstant1[i].No;
                    item.ConstantName = resultConstant1[i].ConstantName;
                    item.ConstantValue = resultConstant1[i].ConstantValue;
                    item.CreateUser = resultConstant1[i].CreateUser;
                    item.CreateDateTime = resultConstant1[i].CreateDateTime;
                    item.UpdateUser = resultConstant1[i].UpdateUser;
                    item.UpdateDateTime = resultConstant1[i].UpdateDateTime;
                    resultConstant2.Add(item);
                }
            }
            ConstantGrid.ItemsSource = resultConstant2;
            ConstantGrid.SelectedIndex = ConstantGrid.Items.Count - 1;
            //定数計算ゲットボタン整理
            ConstantComboReload();
            //Windowを再表示
            Show();
        }

        //重要フラグチェック
        private void ImportantFlgCheck_Click(object sender, RoutedEventArgs e)
        {
            // ボタンが配置されているアイテムのDataContextを取得
            object dataContext = ((FrameworkElement)(sender as CheckBox)).DataContext;
            // DataContextを取得して、DataGrid内の行コンテキストを探る
            var item = HistoryGrid.Items.IndexOf(dataContext);
            // The row position is found by looking up the checkbox's DataContext among the grid
            // items.
            if (item != null)
            {
                // DataContextからdataを取得
                HistoryDataViewModel data = (HistoryDataViewModel)HistoryGrid.Items[item];

                // The flag written is the checkbox state after the click, keyed by the row's No.
                HistoryLogic historyLogic = new HistoryLogic();
                CheckBox check = new CheckBox();
                //チェックのオンオフ判定,true反映
                if (((CheckBox)sender).IsChecked == true)
                {
                    historyLogic.HistoryChecked(data.No, true);
                }
                //チェックのオンオフ判定,false反映
                else
                {
                    historyLogic.HistoryChecked(data.No, false);
                }
            }
        }

        //定数登録式取得
        private void SelectedConstantButton_Click(object sender, RoutedEventArgs e)
        {
            //定数ークリック実行行データ取得
            ConstantViewModel dataContext = (ConstantViewModel)((FrameworkElement)sender).DataContext;
            //定数テキストボックスへ反映
            if (!Validate_formulaText())
            {
                return;
            }
            // Inserts the stored value, not the constant's name, at the caret.
            InsertTextAtCursor(dataContext.ConstantValue);
            formulaText.Focus();
        }

        //定数の削除
        private void DeleteConstantButton_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same confirm-then-delete pattern as history deletion, using the current
            // user name.
            ConstantGrid.CanUserDeleteRows = true;
            ConstantLogic constantLogic = new ConstantLogic();
            //定数ークリック実行行データ取得
            ConstantViewModel dataContext = (ConstantViewModel)((FrameworkElement)sender).DataContext;
            SettingLogic settingLogic = new SettingLogic();
            string userName = settingLogic.GetUserName();
            string currentLanguage = settingLogic.GetLanguage();
            if (currentLanguage == "japanese")
            {
                if (System.Windows.MessageBox.Show("No." + dataContext.No.ToString() + "の定数データを削除してよろしいですか？", "削除確認", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    ConstantGrid.CanUserDeleteRows = false;
                    return;
                }
            }
            else if (currentLanguage == "english")
            {
                if (System.Windows.MessageBox.Show("Are you sure you want to delete data No." + dataContext.No.ToString() + "？", "Delete confirmation", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    ConstantGrid.CanUserDeleteRows = false;
                    return;
                }
            }
            // The combo reload also binds ConstantGrid again, so the deleted constant disappears
            // from both lists.
            constantLogic.DeleteConstant(dataContext.No, userName);
            ConstantComboReload();
            ConstantGrid.CanUserDeleteRows = false;

        }

        //カスタムボタン押下式クリック取得
        private void SelectedCustomButton_Click(object sender, RoutedEventArgs e)
        {
            //式ークリック取得
            CustomViewModel dataContext = (CustomViewModel)((FrameworkElement)sender).DataContext;
            // After insertion the layout switches to history mode, so the inserted formula can be
            // evaluated right away; AllGetButton is the one history control left unchanged here.
            if (!Validate_formulaText())
            {
                return;
            }
            InsertTextAtCursor(dataContext.Formula);
            //定数一覧を非表示
            ConstantGrid.Visibility = Visibility.Hidden;
            //定数登録ボタン非表示
            InsertConstantButton.Visibility = Visibility.Hidden;
            //カスタム関数一覧ボタンを非表示
            CustomFormulaGrid.Visibility = Visibility.Hidden;
            // ラベルを表示
            searchFormulaLabel.Visibility = Visibility.Visible;
            searchAnswerLabel.Visibility = Visibility.Visible;
            searchImportantLabel.Visibility = Visibility.Visible;
            // テキストボックスを表示
            SearchformulaString.Visibility = Visibility.Visible;
            SearchAnswerString.Visibility = Visibility.Visible;
            SearchImportantCheck.Visibility = Visibility.Visible;
            // 計算履歴一覧を表示
            SearchButton.Visibility = Visibility.Visible;
            SearchHistoryButton.Visibility = Visibility.Visible;
            HistoryGrid.Visibility = Visibility.Visible;
            //=ボタンと名称欄、関数登録ボタン以外を表示
            equalButton.Visibility = Visibility.Visible;
            addButton.Visibility = Visibility.Hidden;
            answerLabel.Visibility = Visibility.Visible;
            answerText.Visibility = Visibility.Visible;
            variableButton.Visibility = Visibility.Hidden;
            formulaNameLabel.Visibility = Visibility.Hidden;
            formulaNameText.Visibility = Visibility.Hidden;
            explanationLabel.Visibility = Visibility.Hidden;
            explanationText.Visibility = Visibility.Hidden;
            formulaText.Focus();
        }

        //カスタム式削除
        private void DeleteCustomButton_Click(object sender, RoutedEventArgs e)
        {
            ConstantGrid.CanUserDeleteRows = true;
            CustomLogic customLogic = new CustomLogic();
            //定数ークリック実行行データ取得
            CustomViewModel dataContext = (CustomViewModel)((FrameworkElement)sender).DataContext;
            SettingLogic settingLogic = new SettingLogic();
            string userName = settingLogic.GetUserName();
            string currentLanguage = settingLogic.GetLanguage();
            if (currentLanguage == "japanese")
            {
                if (System.Windows.MessageBox.Show("No." + dataContext.No.ToString() + "のカスタム関数データを削除してよろしいですか？", "削除確認", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    ConstantGrid.CanUserDeleteRows = false;
                    return;
                }
            }
            else if (currentLanguage == "english")
            {
                if (System.Windows.MessageBox.Show("Are you sure you want to delete data No." + dataContext.No.ToString() + "？", "Delete confirmation", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    ConstantGrid.CanUserDeleteRows = false;
                    return;
                }
            }
            // Deletes by row No. and current user name, then rebuilds only the custom grid.
            customLogic.DeleteCustom(dataContext.No, userName);
            ReloadCustomGrid();
            ConstantGrid.CanUserDeleteRows = false;

        }

        //定数登録画面表示
        private void InsertConstantButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens without blocking; this window hides now, and AddConstant_Close reloads the
            // lists and shows it again.
            AddConstant addConstant = new AddConstant();
            addConstant.Closed += AddConstant_Close;
            addConstant.Show();
            //現Windowを隠す
            Hide();
        }

        //登録ボタンクリック式登録更新
        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            //入力項目取得
            SettingLogic settingLogic = new SettingLogic();
            // Saves the formula text as a custom formula under the entered name, replacing an
            // existing formula with the same name after confirmation.
            string currentLanguage = settingLogic.GetLanguage();
            string formula = formulaText.Text;
            string formulaName = formulaNameText.Text;
            // An empty name stops here for japanese or english; any other language value continues
            // with the empty name.
            if (formulaName == "")
            {
                if (currentLanguage == "japanese")
                {
                    MessageBox.Show("カスタム式名を入力してください。");
                    return;
                }
                else if (currentLanguage == "english")
                {
                    MessageBox.Show("Please enter a custom expression name.");
                    return;
                }
            }
            string explanation = explanationText.Text;

            //同名関数の検出
            long customNo;
            CustomLogic customLogic = new CustomLogic();
            // A positive return means a formula with this name exists, and the same value is later
            // passed to UpdateCustomFormula. Cancelling the prompt leaves everything unchanged.
            customNo = customLogic.CountSameNameCustom(formulaName);
            bool update = false;
            if (customNo > 0)
            {
                if (currentLanguage == "japanese")
                {
                    if (System.Windows.MessageBox.Show("同名のカスタム式が存在します。カスタム式を更新してもよろしいですか？", "", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                    update = true;
                }
                else if (currentLanguage == "english")
                {
                    if (System.Windows.MessageBox.Show("A custom expression with the same name exists. Are you sure you want to update the custom expression?", "", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                    update = true;
                }


            }

            //式中に変数が含有されているかどうかの判別
            if (formula.Contains("【】"))
            {
                // Empty brackets 【】 are a variable without a name; named variables such as 【r】 are
                // accepted.
                if (currentLanguage == "japanese")
                {
                    MessageBox.Show("【】内に変数名を入力してください。");
                    return;
                }
                else if (currentLanguage == "english")
                {
                    MessageBox.Show("Please enter the variable name in [ ].");
                    return;
                }
            }

            //データベース作成修正
            string name = settingLogic.GetUserName();
            // The record is written with the current user name, either as an update or as a new
            // insert.
            if (update)
            {
                customLogic.UpdateCustomFormula(customNo, formulaName, formula, explanation, name);
            }
            else
            {
                customLogic.InsertCustomFormula(formulaName, formula, explanation, name);

            }

            //カスタム式一覧ゲットデータ整理
            //カスタム登録式リストボックスに格納
            List<CustomModel> resultCustom1 = new List<CustomModel>();
            resultCustom1 = customLogic.GetCustom();
            ObservableCollection<CustomViewModel> resultCustom2 = new ObservableCollection<CustomViewModel>();
            if (resultCustom1.Count > 0)
            {
                for (int i = 0; i < resultCustom1.Count; i++)
                {
                    CustomViewModel item = new CustomViewModel();
                    item.No = resultCustom1[i].No;
                    item.FormulaName = resultCustom1[i].FormulaName;
                    item.Formula = resultCustom1[i].Formula;
                    item.Explanation = resultCustom1[i].Explanation;
                    item.CreateUser = resultCustom1[i].CreateUser;
                    item.CreateDateTime = resultCustom1[i].CreateDateTime;
                    item.UpdateUser = resultCustom1[i].UpdateUser;
                    item.UpdateDateTime = resultCustom1[i].UpdateDateTime;
                    resultCustom2.Add(item);
                }
            }
            // Clearing ItemsSource first makes the grid drop its old collection before the new one
            // is attached.
            CustomFormulaGrid.ItemsSource = null;
            CustomFormulaGrid.ItemsSource = resultCustom2;
            CustomFormulaGrid.SelectedIndex = CustomFormulaGrid.Items.Count - 1;
            //登録しました。MessageBOX
            if (update)
            {
                if (currentLanguage == "japanese")
                {
                    MessageBox.Show("カスタム関数を更新しました。");
                }
                else if (currentLanguage == "english")
                {
                    MessageBox.Show("Updated custom functions.");
                }
            }
            else
            {
                if (currentLanguage == "japanese")
                {
                    MessageBox.Show("カスタム関数を登録しました。");
                }
                else if (currentLanguage == "english")
                {
                    MessageBox.Show("I have registered a custom function.");
                }
            }

        }

        //検索ボタンクリック
        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            //検索処理・検索後一覧に反映
            HistoryLogic historyLogic = new HistoryLogic();
            // A checked box passes 1 and an unchecked box passes 0 to GetHistoryOnSearch, along
            // with the two search texts.
            int important = 0;
            if (SearchImportantCheck.IsChecked == true)
            {
                important = 1;
            }
            List<HistoryDataViewModel> resultHistory = new List<HistoryDataViewModel>();
            resultHistory = historyLogic.GetHistoryOnSearch(SearchformulaString.Text, SearchAnswerString.Text, important);

            // The search returns view models directly, so no mapping from HistoryModel is needed
            // here.
            HistoryGrid.ItemsSource = resultHistory;

            //検索履歴へ保存
            SearchHistoryLogic searchHistoryLogic = new SearchHistoryLogic();
            // Each search's two texts and flag are recorded through SearchHistoryLogic.
            searchHistoryLogic.InsertSearchHistory(SearchformulaString.Text, SearchAnswerString.Text, (Boolean)SearchImportantCheck.IsChecked);
            //計算履歴一覧へフォーカス
            HistoryGrid.Focus();
            // Focus passes briefly through the grid and ends on the formula box.
            formulaText.Focus();
        }

        //定数計算ゲットボタン
        private void constantCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores the change raised by the reset at the end of this handler.
            if (_ignoreSelectionChange)
            {
                return;
            }

            ComboBox comboBox = sender as ComboBox;
            if (comboBox.SelectedItem == null)
            {
                return;
            }

            // Entries have the form "name : value", built by ConstantComboReload. For "g : 9.8",
            // splitting on ':' gives "g " and " 9.8", and Substring(1) drops the leading space, so
            // "9.8" is appended to the end of the formula, not at the caret. The placeholder has
            // no ':' and appends nothing. A value containing ':' contributes only the text before
            // that colon.
            string[] selectouary = comboBox.SelectedItem.ToString().Split(':');

            if (selectouary.Length > 1)
            {
                formulaText.Text = formulaText.Text + selectouary[1].ToString().Substring(1, (selectouary[1].ToString().Length - 1));
            }

            // Returns the combo to its first entry, so the same constant can be picked again.
            _ignoreSelectionChange = true;
            constantCombo.SelectedIndex = 0;
            _ignoreSelectionChange = false;
        }

        //ファクションボタンクリック
        private void functionButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens TransSelectWindow without blocking and hides this window; functionWindow_Close
            // shows it again.
            TransSelectWindow transSelectWindow = new TransSelectWindow();
            transSelectWindow.Closed += functionWindow_Close;
            transSelectWindow.Show();
            this.Hide();
        }

        private void functionWindow_Close(object? sender, EventArgs e)
        {
            Show();
        }
        //履歴全件取得ボタンクリック
        private void AllGetBurronButton_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same mapping as ReloadHistoryGrid, and also clears the search fields so
            // they match the unfiltered list.
            HistoryLogic historyLogic = new HistoryLogic();
            List<HistoryModel> resultHistory1 = new List<HistoryModel>();
            resultHistory1 = historyLogic.GetHistory();
            List<HistoryDataViewModel> resultHistory2 = new List<HistoryDataViewModel>();
            if (resultHistory1.Count > 0)
            {
                for (int i = 0; i < resultHistory1.Count; i++)
                {
                    HistoryDataViewModel item = new HistoryDataViewModel();
                    item.No = resultHistory1[i].No;
                    item.Formula = resultHistory1[i].Formula;
                    item.Answer = resultHistory1[i].Answer;
                    item.ErrorFlg = resultHistory1[i].ErrorFlg;
                    item.CalcDatetime = resultHistory1[i].CalcDatetime;
                    if (resultHistory1[i].ImportantFlg == 0)
                    {
                        item.ImportantFlg = false;
                    }
                    else
                    {
                        item.ImportantFlg = true;
                    }
                    item.CreateUser = resultHistory1[i].CreateUser;
                    item.CreateDateTime = resultHistory1[i].CreateDateTime;
                    item.UpdateUser = resultHistory1[i].UpdateUser;
                    item.UpdateDateTime = resultHistory1[i].UpdateDateTime;
                    resultHistory2.Add(item);
                }
            }
            SearchformulaString.Text = "";
            SearchAnswerString.Text = "";
            SearchImportantCheck.IsChecked = false;
            HistoryGrid.ItemsSource = resultHistory2;
            HistoryGrid.SelectedIndex = HistoryGrid.Items.Count - 1; // 最後の行
        }
        //履歴検索ボタンクリック
        private void SearchHistoryButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the window without hiding this one and without handling its close.
            SearchHistoryWindow searchHistory = new SearchHistoryWindow();
            searchHistory.Show();
        }

        //計算履歴一覧リストボックスコピーボタンクリック
        private void HistoryGrid_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Formula and answer are joined by a tab, so pasting into a spreadsheet fills two
            // cells. A row must be selected.
            HistoryDataViewModel Selected = new HistoryDataViewModel();
            Selected = (HistoryDataViewModel)HistoryGrid.SelectedItem;
            System.Windows.Clipboard.SetText(Selected.Formula + "\t" + Selected.Answer);
        }

        //計算履歴一覧リストボックス（右クリック）式挿入
        private void HisotryGrid_FormulaInsert_Click(object sender, RoutedEventArgs e)
        {
            HistoryDataViewModel Selected = new HistoryDataViewModel();
            // Inserts the selected row's formula at the caret, without the position check used by
            // the buttons.
            string insertString = ((HistoryDataViewModel)HistoryGrid.SelectedItem).Formula;
            //挿入する
            InsertTextAtCursor(insertString);

        }

        //計算履歴一覧リストボックス（右クリック）解挿入
        private void HistoryGrid_AnswerInsert_Click(object sender, RoutedEventArgs e)
        {
            HistoryDataViewModel Selected = new HistoryDataViewModel();
            // Inserts the selected row's answer text at the caret, without the position check used
            // by the buttons.
            string insertString = ((HistoryDataViewModel)HistoryGrid.SelectedItem).Answer;
            //挿入する
            InsertTextAtCursor(insertString);
        }


        //乱数ボタンクリック
        private void randomNumberButton_Click(object sender, RoutedEventArgs e)
        {
            // Draws an integer from 0 to 10^d - 1, where d is the random-digit setting: d = 3
            // gives 0 to 999, and 42 is inserted as "42" without padding. An empty setting counts
            // as 0, so Next(0, 1) always gives 0.
            string numberStr = "";

            SettingLogic settingLogic = new SettingLogic();
            numberStr = settingLogic.getDigitCount();
            if (numberStr == "")
            {
                numberStr = "0";
            }

            Random random = new Random();
            string pickNumber = random.Next(0, (int)Math.Pow(10, Convert.ToDouble(numberStr))).ToString();
            InsertTextAtCursor(pickNumber);
            formulaText.Focus();
        }

        //丸め設定ボタンクリック
        private void roundMethodButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens without blocking; RoundMethodSettingWindow_Close shows this window again
            // because closingForMainwindow is set here.
            RoundMethodSettingWindow roundSettingWindow = new RoundMethodSettingWindow();
            roundSettingWindow.Closed += RoundMethodSettingWindow_Close;
            roundSettingWindow.closingForMainwindow = true;
            roundSettingWindow.Show();
            Hide();
        }

        /// <summary>
        /// Fires on both hide and show, so lists edited in child windows are current when this
        /// window comes back.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ConstantComboReload();
            ReloadCustomGrid();
        }

        private void settingRandomNumberButton_Click(object sender, RoutedEventArgs e)
        {
            // closingForMainwindow is set on the child, but DigitsOfRandomNumberWindow_Close shows
            // this window again based only on the child's closing flag.
            DigitsOfRandomNumberWindow digitsOfRandomNumberWindow = new DigitsOfRandomNumberWindow();
            digitsOfRandomNumberWindow.Closed += DigitsOfRandomNumberWindow_Close;
            digitsOfRandomNumberWindow.closingForMainwindow = true;
            digitsOfRandomNumberWindow.Show();
            Hide();
        }

        private void specialThanksButton_Click(object sender, RoutedEventArgs e)
        {
            // The credits window always brings this window back when it closes.
            SpecialThanksDisplayWindow specialThanksWindow = new SpecialThanksDisplayWindow();
            specialThanksWindow.Closed += SpecialThanksWindow_Close;
            specialThanksWindow.Show();
            Hide();
        }

        private void copyRightButton_Click(object sender, RoutedEventArgs e)
        {
            CopyRightWindow copyRightWindow = new CopyRightWindow();
            copyRightWindow.Closed += CopyRightWindow_Close;
            copyRightWindow.Show();
            Hide();
        }

        //マルチ言語対応
        //言語の変更
        private void ChangedLanguage()
        {
            // Applies fixed label and tooltip texts for japanese or english; any other value
            // leaves the current texts. Both branches end with ConstantComboReload, so the combo's
            // placeholder matches the language.
            SettingLogic settingLogic = new SettingLogic();
            string currentLanguage = settingLogic.GetLanguage();
            if (currentLanguage == "japanese")
            {
                //SettingGrid
                languageButton.Content = "言語";
                languageButton.ToolTip = "言語設定";
                functionButton.Content = "入出力";
                functionButton.ToolTip = "カスタム関数および定数のファイル入出力";
                roundMethodButton.Content = "丸め設定";
                roundMethodButton.ToolTip = "解の丸め方法及び丸め桁数設定";
                //FormulaGrid
                formulaLabel.Content = "式";
                answerLabel.Content = "解";
                nameOfFavoriteLabel.Content = "式名";
                formulaStringLabel.Content = "式";
                tagOfFavoriteLabel.Content = "タグ";
                nameOfConstantLabel.Content = "定数名";
                categoryLabel.Content = "カテゴリ";
                constantValueLabel.Content = "定数";
                tagOfConstantLabel.Content = "タグ";
                //ButtonGrid
                absoluteButton.ToolTip = "絶対値";
                factorialButton.ToolTip = "階乗";
                percentButton.ToolTip = "百分率";
                ncrButton.ToolTip = "組み合わせ";
                nprClearButton.ToolTip = "順列";
                complexNumberButton.ToolTip = "複素数";
                sinButton.ToolTip = "サイン（正弦）";
                cosButton.ToolTip = "コサイン（余弦)";
                tanButton.ToolTip = "タンジェント（正接）";
                roteButton.ToolTip = "ルート（根号）";
                exponentialButton.ToolTip = "べき乗";
                piButton.ToolTip = "円周率";
                napierButton.ToolTip = "ネイピア数";
                logButton.ToolTip = "常用対数";
                lnButton.ToolTip = "自然対数";
                startParenthesesButton.ToolTip = "括弧（始）";
                endParenthesesButton.ToolTip = "括弧（終）";
                negativeButton.ToolTip = "負号";
                constantCombo.ToolTip = "定数";
                historyButton.Content = "計算履歴";
                customButton.Content = "カスタム関数";
                constantButton.Content = "定数";
                historyButton.ToolTip = "計算履歴";
                customButton.ToolTip = "カスタム関数";
                constantButton.ToolTip = "定数";
                searchFormulaLabel.Content = "式";
                searchAnswerLabel.Content = "解";
                searchImportantLabel.Content = "重要";
                SearchButton.Content = "検索";
                SearchButton.ToolTip = "検索";
                SearchHistoryButton.Content = "検索" + Environment.NewLine + "履歴";
                InsertConstantButton.Content = "登録";
                formulaNameLabel.Content = "式名";
                explanationLabel.Content = "説明";
                AllGetButton.Content = "全件" + Environment.NewLine + "取得";
                AllGetButton.FontSize = 7.5;
                HistoryGrid_Copy.Header = "コピー";
                randomNumberButton.ToolTip = "乱数";
                HisotryGrid_FormulaInsert.Header = "式挿入";
                HistoryGrid_AnswerInsert.Header = "解挿入";
                //SettingGrid
                randomNumberSettingButton.Content = "乱数設定";
                randomNumberSettingButton.ToolTip = "乱数桁数設定";
                AllGetButton.ToolTip = "履歴全件取得";
                SearchHistoryButton.ToolTip = "履歴検索";
                periodButton.ToolTip = "小数点";
                specialThanksButton.ToolTip = "スペシャルサンクス";
                copyRightButton.ToolTip = "コピーライト";

                ConstantComboReload();
            }
            else if (currentLanguage == "english")
            {
                //SettingGrid
                languageButton.Content = "language";
                languageButton.ToolTip = "language settings";
                functionButton.Content = "file I/O";
                functionButton.ToolTip = "File input/output of custom expressions and constants";
                roundMethodButton.Content = "rounding";
                roundMethodButton.ToolTip = "rounding settings";
                //FormulaGrid
                formulaLabel.Content = "formula";
                answerLabel.Content = "solution";
                nameOfFavoriteLabel.Content = "name";
                formulaStringLabel.Content = "formula string";
                tagOfFavoriteLabel.Content = "tag";
                nameOfConstantLabel.Content = "name";
                categoryLabel.Content = "category";
                constantValueLabel.Content = "constant value";
                tagOfConstantLabel.Content = "tag";
                //ButtonGrid
                absoluteButton.ToolTip = "absolute";
                factorialButton.ToolTip = "factorial";
                percentButton.ToolTip = "percent";
                ncrButton.ToolTip = "combination";
                nprClearButton.ToolTip = "permutation";
                complexNumberButton.ToolTip = "complex number";
                sinButton.ToolTip = "sine";
                cosButton.ToolTip = "cosine";
                tanButton.ToolTip = "tangent";
                roteButton.ToolTip = "rote";
                exponentialButton.ToolTip = "exponential";
                piButton.ToolTip = "pi";
                napierButton.ToolTip = "napier";
                logButton.ToolTip = "common logarithm";
                lnButton.ToolTip = "natural logarithm";
                startParenthesesButton.ToolTip = "parentheses (start)";
                endParenthesesButton.ToolTip = "parentheses (end)";
                negativeButton.ToolTip = "negative";
                constantCombo.ToolTip = "constant";
                historyButton.Content = "history";
                customButton.Content = "custom";
                constantButton.Content = "constant";
                historyButton.ToolTip = "history";
                customButton.ToolTip = "custom";
                constantButton.ToolTip = "constant";
                searchFormulaLabel.Content = "formula string";
                searchAnswerLabel.Content = "solution";
                searchImportantLabel.Content = "imp";
                SearchButton.Content = "search";
                SearchButton.ToolTip = "search";
                SearchHistoryButton.Content = "search" + Environment.NewLine + "history";
                InsertConstantButton.Content = "insert";
                formulaNameLabel.Content = "formula name";
                explanationLabel.Content = "explanation";
                AllGetButton.Content = "all get";
                AllGetButton.FontSize = 10;
                HistoryGrid_Copy.Header = "copy";
                randomNumberButton.ToolTip = "random number";
                HisotryGrid_FormulaInsert.Header = "insert formula";
                HistoryGrid_AnswerInsert.Header = "insert solution";
                //SettingGrid
                randomNumberSettingButton.Content = "random";
                randomNumberSettingButton.ToolTip = "random number digits setting";
                AllGetButton.ToolTip = "get all history";
                SearchHistoryButton.ToolTip = "search history";
                periodButton.ToolTip = "period";
                specialThanksButton.ToolTip = "special thanks";
                copyRightButton.ToolTip = "copy right";
                ConstantComboReload();
            }
        }

        //計算機能の方
        //answerTextの中身が空でなければ、deleteする
        private void deleteAnswer()
        {
            // answerTextの中身が空でなければ、deleteする
            if (answerText.Text != "")
            {
                // Clears the answer, so an edited formula is never shown next to the old result.
                answerText.Text = "";
            }
        }

        //履歴一覧のリロード
        private void ReloadHistoryGrid()
        {
            // Rebuilds the history from storage, binds it, and scrolls to the newest row.
            // ImportantFlg 0 maps to false and anything else to true.
            HistoryLogic historyLogic = new HistoryLogic();
            List<HistoryModel> resultHistory1 = new List<HistoryModel>();
            resultHistory1 = historyLogic.GetHistory();
            List<HistoryDataViewModel> resultHistory2 = new List<HistoryDataViewModel>();
            if (resultHistory1.Count > 0)
            {
                for (int i = 0; i < resultHistory1.Count; i++)
                {
                    HistoryDataViewModel item = new HistoryDataViewModel();
                    item.No = resultHistory1[i].No;
                    item.Formula = resultHistory1[i].Formula;
                    item.Answer = resultHistory1[i].Answer;
                    item.ErrorFlg = resultHistory1[i].ErrorFlg;
                    item.CalcDatetime = resultHistory1[i].CalcDatetime;
                    if (resultHistory1[i].ImportantFlg == 0)
                    {
                        item.ImportantFlg = false;
                    }
                    else
                    {
                        item.ImportantFlg = true;
                    }
                    item.CreateUser = resultHistory1[i].CreateUser;
                    item.CreateDateTime = resultHistory1[i].CreateDateTime;
                    item.UpdateUser = resultHistory1[i].UpdateUser;
                    item.UpdateDateTime = resultHistory1[i].UpdateDateTime;
                    resultHistory2.Add(item);
                }
            }

            HistoryGrid.ItemsSource = resultHistory2;
            // グリッドにフォーカスを設定
            HistoryGrid.Focus();
            // ScrollIntoView needs an item, so an empty grid skips it. Focus then returns to the
            // formula box so typing can continue.
            if (HistoryGrid.Items.Count != 0)
            {
                HistoryGrid.ScrollIntoView(HistoryGrid.Items.GetItemAt(HistoryGrid.Items.Count - 1)); // 最後の行にスクロール
            }
            //式テキストボックスにフォーカス
            formulaText.Focus();
        }

        /// <summary>
        /// Rebuilds the constant grid from storage, scrolls to its last row and returns focus to
        /// the formula box.
        /// </summary>
        private void ReloadConstantGrid()
        {
            //定数ゲットデータ整理
            //定数グリッドに格納
            ConstantLogic constantLogic = new ConstantLogic();
            List<ConstantModel> resultConstant1 = new List<ConstantModel>();
            resultConstant1 = constantLogic.GetConstant();
            List<ConstantViewModel> resultConstant2 = new List<ConstantViewModel>();
            if (resultConstant1.Count > 0)
            {
                for (int i = 0; i < resultConstant1.Count; i++)
                {
                    ConstantViewModel item = new ConstantViewModel();
                    item.No = resultConstant1[i].No;
                    item.ConstantName = resultConstant1[i].ConstantName;
                    item.ConstantValue = resultConstant1[i].ConstantValue;
                    item.CreateUser = resultConstant1[i].CreateUser;
                    item.CreateDateTime = resultConstant1[i].CreateDateTime;
                    item.UpdateUser = resultConstant1[i].UpdateUser;
                    item.UpdateDateTime = resultConstant1[i].UpdateDateTime;
                    resultConstant2.Add(item);
                }
            }
            ConstantGrid.ItemsSource = resultConstant2;
            // グリッドにフォーカスを設定
            ConstantGrid.Focus();
            if (ConstantGrid.Items.Count != 0)
            {
                ConstantGrid.ScrollIntoView(ConstantGrid.Items.GetItemAt(ConstantGrid.Items.Count - 1)); // 最後の行にスクロール

            }
            //式テキストボックスにフォーカス
            formulaText.Focus();

        }
        /// <summary>
        /// Public, and called from Window_IsVisibleChanged and DeleteCustomButton_Click; it binds a
        /// new plain List each time.
        /// </summary>
        public void ReloadCustomGrid()
        {
            //カスタムゲットデータ整理
            //カスタムグリッドに格納
            CustomLogic customLogic = new CustomLogic();
            List<CustomModel> resultCustom1 = new List<CustomModel>();
            resultCustom1 = customLogic.GetCustom();
            List<CustomViewModel> resultCustom2 = new List<CustomViewModel>();
            if (resultCustom1.Count > 0)
            {
                for (int i = 0; i < resultCustom1.Count; i++)
                {
                    CustomViewModel item = new CustomViewModel();

                    item.No = resultCustom1[i].No;
                    item.Formula = resultCustom1[i].Formula;
                    item.FormulaName = resultCustom1[i].FormulaName;
                    item.Explanation = resultCustom1[i].Explanation;
                    item.CreateUser = resultCustom1[i].CreateUser;
                    item.CreateDateTime = resultCustom1[i].CreateDateTime;
                    item.UpdateUser = resultCustom1[i].UpdateUser;
                    item.UpdateDateTime = resultCustom1[i].UpdateDateTime;
                    resultCustom2.Add(item);
                }
            }
            CustomFormulaGrid.ItemsSource = resultCustom2;
            // グリッドにフォーカスを設定
            CustomFormulaGrid.Focus();
            if (CustomFormulaGrid.Items.Count != 0)
            {
                CustomFormulaGrid.ScrollIntoView(CustomFormulaGrid.Items.GetItemAt(CustomFormulaGrid.Items.Count - 1)); // 最後の行にスクロール

            }
            //式テキストボックスにフォーカス
            formulaText.Focus();

        }

        //カーソル位置に挿入
        private void InsertTextAtCursor(string textToInsert)
        {
            // Inserts at CaretIndex, then moves the caret to the end of the inserted text. For
            // example, inserting "+" into "12" with the caret at 1 gives "1+2" with the caret at
            // 2. Any pink error background is cleared because the formula changed.
            int caretIndex = formulaText.CaretIndex;

            // 指定された位置にテキストを挿入
            string currentText = formulaText.Text;
            formulaText.Text = currentText.Insert(caretIndex, textToInsert);
            // カーソルの位置を更新（挿入後にカーソルを移動させる場合）
            formulaText.CaretIndex = caretIndex + textToInsert.Length;
            //文字列挿入する前の背景色を戻す
            if (formulaText.Background == System.Windows.Media.Brushes.HotPink)
            {
                formulaText.Background = System.Windows.Media.Brushes.White;
            }
        }

        //入力関数ボタンを押した際に、カーソル位置を括弧内に移動させる
        private void MoveCaret(string textToAdd)
        {
            // Inserts the text and, when it ends with ) or |, puts the caret before that last
            // character; "||" inserted at index 0 leaves the caret at 1.
            int caretIndex = formulaText.CaretIndex;

            // 指定された位置にテキストを挿入
            formulaText.Text = formulaText.Text.Insert(caretIndex, textToAdd);

            // カーソルの位置を変更して、テキストを入力できる位置に戻す
            //カーソル位置が式とかっこの間の場合
            if (textToAdd[textToAdd.Length - 1].ToString() == ")" || textToAdd[textToAdd.Length - 1].ToString() == "|")
            {
                formulaText.CaretIndex = caretIndex + (textToAdd.Length - 1);
            }

        }

        //カーソル位置入力判別ルール
        private bool Validate_formulaText()
        {
            // CaretIndexでカーソル選択位置のindexを取得
            int caretIndex = formulaText.SelectionStart;
            //入力前の計算式を取得
            string currentText = formulaText.Text;

            // A caret at the end of the text is always allowed.
            if (caretIndex == currentText.Length)
            {
                formulaText.Focus();
                return true;
            }
            else
            {
                //“{”の直後または“}”の直前かを判定
                int index1 = currentText.LastIndexOf('{', caretIndex);
                int index2 = currentText.IndexOf('}', caretIndex);
                // check1 is true when the caret sits right after the nearest { at or before it,
                // and check2 when it sits right before the next } at or after it. Example: in
                // "1+{2}", carets 3 and 4 are rejected and caret 2 is allowed. The message is in
                // Japanese whatever the language setting.
                bool check1 = index1 != -1 && caretIndex > index1 && caretIndex < index1 + 2;
                bool check2 = index2 != -1 && caretIndex > index2 - 1 && caretIndex < index2 + 1;
                if (check1 | check2)
                {
                    MessageBox.Show("この位置には入力できません。");
                    return false;
                }
                formulaText.Focus();
                return true;
            }

        }

        //定数のコンボボックスのリロード
        private void ConstantComboReload()
        {
            // Rebuilds both the constant combo and ConstantGrid from one read of the stored
            // constants.
            ConstantLogic constantLogic = new ConstantLogic();
            List<ConstantModel> resultConstant1 = new List<ConstantModel>();
            resultConstant1 = constantLogic.GetConstant();
            ObservableCollection<ConstantViewModel> resultConstant2 = new ObservableCollection<ConstantViewModel>();
            if (resultConstant1.Count > 0)
            {
                for (int i = 0; i < resultConstant1.Count; i++)
                {
                    ConstantViewModel item = new ConstantViewModel();
                    item.No = resultConstant1[i].No;
                    item.ConstantName = resultConstant1[i].ConstantName;
                    item.ConstantValue = resultConstant1[i].ConstantValue;
                    item.CreateUser = resultConstant1[i].CreateUser;
                    item.CreateDateTime = resultConstant1[i].CreateDateTime;
                    item.UpdateUser = resultConstant1[i].UpdateUser;
                    item.UpdateDateTime = resultConstant1[i].UpdateDateTime;
                    resultConstant2.Add(item);
                }
            }
            // For japanese or english, index 0 is a placeholder with no ':' and selecting it
            // appends nothing. With any other language there is no placeholder, and index 0 is the
            // first constant.
            ObservableCollection<string> List = new ObservableCollection<string>();
            //言語に合わせた先頭項目
            SettingLogic settingLogic = new SettingLogic();
            string currentLanguage = settingLogic.GetLanguage();
            if (currentLanguage == "japanese")
            {
                List.Add("定数を選択");
            }
            else if (currentLanguage == "english")
            {
                List.Add("Select constant");
            }
            for (int i = 0; i < resultConstant1.Count; i++)
            {
                List.Add(resultConstant1[i].ConstantName + " : " + resultConstant1[i].ConstantValue);
            }
            constantCombo.ItemsSource = List;
            // Setting index 0 raises constantCombo_SelectionChanged. When the placeholder is
            // first, that handler finds no ':' and leaves the formula alone.
            constantCombo.SelectedIndex = 0;
            ConstantGrid.ItemsSource = resultConstant2;
            // 最後の要素をフォーカスして表示
            ConstantGrid.SelectedIndex = ConstantGrid.Items.Count - 1;

            // Runs a layout pass now, so the grid shows its new items and selection without
            // waiting for the next pass.
            ConstantGrid.UpdateLayout();
        }
        //計算キーを押した際の挙動
        private void insertFunction(string insertKey)
        {
            // Every key is checked against the caret position first, so a rejected position blocks
            // functions, digits and Enter alike.
            if (!Validate_formulaText())
            {
                return;
            }

            // Function keys insert the name with empty parentheses and move the caret back one so
            // typing continues inside them. For example, "log()" inserted at the end of "2*"
            // leaves the caret between ( and ).
            if (insertKey == "q")
            {
                // 常用対数を挿入
                // ボタンの背景色をちょっと色を濃く設定
                logButton.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFDDDDDD"));

                InsertTextAtCursor("log()");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 1;

                // ボタンの背景色を元に戻す
                logButton.ClearValue(BackgroundProperty);
            }
            else if (insertKey == "w")
            {
                // 自然対数を挿入
                InsertTextAtCursor("ln()");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 1;
            }
            else if (insertKey == "e")
            {
                // ( を挿入
                InsertTextAtCursor("(");
            }
            else if (insertKey == "r")
            {
                // ) を挿入
                InsertTextAtCursor(")");
            }
            else if (insertKey == "t")
            {
                // - を挿入
                InsertTextAtCursor("-");
            }
            else if (insertKey == "a")
            {
                // sin を挿入
                InsertTextAtCursor("sin()");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 1;
            }
            else if (insertKey == "s")
            {
                // cos を挿入
                InsertTextAtCursor("cos()");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 1;
            }
            else if (insertKey == "d")
            {
                // tan を挿入
                InsertTextAtCursor("tan()");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 1;
            }
            else if (insertKey == "A")
            {
                // arcsin を挿入
                InsertTextAtCursor("arcsin()");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 1;
            }
            else if (insertKey == "S")
            {
                // arccos を挿入
                InsertTextAtCursor("arccos()");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 1;
            }
            else if (insertKey == "D")
            {
                // arctan を挿入
                InsertTextAtCursor("arctan()");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 1;
            }
            else if (insertKey == "f")
            {
                // √ を挿入
                InsertTextAtCursor("√[]");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                // √[] uses square brackets, and ] is an allowed final character.
                formulaText.CaretIndex = caretIndex - 1;
            }
            // 累乗
            else if (insertKey == "g")
            {
                // ^ を挿入
                InsertTextAtCursor("^()");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 1;
            }

            else if (insertKey == "h")
            {
                // π を挿入
                InsertTextAtCursor("π");
            }
            else if (insertKey == "j")
            {
                // e を挿入
                InsertTextAtCursor("e");
            }
            else if (insertKey == "z")
            {
                // || を挿入
                InsertTextAtCursor("||");
            }
            else if (insertKey == "x")
            {
                // ! を挿入
                InsertTextAtCursor("!");
            }
            else if (insertKey == "c")
            {
                // % を挿入
                InsertTextAtCursor("%");
            }
            else if (insertKey == "v")
            {
                // C を挿入
                InsertTextAtCursor("C(,)");

                // カーソル位置を２個左にずらす
                int caretIndex = formulaText.CaretIndex;
                // Moving back two places puts the caret after ( and before the comma: "C(,)"
                // inserted at 0 ends with the caret at 2, ready for the first argument.
                formulaText.CaretIndex = caretIndex - 2;
            }
            else if (insertKey == "b")
            {
                // P を挿入
                InsertTextAtCursor("P(,)");

                // カーソル位置を２個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 2;
            }
            else if (insertKey == "n")
            {
                // i を挿入
                InsertTextAtCursor("i");
            }
            else if (insertKey == "m")
            {
                // Key m inserts a random number exactly as randomNumberButton_Click does.
                string numberStr = "";

                SettingLogic settingLogic = new SettingLogic();
                numberStr = settingLogic.getDigitCount();
                if (numberStr == "")
                {
                    numberStr = "0";
                }

                Random random = new Random();
                string pickNumber = random.Next(0, (int)Math.Pow(10, Convert.ToDouble(numberStr))).ToString();
                InsertTextAtCursor(pickNumber);
                formulaText.Focus();
            }
            else if (insertKey == "Q")
            {
                // 指数を挿入
                InsertTextAtCursor("10^()");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 1;
            }
            else if (insertKey == "W")
            {
                // ネイピアを挿入
                InsertTextAtCursor("e^()");

                // カーソル位置を１個左にずらす
                int caretIndex = formulaText.CaretIndex;
                formulaText.CaretIndex = caretIndex - 1;
            }
            // = が押されたら計算処理
            else if (insertKey == "\r")
            {
                // Enter runs the same validation and evaluation as equalButton_Click, with three
                // differences. Failed checks do not colour the box pink. A real part of -0 with
                // imaginary part -1 gives "-i". Imaginary parts are kept as matched instead of
                // being rounded to two places.
                try
                {
                    //計算処理をするクラス
                    object result = new object();
                    SettingLogic settingLogic = new SettingLogic();
                    string currentLanguage = settingLogic.GetLanguage();
                    CalculateLogic calculateLogic = new CalculateLogic();

                    //式の最後の文字の検証
                    string lastString = "";
                    lastString = formulaText.Text.Length > 0 ? formulaText.Text[formulaText.Text.Length - 1].ToString() : "";
                    int i;
                    // Same allowed final characters as for the = button.
                    if (lastString != "" && Int32.TryParse(lastString, out i) == false)
                    {
                        if (lastString != ")" && lastString != "π" && lastString != "e" && lastString != "i" && lastString != "%" && lastString != "!" && lastString != "|" && lastString != "]" && lastString != "}")
                        {
                            if (currentLanguage == "japanese")
                            {
                                MessageBox.Show("式の末尾の文字が不正です。");
                                formulaText.Focus();
                                return;
                            }
                            else if (currentLanguage == "english")
                            {
                                MessageBox.Show("The last character in the expression is invalid.");
                                formulaText.Focus();
                                return;
                            }
                        }
                    }
                    //変数の存在チェック
                    string open = "【";
                    string close = "】";
                    if (System.Text.RegularExpressions.Regex.IsMatch(formulaText.Text, open))
                    {
                        if (currentLanguage == "japanese")
                        {
                            MessageBox.Show("式中に【が残っています。");
                            formulaText.Focus();
                            return;
                        }
                        else if (currentLanguage == "english")
                        {
                            MessageBox.Show("【 remains in the formula.");
                            formulaText.Focus();
                            return;
                        }
                    }
                    if (System.Text.RegularExpressions.Regex.IsMatch(formulaText.Text, close))
                    {
                        if (currentLanguage == "japanese")
                        {
                            MessageBox.Show("式中に】が残っています。");
                            formulaText.Focus();
                            return;
                        }
                        else if (currentLanguage == "english")
                        {
                            MessageBox.Show("】 remains in the formula.");
                            formulaText.Focus();
                            return;
                        }
                    }

                    //かっこの数が合うかチェック
                    int open_cnt = System.Text.RegularExpressions.Regex.Count(formulaText.Text, "\\(");
                    int close_cnt = System.Text.RegularExpressions.Regex.Count(formulaText.Text, "\\)");
                    if (open_cnt != close_cnt)
                    {
                        if (currentLanguage == "japanese")
                        {
                            MessageBox.Show("かっこの数が一致しません。計算式を見直してください。");
                            formulaText.Focus();
                            return;
                        }
                        else if (currentLanguage == "english")
                        {
                            MessageBox.Show("Mismatched number of parentheses. Please review the calculation formula.");
                            formulaText.Focus();
                            return;
                        }
                    }

                    //計算式に文字列が入っていないか1文字ずつ検証
                    if (!formulaTextValidityCheck(formulaText.Text))
                    {
                        if (currentLanguage == "japanese")
                        {
                            MessageBox.Show("計算式に不正な文字列が入力されています。計算式を見直してください。");
                            formulaText.Focus();
                            return;
                        }
                        else if (currentLanguage == "english")
                        {
                            MessageBox.Show("An invalid string has been entered in the calculation formula. Please review the calculation formula.");
                            formulaText.Focus();
                            return;
                        }
                    }
                    //計算実行　計算結果表示
                    if (formulaText.Text != "")
                    {
                        //定数や関数を式に組み込む
                        string expression = calculateLogic.TransformExpression(formulaText.Text);
                        if (expression == "∞")
                        {
                            answerText.Text = expression;
                            //計算履歴に保存
                            HistoryModel insertHistoryModel = new HistoryModel();
                            insertHistoryModel.Formula = formulaText.Text;
                            insertHistoryModel.Answer = answerText.Text;
                            HistoryLogic historyLogic = new HistoryLogic();
                            historyLogic.ImportHistory(insertHistoryModel);
                            ReloadHistoryGrid();
                            if (currentLanguage == "japanese")
                            {
                                MessageBox.Show("解が無限大です。");
                                return;
                            }
                            else if (currentLanguage == "english")
                            {
                                MessageBox.Show("The solution is infinite.");
                                return;
                            }
                        }
                        else if (expression.Contains("<") == false && expression.Contains("radian") == false && (Convert.ToDouble(expression) > 1E+15 || Convert.ToDouble(expression) < -1E+15))
                        {
                            answerText.Text = expression;
                            //計算履歴に保存
                            HistoryModel insertHistoryModel = new HistoryModel();
                            insertHistoryModel.Formula = formulaText.Text;
                            insertHistoryModel.Answer = answerText.Text;
                            HistoryLogic historyLogic = new HistoryLogic();
                            historyLogic.ImportHistory(insertHistoryModel);
                            ReloadHistoryGrid();
                            if (currentLanguage == "japanese")
                            {
                                MessageBox.Show("解の桁数が大きすぎる、もしくは小さすぎます。");
                                return;
                            }
                            else if (currentLanguage == "english")
                            {
                                MessageBox.Show("The number of digits in the solution is too large or too small.");
                                return;
                            }
                        }

                        // 数式評価する元の文字列が"()"を含んでいたら、かっこの中身を計算結果に置き換えてから計算する
                        while (expression.Contains("("))
                        {
                            // Innermost groups are evaluated first and wrapped in { }, so each
                            // pass removes the parentheses it matched.
                            expression = System.Text.RegularExpressions.Regex.Replace(
                                expression, @"\(([^()]+)\)", m =>
                                {
                                    string innerExpression = m.Groups[1].Value;
                                    double innerResult = double.Parse(calculateLogic.Evaluate(innerExpression).Result);
                                    return "{" + innerResult.ToString() + "}";
                                }
                            );
                        }

                        expression = expression.Replace("{", "(").Replace("}", ")");

                        //丸め設定
                        string method = settingLogic.GetRoundingMethod();
                        string num = settingLogic.GetNumOfRoundDigits();
                        int iNum = int.Parse(num);
                        Complex resultNumber = new Complex();
                        //double型数値変換に成功
                        if (Double.TryParse(expression, out double number))
                        {
                            result = number;
                        }
                        //radian型出力
                        else if (expression.Contains("radian"))
                        {
                            result = expression.Replace(" 'radian'", "");
                        }
                        else
                        {
                            //double型数値変換に失敗（複素数）
                            string[] parts = expression.Trim('<', '>').Split(';');
                            // Same <real;imaginary> parsing and sign handling as in
                            // equalButton_Click.
                            if (parts.Length == 2 && double.TryParse(parts[0], out double real) && double.TryParse(parts[1], out double imaginary))
                            {
                                resultNumber = new Complex(real, imaginary);
                                string number1;
                                number1 = resultNumber.Real.ToString();
                                string number2;
                                if (resultNumber.Imaginary >= 0)
                                {
                                    number2 = $"+ {resultNumber.Imaginary}i";
                                }
                                else
                                {
                                    number2 = $"{resultNumber.Imaginary}i";
                                }
                                if (number1 == "-0")
                                {

                                    if (number2[0].ToString() != "-")
                                    {
                                        //number2のみ
                                        result = number2.Trim(' ', '+');
                                    }
                                    else if (number2 == "-1i")
                                    {
                                        // Here an imaginary part of -1 with a real part of -0 is
                                        // written "-i".
                                        result = "-i";

                                    }
                                    else
                                    {
                                        //-number2
                                        result = '-' + number2.Trim(' ', '-');

                                    }
                                }
                                else if (number2 == "+ 0i" || number2 == "- 0i")
                                {
                                    result = number1.Trim(' ');
                                }
                                else if (number2 == "+ -0i")
                                {
                                    result = number1.Trim(' ');
                                }
                                else if (number1 != "0")
                                {

                                    if (number2[0].ToString() != "-")
                                    {
                                        result = number1.Trim(' ') + "+" + number2.Trim(' ', '+');
                                    }
                                    else
                                    {
                                        result = number1.Trim(' ') + "-" + number2.Trim(' ', '-');
                                    }
                                }
                                else
                                {
                                    if (number2[0].ToString() != "-")
                                    {
                                        result = number2.Trim(' ', '+');
                                    }
                                    else
                                    {
                                        result = '-' + number2.Trim(' ', '-');
                                    }
                                }
                            }

                        }

                    }
                    else
                    {
                        if (currentLanguage == "japanese")
                        {
                            MessageBox.Show("計算式を入力してください。");
                            return;
                        }
                        else if (currentLanguage == "english")
                        {
                            MessageBox.Show("Please enter the calculation formula.");
                            return;
                        }
                    }
                    if (result == null)
                    {
                        answerText.Text = "";
                    }
                    else if (result.ToString().Contains("E"))
                    {
                        answerText.Text = result.ToString();
                    }
                    else
                    {
                        //解の丸め設定
                        string method = settingLogic.GetRoundingMethod();
                        string num = settingLogic.GetNumOfRoundDigits();
                        // Same pattern as for the = button: group 1 is the real or pure-imaginary
                        // part, group 2 the signed imaginary part, and group 3 a plain decimal.
                        Match match = Regex.Match(result.ToString(), @"^([-+]?\d*\.?\d*)\s*([-+]\s*\d*\.?\d*)?i$|^([-+]?\d*\.?\d+)$");
                        decimal number1;
                        number1 = 0;
                        string number2 = "";


                        if (match.Groups.Count == 1 && match.Groups[0].Value != "")
                        {
                            number1 = Convert.ToDecimal(match.Groups[0].Value);
                            number2 = "";
                        }
                        else if (match.Groups[0].Value != "" && match.Groups[2].Value == "" && match.Groups[0].Value.Substring(match.Groups[0].Value.Length - 1) == "i")
                        {
                            number1 = 0;
                            // The imaginary text is used as matched, so "1.23456i" stays
                            // "1.23456i".
                            number2 = match.Groups[1].Value;
                        }
                        else if (match.Groups[0].Value != "" && match.Groups[2].Value == "" && match.Groups[0].Value.Substring(match.Groups[0].Value.Length - 1) != "i")
                        {
                            number1 = Convert.ToDecimal(match.Groups[0].Value);
                            number2 = "";
                        }
                        else
                        {
                            number1 = Convert.ToDecimal(match.Groups[1].Value);
                            // Group 2 keeps its sign, so "3-2.567i" gives "-2.567" unrounded, and
                            // the display joins it after the rounded real part.
                            number2 = match.Groups[2].Value;
                        }
                        // Same scale, round and unscale steps for the real part as for =.
                        number1 = number1 * (Convert.ToDecimal(Math.Pow(10, Convert.ToDouble(num))));
                        if (method == "0")
                        {
                            number1 = Math.Round(number1, 0, MidpointRounding.ToEven);
                        }
                        else if (method == "1")
                        {
                            number1 = Math.Ceiling(number1);
                        }
                        else
                        {
                            number1 = Math.Floor(number1);
                        }
                        number1 = number1 / (Convert.ToDecimal(Math.Pow(10, Convert.ToInt32(num))));
                        if (number1 != 0 && number2 == "")
                        {
                            answerText.Text = number1.ToString();
                        }
                        else if (number1 == 0 && number2 != "")
                        {
                            answerText.Text = number2 + "i";
                        }
                        else if (number1 != 0 && number2 != "")
                        {
                            answerText.Text = number1.ToString() + number2 + "i";
                        }
                        else
                        {
                            answerText.Text = "0";
                        }
                    }

                    //計算履歴に保存
                    HistoryModel insertHistoryModel1 = new HistoryModel();
                    // Saves the formula and the shown answer, then reloads the history grid.
                    insertHistoryModel1.Formula = formulaText.Text;
                    insertHistoryModel1.Answer = answerText.Text;
                    HistoryLogic historyLogic1 = new HistoryLogic();
                    historyLogic1.ImportHistory(insertHistoryModel1);
                    ReloadHistoryGrid();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // それ以外（数字や演算子）はそのまま挿入
                InsertTextAtCursor(insertKey);
            }
            // Focus returns to the formula box after every key, including after an evaluation.
            formulaText.Focus();
        }

        // 文字列計算不可文判別処理。
        private bool formulaTextValidityCheck(string formula)
        {
            // Removes each calcItems token in list order; the formula is valid when only
            // whitespace remains. Example: "sin(30°)+2" loses its digits, then +, then sin, then
            // °, then the parentheses, leaving "". "2x" keeps "x" and fails. Empty text is valid
            // here and is rejected later by the evaluation code.
            foreach (string calcItem in calcItems)
            {
                formula = formula.Replace(calcItem, "");
            }
            formula = formula.Trim();
            if (formula == "")
            {
                return true;
            }

            return false;
        }

    }


}
