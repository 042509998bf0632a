// Stand-in for Small Basic's library, which no package registry here serves: the clock, the
// program, text and the application start that SimpleCalc calls.
namespace Microsoft.SmallBasic.Library
{
    public static class Clock
    {
        public static Primitive Year => DateTime.Now.Year;
    }

    public static class Program
    {
        public static void Delay(Primitive milliSeconds)
        {
            Thread.Sleep((int)decimal.Parse(milliSeconds.ToString()));
        }

        public static void End()
        {
            Console.ResetColor();
            Environment.Exit(0);
        }
    }

    public static class Text
    {
        public static Primitive ConvertToLowerCase(Primitive text)
        {
            return text.ToString().ToLowerInvariant();
        }
    }
}

namespace Microsoft.SmallBasic.Library.Internal
{
    public static class SmallBasicApplication
    {
        /// <summary>A console program needs no set-up before it starts.</summary>
        public static void BeginProgram()
        {
        }
    }
}
