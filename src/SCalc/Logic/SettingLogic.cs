using SCalc.Model;

namespace SCalc.Logic
{
    public class SettingLogic
    {
        private SettingModel setting = new SettingModel();
        public string GetLanguage()
        {
            string language;
            language = setting.GetSettingValue("languageValue");
            return language;
        }

        public void SettingLang(string str)
        {
            setting.SetLanguageValue(str);
        }

        public string GetUserName()
        {
            string name;
            name = setting.GetSettingValue("userName");
            return name;
        }
        public void InsertUserName(string str)
        {
            setting.SetUserName(str);
        }
        public string GetRoundingMethod()
        {

            string name;
            name = setting.GetSettingValue("rounding_method");
            return name;
        }

        public string GetNumOfRoundDigits()
        {
            string name;
            name = setting.GetSettingValue("rounding_digit");
            return name;
        }
        public void InsertRoundSettings(string str1, string str2)
        {
            setting.SettingRoundValue(str1, str2);

        }

        public string getDigitCount()
        {
            string strBuffer;
            strBuffer = setting.GetSettingValue("digits_of_random_number");
            return strBuffer;
        }
        public void SettingDigitsOfRandomNumber(string str)
        {
            setting.SetDigitsOfRandomNumber(str);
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
