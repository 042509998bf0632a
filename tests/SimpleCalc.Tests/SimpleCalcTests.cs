/*
 * Starts the built SimpleCalc.dll under dotnet as a child process, types scripted lines into its
 * standard input and checks the text it prints. Run gathers the whole output, closes input once
 * the lines are sent and reports whether the process exited within a minute. Each test then looks
 * for expected pieces of that output, in which prompts, echoed answers and results appear
 * together.
 */
using System.Diagnostics;
using Xunit;

namespace SimpleCalc.Tests
{
    /// <summary>
    /// Starts SimpleCalc as its user does and types the input at its prompt.
    /// </summary>
    public class SimpleCalcTests
    {
        private static (string Output, bool Exited) Run(params string[] lines)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "SimpleCalc.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using var process = Process.Start(start)!;
            // Reading starts before any input is written, so the child cannot stall on a full
            // output pipe while the test is still writing.
            var output = process.StandardOutput.ReadToEndAsync();
            foreach (string line in lines)
            {
                process.StandardInput.WriteLine(line);
            }
            // Closing input gives the program end of input once the scripted lines are used up.
            process.StandardInput.Close();
            bool exited = process.WaitForExit(60000);
            // Carriage returns are removed so expected texts can use "\n" alone.
            return (output.Result.Replace("\r", ""), exited);
        }

        [Fact]
        public void Add_PrintsTheSumOfTheNumbers()
        {
            // The command, then the count 3, then the three numbers.
            var (output, _) = Run("add", "3", "1", "2", "3");

            Assert.Contains("Welcome to SimpleCalc v.0.0.1!", output);
            Assert.Contains("\n1 + 2 + 3\n = 6 \n", output);
        }

        [Fact]
        public void SubMultDiv_ChainFromTheFirstNumberLeftToRight()
        {
            // "DIV" in capitals is accepted; results chain left to right: 10-4-1 is 5 and 8/2/2 is
            // 2.
            var (output, _) = Run("sub", "3", "10", "4", "1", "DIV", "3", "8", "2", "2", "mult", "2", "2.5", "-4");

            Assert.Contains("\n10 - 4 - 1\n = 5 \n", output);
            Assert.Contains("\n8 / 2 / 2\n = 2 \n", output);
            Assert.Contains("\n2.5 * -4\n = -10 \n", output);
        }

        [Fact]
        public void CountBelowTwo_IsRefusedAndThePromptReturns()
        {
            // The count 1 is refused and the prompt returns; the next "add" with count 2 then
            // gives 5+7=12.
            var (output, _) = Run("add", "1", "add", "2", "5", "7");

            Assert.Contains("How many numbers? Error! Invalid number count (<2).\n\n>>> ", output);
            Assert.Contains("\n5 + 7\n = 12 \n", output);
        }

        [Fact]
        public void Help_ListsTheInstalledCommands()
        {
            var (output, _) = Run("?");

            Assert.Contains("Installed commands:\n   about   clear   quit   help   ?   add   sub   mult   div\n", output);
        }

        [Fact]
        public void EmptyOrUnknownCommand_IsReported()
        {
            var (output, _) = Run("", "square");

            Assert.Contains(">>> Error! No command specified.\n", output);
            Assert.Contains(">>> Error! The command specified, \"square\", is invalid.\n", output);
        }

        [Fact]
        public void Quit_AsksAndEndsOnlyOnYes()
        {
            // After "n" the prompt returns; the second quit gets "x", then "y", and output ends at
            // "Quitting . . .", so the trailing "help" is never answered.
            var (output, exited) = Run("quit", "n", "quit", "x", "y", "help");

            Assert.True(exited);
            Assert.Contains("Are you sure you want to quit [Y/N]? N\n", output);
            Assert.EndsWith("Are you sure you want to quit [Y/N]? Y\nQuitting . . .", output);
        }
    }
}
