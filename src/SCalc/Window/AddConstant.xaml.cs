/*
 * Code-behind for a WPF window where the user types a constant's value on an on-screen keypad and
 * saves it under a name. Most keypad handlers first ask Validate_formulaText whether the caret may
 * take input. They then add text at the caret through InsertTextAtCursor, or through MoveCaret for
 * bracketed function templates, and return focus to constantValueText. The value box's text and
 * caret are the only state the keypad shares. Saving reads the user name and language from
 * SettingLogic, checks the fields, asks for confirmation, rejects duplicate names through
 * ConstantLogic and then stores the constant.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using SCalc.Logic;

namespace SCalc.Window
{
    /// <summary>
    /// AddConstant.xaml の相互作用ロジック
    /// </summary>
    public partial class AddConstant
    {
        public AddConstant()
        {
            InitializeComponent();
        }

        private void oneButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("1");
            constantValueText.Focus();
        }

        private void twoButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("2");
            constantValueText.Focus();
        }

        private void threeButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("3");
            constantValueText.Focus();
        }

        private void plusButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("+");
            constantValueText.Focus();
        }

        private void minusButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("-");
            constantValueText.Focus();
        }

        private void fourButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("4");
            constantValueText.Focus();
        }

        private void fiveButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("5");
            constantValueText.Focus();
        }

        private void sixButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("6");
            constantValueText.Focus();
        }

        private void multiplyButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("*");
            constantValueText.Focus();
        }

        private void divideButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("/");
            constantValueText.Focus();
        }

        private void sevenButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("7");
            constantValueText.Focus();
        }

        private void eightButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("8");
            constantValueText.Focus();
        }

        private void nineButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("9");
            constantValueText.Focus();
        }

        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Works like Backspace: it removes the character just before the caret and moves the
            // caret back one place. For example, "12+" with the caret at 3 becomes "12" with the
            // caret at 2. At position 0 nothing is removed. It skips Validate_formulaText, so it
            // can delete a brace of "{i}".
            int cursorPosition = constantValueText.CaretIndex;

            if (cursorPosition > 0)
            {
                string currentText = constantValueText.Text;
                constantValueText.Text = currentText.Remove(cursorPosition - 1, 1);
                constantValueText.CaretIndex = cursorPosition - 1;
            }
            constantValueText.Focus();
        }

        private void allClearButton_Click(object sender, RoutedEventArgs e)
        {
            // Clears the whole value at once. The constant name box is not touched.
            constantValueText.Text = "";
            constantValueText.Focus();
        }

        private void logButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            // MoveCaret leaves the caret between the parentheses, so the argument can be typed
            // straight away.
            MoveCaret("log()");
            constantValueText.Focus();
        }

        private void lnButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            MoveCaret("ln()");
            constantValueText.Focus();
        }

        private void startParenthesesButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("(");
            constantValueText.Focus();
        }

        private void endParenthesesButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor(")");
            constantValueText.Focus();
        }

        private void negativeButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            // Inserts the same "-" character as minusButton_Click, so the stored text does not
            // tell a sign apart from a subtraction.
            InsertTextAtCursor("-");
            constantValueText.Focus();
        }

        private void sinButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            MoveCaret("sin()");
            constantValueText.Focus();
        }

        private void cosButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            MoveCaret("cos()");
            constantValueText.Focus();
        }

        private void tanButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            MoveCaret("tan()");
            constantValueText.Focus();
        }

        private void roteButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            // The root template uses square brackets. MoveCaret still places the caret inside
            // them, because it also checks for a trailing ']'.
            MoveCaret("√[]");
            constantValueText.Focus();
        }

        private void exponentialButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            MoveCaret("^()");
            constantValueText.Focus();
        }

        private void piButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("π");
            constantValueText.Focus();
        }

        private void napierButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("e");
            constantValueText.Focus();
        }

        private void complexNumberButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            // Inserts the imaginary unit as the three-character token "{i}". Validate_formulaText
            // uses the braces to stop later input from landing inside this token.
            InsertTextAtCursor("{i}");
            constantValueText.Focus();
        }

        private void zeroButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor("0");
            constantValueText.Focus();
        }

        private void periodButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Validate_formulaText()))
            {
                return;
            }
            InsertTextAtCursor(".");
            constantValueText.Focus();
        }

        private void leftButton_Click(object sender, RoutedEventArgs e)
        {
            // Moves the caret one place left and stops at 0, so it never goes negative.
            int cursorPosition = constantValueText.SelectionStart;
            if (cursorPosition > 0)
            {
                cursorPosition -= 1;
            }
            constantValueText.SelectionStart = cursorPosition;
            constantValueText.Focus();
        }

        private void rightButton_Click(object sender, RoutedEventArgs e)
        {
            int cursorPosition = constantValueText.SelectionStart;
            // Unlike leftButton_Click, this handler does no bounds check of its own before moving
            // the caret one place right.
            cursorPosition += 1;
            constantValueText.SelectionStart = cursorPosition;
            constantValueText.Focus();
        }

        private bool Validate_formulaText()
        {
            // Returns false, after showing a message, when the caret sits directly after a '{' or
            // directly before a '}'. The keypad handlers return early on false, so no text is
            // inserted there.
            int selectionIndex = constantValueText.SelectionStart;
            string inputText = constantValueText.Text;

            // When the caret is at the end, input is always allowed. The early return also means
            // LastIndexOf below never gets a start index equal to the text length.
            if (selectionIndex == inputText.Length)
            {
                constantValueText.Focus();
                return true;
            }
            // symbol_start is the nearest '{' at or before the caret, and symbol_end is the
            // nearest '}' at or after it. For "2{i}" with the caret at 2, symbol_start is 1, and 2
            // > 1 and 2 < 3, so the position is blocked. With the caret at 3, symbol_end is 3, and
            // 3 > 2 and 3 < 4, so it is blocked as well. With the caret at 1 (before '{'), neither
            // test holds.
            int symbol_start = inputText.LastIndexOf('{', selectionIndex);
            int symbol_end = inputText.IndexOf('}', selectionIndex);
            // Taken together, these tests only match a caret exactly at symbol_start + 1 or
            // exactly at symbol_end.
            bool result_start = (symbol_start != -1 && selectionIndex > symbol_start && selectionIndex < symbol_start + 2);
            bool result_end = (symbol_end != -1 && selectionIndex > symbol_end - 1 && selectionIndex < symbol_end + 1);

            if (result_start || result_end)
            {
                MessageBox.Show("この位置には入力できません。");
                return false;
            }
            constantValueText.Focus();
            return true;
        }

        private void InsertTextAtCursor(string textToInsert)
        {
            // Rebuilds the text with the new characters spliced in at the caret, then puts the
            // caret just after them. For example, "12" with the caret at 1 and "+" inserted
            // becomes "1+2" with the caret at 2, so repeated presses type left to right.
            int cursorPosition = constantValueText.CaretIndex;
            string currentText = constantValueText.Text;
            constantValueText.Text = currentText.Insert(cursorPosition, textToInsert);
            constantValueText.CaretIndex = cursorPosition + textToInsert.Length;
        }

        private void MoveCaret(string textToAdd)
        {
            // Inserts a function template. If the template ends in ')', '|' or ']', the caret goes
            // one character before its end, which is inside the brackets. For example, "2" with
            // the caret at 1 plus "sin()" becomes "2sin()" with the caret at 1 + 5 - 1 = 5,
            // between "(" and ")". For any other ending, the caret is not set here.
            int cursorPosition = constantValueText.CaretIndex;
            constantValueText.Text = constantValueText.Text.Insert(cursorPosition, textToAdd);
            if (textToAdd[textToAdd.Length - 1].ToString() == ")" || textToAdd[textToAdd.Length - 1].ToString() == "|" || textToAdd[textToAdd.Length - 1].ToString() == "]")
            {
                constantValueText.CaretIndex = cursorPosition + textToAdd.Length - 1;
            }
        }

        private void addConstantButton_Click(object sender, RoutedEventArgs e)
        {
            // SettingLogic supplies both the user name that is stored with the constant and the
            // language used to pick the message text.
            SettingLogic settingLogic = new SettingLogic();
            string user_name = settingLogic.GetUserName();
            string language = settingLogic.GetLanguage();
            ConstantLogic constantLogic = new ConstantLogic();
            // The initial Yes is always replaced, because one of the two confirmation branches
            // below always runs.
            MessageBoxResult result = MessageBoxResult.Yes;

            // The name only needs to be non-blank after trimming. For a language value other than
            // "japanese" or "english", neither branch shows a message or returns, so the flow
            // carries on with the blank field.
            if (constantNameText.Text.Trim() == "")
            {
                if (language == "japanese")
                {
                    MessageBox.Show("定数名を入力してください。");
                    constantNameText.Focus();
                    return;
                }
                else if (language == "english")
                {
                    MessageBox.Show("Please enter the constant name.");
                    constantNameText.Focus();
                    return;
                }
            }

            if (constantValueText.Text.Trim() == "")
            {
                if (language == "japanese")
                {
                    MessageBox.Show("定数を入力してください。");
                    constantValueText.Focus();
                    return;
                }
                else if (language == "english")
                {
                    MessageBox.Show("Please enter the constant.");
                    constantValueText.Focus();
                    return;
                }
            }

            // Any language other than "japanese" gets the English confirmation.
            if (language == "japanese")
            {
                result = MessageBox.Show("定数情報を保存してもよろしいですか？", "定数情報保存", MessageBoxButton.YesNo);
            }
            else
            {
                result = MessageBox.Show("Are you sure you want to save constant information?", "Constant information storage", MessageBoxButton.YesNo);
            }

            // The duplicate-name check runs after the confirmation dialog, whatever the answer
            // was. It uses the untrimmed name, while the blank check above trims it.
            if (constantLogic.CountSameNameConstant(constantNameText.Text) != 0)
            {
                MessageBox.Show("同名の定数が存在します。命名しなおしてください。");
                return;
            }

            // Only an explicit Yes saves. A No leaves both fields as they are, so the user can
            // edit them and try again.
            if ((result == MessageBoxResult.Yes))
            {
                // The raw name, the raw value text and the current user name are passed on
                // unchanged. No evaluation or parsing of the value happens here.
                constantLogic.InsertConstant(constantNameText.Text, constantValueText.Text, user_name);

                if (language == "japanese")
                {
                    MessageBox.Show("定数情報を保存しました。");
                }
                else
                {
                    MessageBox.Show("Constant information has been saved.");
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SettingLogic settingLogic = new SettingLogic();
            // Sets the labels, the button text and the window title from the saved language. Other
            // language values leave the captions defined in the XAML.
            string language = settingLogic.GetLanguage();

            if (language == "japanese")
            {
                messageLabel.Content = "以下に登録内容を入力してください。";
                constantNameLabel.Content = "定数名";
                constantValueLabel.Content = "定数値";
                addConstantButton.Content = "登録";
                this.Title = "定数登録";
            }
            else if (language == "english")
            {
                messageLabel.Content = "Enter your registration details below.";
                constantNameLabel.Content = "constant name";
                constantValueLabel.Content = "constant value";
                addConstantButton.Content = "entry";
                this.Title = "Add Constant";
            }
        }
    }
}
