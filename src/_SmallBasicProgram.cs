/*
 * Runs an interactive text-window calculator that loops forever. Each pass reads one command line,
 * lowercases it and dispatches it through an if-else chain on the exact text. All state lives in
 * static Primitive fields that persist across passes, so values such as the previous command and
 * the number list carry over from one command to the next. loadcomdb must run before the loop
 * because the help listing reads its count and names. The arithmetic commands each read a count,
 * collect that many numbers into numlist, fold them left to right, and print the expression
 * followed by its result; only a confirmed quit leaves the loop, by ending the program.
 */
#pragma warning disable 0162
using SayPlus;
using System;
using System.Collections.Generic;
using Microsoft.SmallBasic.Library;
using Microsoft.SmallBasic.Library.Internal;

/// <summary>
/// This is an internal class that has all the global variables as its static members
/// </summary>
internal sealed class _SmallBasicProgram {
  //Generated from Current Year
  private static Primitive year;
  
  //Generated from Clear Command Output
  private static Primitive nullcommand;
  
  //Generated from Raw Command Read From Textwindow
  private static Primitive rawcommand;
  
  //Generated from Command Read From Textwindow
  private static Primitive command;
  
  //Generated from Index Of Installed Command Being Listed
  private static Primitive comnum;
  
  //Generated from List Of Installed Commands (count at index 0)
  private static Primitive comdb;
  
  //Generated from Raw User Answer To Quit
  private static Primitive rawquitkey;
  
  //Generated from User Answer To Quit
  private static Primitive quitkey;
  
  //Generated from Amount Of Numbers To Calculate With
  private static Primitive numcount;
  
  //Generated from Number ID Of Current Loop (numcount)
  private static Primitive numindex;
  
  //Generated from Input Numbers
  private static Primitive numlist;
  
  //Generated from The Result Of The Calculation
  private static Primitive output;

