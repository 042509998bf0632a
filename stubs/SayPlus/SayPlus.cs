// Stand-in for the SayPlus extension to Small Basic, which no package registry here serves: the
// members that SimpleCalc calls.
using Microsoft.SmallBasic.Library;

namespace SayPlus
{
    public static class SPTextWindow
    {
        /// <summary>Ends the current line of the text window.</summary>
        public static void ReturnLine()
        {
            TextWindow.WriteLine("");
        }
    }

    public static class SPSpecialChars
    {
        public static Primitive Quotation => "\"";
    }
}
