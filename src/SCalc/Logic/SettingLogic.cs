/*
 * Passes settings chosen in the setup windows to this class's update methods, and reads or writes
 * the window expansion flag through a SettingModel kept for the object's lifetime.
 */
using SCalc.Model;

namespace SCalc.Logic
{
    public partial class SettingLogic
    {
        private SettingModel setting = new SettingModel();

        public void SettingLang(string str)
        {
            UpdateLanguage(str);
        }

        public void InsertUserName(string str)
        {
            UpdateUserName(str);
        }
        /// <summary>
        /// Stores the rounding method before its digit count; both arrive as strings.
        /// </summary>
        public void InsertRoundSettings(string str1, string str2)
        {
            UpdateRoundingMethod(str1);
            UpdateNumOfRoundDigits(str2);

        }

        public void SettingDigitsOfRandomNumber(string str)
        {
            updateDigitCount(str);
        }
        public string GetWindowExpansion()
        {
            string Bool;
            Bool = setting.GetSettingValue("expansion");
            return Bool;
        }
        public void SetWindowExpansion(string str)
        {
            setting.SetWindowExpansion(str);
        }
    }

}