  /// <summary>
  /// Entry point of the program. This is automatically called by the compiled to application.
  /// </summary>
  internal static void _Main() {
    SmallBasicApplication.BeginProgram();
    // The year is read once at startup and reused in both the banner and the about screen.
    year = Clock.Year;
    // nullcommand is a marker string that rawcommand is reset to at the top of each pass; the
    // error branch treats a command equal to it the same as an empty line.
    nullcommand = "§null";
    // comdb has to be filled before the first prompt so that a help command can list it.
    loadcomdb();
    TextWindow.Show();
    TextWindow.Title = "SimpleCalc";
    TextWindow.ForegroundColor = "White";
    TextWindow.BackgroundColor = "Black";
    // Throughout the program, each colour change is followed by a 20 ms pause before any text is
    // written.
    Program.Delay(20);
    TextWindow.WriteLine("Welcome to SimpleCalc v.0.0.1!");
    TextWindow.WriteLine("(C)" + year + " - Alex Sample & Sample Studio");
    while (true) {
      rawcommand = nullcommand;
      // At this point command still holds the previous pass's value. After a clear, the blank
      // separator line is skipped so the emptied window starts on its top line; on the first pass
      // command has not been set, so a blank line is printed.
      if (command == "clear") {
        donothing();
      }
      else {
        TextWindow.WriteLine("");
      }
      command = "";
      TextWindow.ForegroundColor = "DarkBlue";
      Program.Delay(20);
      TextWindow.Write(">>> ");
      TextWindow.ForegroundColor = "Blue";
      Program.Delay(20);
      rawcommand = TextWindow.Read();
      TextWindow.ForegroundColor = "White";
      Program.Delay(20);
      // Lowercasing makes matching case-insensitive, so "ADD" and "Add" both reach the add branch;
      // error messages also show the lowercased text.
      command = Text.ConvertToLowerCase(rawcommand);
      if (command == "quit") {
        TextWindow.ForegroundColor = "DarkYellow";
        Program.Delay(20);
        TextWindow.Write("Are you sure you want to quit [Y/N]? ");
        TextWindow.ForegroundColor = "Yellow";
        Program.Delay(20);
        // Any key other than y or n (in either case) is ignored and the loop waits for another
        // key; only the chosen letter is echoed, in uppercase.
        while (true) {
          rawquitkey = TextWindow.ReadKey();
          quitkey = Text.ConvertToLowerCase(rawquitkey);
          if (quitkey == "y") {
            TextWindow.WriteLine("Y");
            TextWindow.ForegroundColor = "Red";
            Program.Delay(20);
            TextWindow.Write("Quitting . . .");
            TextWindow.ForegroundColor = "White";
            // The pause of about one second keeps the quitting message visible before the window
            // is cleared and hidden.
            Program.Delay(1020);
            TextWindow.Clear();
            TextWindow.Hide();
            Program.End();
            // The return leaves _Main as well, so nothing after the Program.End call runs.
            return;
          }
          else {
            if (quitkey == "n") {
              TextWindow.WriteLine("N");
              TextWindow.ForegroundColor = "White";
              Program.Delay(20);
              // The break leaves only the key loop; the outer loop then shows a fresh prompt.
              break;
            }
          }
        }
      }
      else if ((command == "help") || (command == "?")) {
        TextWindow.ForegroundColor = "Green";
        Program.Delay(20);
        TextWindow.WriteLine("Installed commands:");
        TextWindow.ForegroundColor = "DarkGreen";
        Program.Delay(20);
        comnum = 1;
        // The bound is comdb entry 0, which is 9, so the names at indexes 1 through 9 are written
        // on one line, each prefixed with three spaces, before ReturnLine is called.
        while (comnum <= Primitive.GetArrayValue(comdb, 0)) {
          TextWindow.Write("   " + Primitive.GetArrayValue(comdb, comnum));
          comnum = comnum + 1;
        }
        TextWindow.ForegroundColor = "White";
        Program.Delay(20);
        SPTextWindow.ReturnLine();
      }
      else if (command == "add") {
        TextWindow.ForegroundColor = "DarkYellow";
        Program.Delay(20);
        TextWindow.Write("How many numbers? ");
        TextWindow.ForegroundColor = "Yellow";
        Program.Delay(20);
        numcount = TextWindow.ReadNumber();
        TextWindow.ForegroundColor = "White";
        Program.Delay(20);
        // A count below 2 prints an error and goes back to the prompt. Counts are not rounded: 2.5
        // passes this check, and the loop then runs with numindex 1 and 2, reading two numbers.
        if (numcount < 2) {
          TextWindow.ForegroundColor = "Red";
          Program.Delay(20);
          TextWindow.WriteLine("Error! Invalid number count (<2).");
          TextWindow.ForegroundColor = "White";
          Program.Delay(20);
        }
        else {
          numindex = 1;
          while (numindex <= numcount) {
            TextWindow.ForegroundColor = "DarkGreen";
            Program.Delay(20);
            TextWindow.Write("Enter # " + numindex + " of " + numcount + ": ");
            TextWindow.ForegroundColor = "Green";
            Program.Delay(20);
            // SetArrayValue returns the updated array, so its result has to be assigned back to
            // numlist. numlist is never cleared; slots above numcount left over from an earlier
            // command remain, but every loop here reads only indexes 1 through numcount.
            numlist = Primitive.SetArrayValue(TextWindow.ReadNumber(), numlist, numindex);
            numindex = numindex + 1;
          }
          TextWindow.ForegroundColor = "White";
          Program.Delay(20);
          // The sum starts at 0, so the inputs 3, 4, 5 give 0+3+4+5 = 12.
          output = 0;
          numindex = 1;
          while (numindex <= numcount) {
            output = output + Primitive.GetArrayValue(numlist, numindex);
            numindex = numindex + 1;
          }
          TextWindow.WriteLine("");
          // The expression is echoed as the first number followed by " + " and each further
          // number, for example "3 + 4 + 5"; the result then appears as " = 12 " on a green
          // background, padded with spaces.
          TextWindow.Write(Primitive.GetArrayValue(numlist, 1));
          numindex = 2;
          while (numindex <= numcount) {
            TextWindow.Write(" + " + Primitive.GetArrayValue(numlist, numindex));
            numindex = numindex + 1;
          }
          SPTextWindow.ReturnLine();
          TextWindow.ForegroundColor = "White";
          TextWindow.BackgroundColor = "DarkGreen";
          Program.Delay(20);
          TextWindow.WriteLine(" = " + output + " ");
          TextWindow.ForegroundColor = "White";
          // Resetting the background to black stops later text from being highlighted as well.
          TextWindow.BackgroundColor = "Black";
          Program.Delay(20);
        }
      }
      else if (command == "sub") {
        TextWindow.ForegroundColor = "DarkYellow";
        Program.Delay(20);
        TextWindow.Write("How many numbers? ");
        TextWindow.ForegroundColor = "Yellow";
        Program.Delay(20);
        numcount = TextWindow.ReadNumber();
        TextWindow.ForegroundColor = "White";
        Program.Delay(20);
        if (numcount < 2) {
          TextWindow.ForegroundColor = "Red";
          Program.Delay(20);
          TextWindow.WriteLine("Error! Invalid number count (<2).");
          TextWindow.ForegroundColor = "White";
          Program.Delay(20);
        }
        else {
          numindex = 1;
          while (numindex <= numcount) {
            TextWindow.ForegroundColor = "DarkGreen";
            Program.Delay(20);
            TextWindow.Write("Enter # " + numindex + " of " + numcount + ": ");
            TextWindow.ForegroundColor = "Green";
            Program.Delay(20);
            numlist = Primitive.SetArrayValue(TextWindow.ReadNumber(), numlist, numindex);
            numindex = numindex + 1;
          }
          TextWindow.ForegroundColor = "White";
          Program.Delay(20);
          // Subtraction seeds output with the first number and subtracts the rest left to right:
          // the inputs 10, 3, 2 give 10-3-2 = 5.
          output = Primitive.GetArrayValue(numlist, 1);
          numindex = 2;
          while (numindex <= numcount) {
            output = output - Primitive.GetArrayValue(numlist, numindex);
            numindex = numindex + 1;
          }
          TextWindow.WriteLine("");
          TextWindow.Write(Primitive.GetArrayValue(numlist, 1));
          numindex = 2;
          while (numindex <= numcount) {
            TextWindow.Write(" - " + Primitive.GetArrayValue(numlist, numindex));
            numindex = numindex + 1;
          }
          SPTextWindow.ReturnLine();
          TextWindow.ForegroundColor = "White";
          TextWindow.BackgroundColor = "DarkGreen";
          Program.Delay(20);
          TextWindow.WriteLine(" = " + output + " ");
          TextWindow.ForegroundColor = "White";
          TextWindow.BackgroundColor = "Black";
          Program.Delay(20);
        }
      }
      else if (command == "mult") {
        TextWindow.ForegroundColor = "DarkYellow";
        Program.Delay(20);
        TextWindow.Write("How many numbers? ");
        TextWindow.ForegroundColor = "Yellow";
        Program.Delay(20);
        numcount = TextWindow.ReadNumber();
        TextWindow.ForegroundColor = "White";
        Program.Delay(20);
        if (numcount < 2) {
          TextWindow.ForegroundColor = "Red";
          Program.Delay(20);
          TextWindow.WriteLine("Error! Invalid number count (<2).");
          TextWindow.ForegroundColor = "White";
          Program.Delay(20);
        }
        else {
          numindex = 1;
          while (numindex <= numcount) {
            TextWindow.ForegroundColor = "DarkGreen";
            Program.Delay(20);
            TextWindow.Write("Enter # " + numindex + " of " + numcount + ": ");
            TextWindow.ForegroundColor = "Green";
            Program.Delay(20);
            numlist = Primitive.SetArrayValue(TextWindow.ReadNumber(), numlist, numindex);
            numindex = numindex + 1;
          }
          TextWindow.ForegroundColor = "White";
          Program.Delay(20);
          // The product is seeded with the first number rather than 0, since a seed of 0 would
          // make every product 0: the inputs 2, 3, 4 give 24.
          output = Primitive.GetArrayValue(numlist, 1);
          numindex = 2;
          while (numindex <= numcount) {
            output = output * Primitive.GetArrayValue(numlist, numindex);
            numindex = numindex + 1;
          }
          TextWindow.WriteLine("");
          TextWindow.Write(Primitive.GetArrayValue(numlist, 1));
          numindex = 2;
          while (numindex <= numcount) {
            TextWindow.Write(" * " + Primitive.GetArrayValue(numlist, numindex));
            numindex = numindex + 1;
          }
          SPTextWindow.ReturnLine();
          TextWindow.ForegroundColor = "White";
          TextWindow.BackgroundColor = "DarkGreen";
          Program.Delay(20);
          TextWindow.WriteLine(" = " + output + " ");
          TextWindow.ForegroundColor = "White";
          TextWindow.BackgroundColor = "Black";
          Program.Delay(20);
        }
      }
      else if (command == "div") {
        TextWindow.ForegroundColor = "DarkYellow";
        Program.Delay(20);
        TextWindow.Write("How many numbers? ");
        TextWindow.ForegroundColor = "Yellow";
        Program.Delay(20);
        numcount = TextWindow.ReadNumber();
        TextWindow.ForegroundColor = "White";
        Program.Delay(20);
        if (numcount < 2) {
          TextWindow.ForegroundColor = "Red";
          Program.Delay(20);
          TextWindow.WriteLine("Error! Invalid number count (<2).");
          TextWindow.ForegroundColor = "White";
          Program.Delay(20);
        }
        else {
          numindex = 1;
          while (numindex <= numcount) {
            TextWindow.ForegroundColor = "DarkGreen";
            Program.Delay(20);
            TextWindow.Write("Enter # " + numindex + " of " + numcount + ": ");
            TextWindow.ForegroundColor = "Green";
            Program.Delay(20);
            numlist = Primitive.SetArrayValue(TextWindow.ReadNumber(), numlist, numindex);
            numindex = numindex + 1;
          }
          TextWindow.ForegroundColor = "White";
          Program.Delay(20);
          // Division applies left to right, dividing the first number by each of the others in
          // turn: the inputs 100, 5, 2 give 100/5 = 20, then 20/2 = 10.
          output = Primitive.GetArrayValue(numlist, 1);
          numindex = 2;
          while (numindex <= numcount) {
            output = output / Primitive.GetArrayValue(numlist, numindex);
            numindex = numindex + 1;
          }
          TextWindow.WriteLine("");
          TextWindow.Write(Primitive.GetArrayValue(numlist, 1));
          numindex = 2;
          while (numindex <= numcount) {
            TextWindow.Write(" / " + Primitive.GetArrayValue(numlist, numindex));
            numindex = numindex + 1;
          }
          SPTextWindow.ReturnLine();
          TextWindow.ForegroundColor = "White";
          TextWindow.BackgroundColor = "DarkGreen";
          Program.Delay(20);
          TextWindow.WriteLine(" = " + output + " ");
          TextWindow.ForegroundColor = "White";
          TextWindow.BackgroundColor = "Black";
          Program.Delay(20);
        }
      }
      else if (command == "clear") {
        // After the window is wiped, the next pass still sees "clear" in command and skips its
        // blank separator line.
        TextWindow.Clear();
      }
      else if (command == "about") {
        // The about screen switches to black text on white and clears the window before writing
        // its lines.
        TextWindow.ForegroundColor = "Black";
        TextWindow.BackgroundColor = "White";
        Program.Delay(20);
        TextWindow.Clear();
        TextWindow.WriteLine("SIMPLECALC VERSION 0.0.1");
        TextWindow.WriteLine("(C)" + year + " - Alex Sample & Sample Studio");
        TextWindow.WriteLine("");
        TextWindow.WriteLine("Created with Microsoft Small Basic v1.2");
        TextWindow.WriteLine("");
        TextWindow.ForegroundColor = "Gray";
        Program.Delay(20);
        TextWindow.Write("Press any key . . .");
        // This waits for any key without printing a prompt of its own, since the "Press any key"
        // text was written just above.
        TextWindow.PauseWithoutMessage();
        TextWindow.ForegroundColor = "White";
        TextWindow.BackgroundColor = "Black";
        Program.Delay(20);
        // After the normal colours are restored, the window is cleared again so the about text
        // does not stay on screen.
        TextWindow.Clear();
      }
      else {
        TextWindow.ForegroundColor = "Red";
        Program.Delay(20);
        // An empty line, or input equal to nullcommand, gets the no-command error. Any other
        // unmatched text is echoed back in quotation marks, already lowercased.
        if ((command == nullcommand) || (command == "")) {
          TextWindow.WriteLine("Error! No command specified.");
        }
        else {
          TextWindow.WriteLine("Error! The command specified, " + SPSpecialChars.Quotation + command + SPSpecialChars.Quotation + ", is invalid.");
        }
        TextWindow.ForegroundColor = "White";
        Program.Delay(20);
      }
    }
  }

  /// <summary>
  /// Subroutine for GOSUB
  /// </summary>
  internal static void loadcomdb() {
    // Index 0 holds the count of names that follow, and the help loop stops at it. Adding a
    // command therefore means raising this count, and listing a name here only affects the help
    // output; the dispatch chain in _Main still needs its own branch for it.
    comdb = Primitive.SetArrayValue(9, comdb, 0);
    comdb = Primitive.SetArrayValue("about", comdb, 1);
    comdb = Primitive.SetArrayValue("clear", comdb, 2);
    comdb = Primitive.SetArrayValue("quit", comdb, 3);
    comdb = Primitive.SetArrayValue("help", comdb, 4);
    comdb = Primitive.SetArrayValue("?", comdb, 5);
    comdb = Primitive.SetArrayValue("add", comdb, 6);
    comdb = Primitive.SetArrayValue("sub", comdb, 7);
    comdb = Primitive.SetArrayValue("mult", comdb, 8);
    comdb = Primitive.SetArrayValue("div", comdb, 9);
  }

  /// <summary>
  /// Subroutine for GOSUB
  /// </summary>
  internal static void donothing() {
  }
}
