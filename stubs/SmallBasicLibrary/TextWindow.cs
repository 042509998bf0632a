// Stand-in for Small Basic's library, which no package registry here serves: the text window is
// this program's console. Where input is piped, each key that the program waits for is the first
// character of the next line. When input ends, the program ends as if its window were closed.
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
    public static class TextWindow
    {
        public static Primitive Title
        {
            set => Console.Title = value.ToString();
        }

        public static Primitive ForegroundColor
        {
            set => Console.ForegroundColor = Color(value, Console.ForegroundColor);
        }

        public static Primitive BackgroundColor
        {
            set => Console.BackgroundColor = Color(value, Console.BackgroundColor);
        }

        private static ConsoleColor Color(Primitive name, ConsoleColor current)
        {
            return Enum.TryParse(name.ToString(), true, out ConsoleColor color) ? color : current;
        }

        /// <summary>The console is always shown.</summary>
        public static void Show()
        {
        }

        /// <summary>The console stays until the program ends.</summary>
        public static void Hide()
        {
        }

        public static void Write(Primitive data)
        {
            Console.Write(data.ToString());
        }

        public static void WriteLine(Primitive data)
        {
            Console.WriteLine(data.ToString());
        }

        public static void Clear()
        {
            Console.Clear();
        }

        public static Primitive Read()
        {
            return ReadLine();
        }

        /// <summary>Reads lines until one holds a number.</summary>
        public static Primitive ReadNumber()
        {
            while (true)
            {
                if (decimal.TryParse(ReadLine(), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number))
                {
                    return number;
                }
            }
        }

        public static Primitive ReadKey()
        {
            if (!Console.IsInputRedirected)
            {
                return Console.ReadKey(true).KeyChar.ToString();
            }
            string line = ReadLine();
            return line == "" ? "" : line.Substring(0, 1);
        }

        public static void PauseWithoutMessage()
        {
            ReadKey();
        }

        private static string ReadLine()
        {
            string? line = Console.ReadLine();
            if (line == null)
            {
                Program.End();
            }
            return line!;
        }
    }
}
