/*
 * Checks the SQLite-backed logic classes for settings, calculation history, constants, custom
 * formulas and search history. Each test class derives from ShippedDatabase, and xUnit builds a
 * new instance for every test, so every test starts on its own fresh copy where the first stored
 * row gets No 1. Tests write through the logic classes and read the values back through their
 * getters. The user name kept in settings is what history and search history record as the
 * creating user, so those tests set it first.
 */
using Microsoft.Data.Sqlite;
using SCalc.Logic;
using SCalc.Model;
using Xunit;

namespace SCalc.UnitTest
{
    public class SettingLogicTests : ShippedDatabase
    {
        [Fact]
        public void FirstStart_SettingsAreEmptyAndWindowIsNotExpanded()
        {
            var logic = new SettingLogic();

            // On a fresh copy each of these getters returns an empty string rather than null.
            Assert.Equal(new[] { "", "", "", "", "" },
                new[] { logic.GetLanguage(), logic.GetUserName(), logic.GetRoundingMethod(), logic.GetNumOfRoundDigits(), logic.getDigitCount() });
            // Window expansion is the one setting that reads "false" on a fresh copy instead of an
            // empty string.
            Assert.Equal("false", logic.GetWindowExpansion());
        }

        [Fact]
        public void SetupWindows_SettingsAreReadBackAsWritten()
        {
            var logic = new SettingLogic();

            // Every value written differs from the others, so a setter that wrote into another
            // setting's column would show up as a mismatch in the comparison below.
            logic.UpdateLanguage("english");
            logic.UpdateUserName("alice");
            logic.UpdateRoundingMethod("1");
            logic.UpdateNumOfRoundDigits("3");
            logic.updateDigitCount("4");
            logic.SetWindowExpansion("true");

            Assert.Equal(new[] { "english", "alice", "1", "3", "4", "true" },
                new[] { logic.GetLanguage(), logic.GetUserName(), logic.GetRoundingMethod(), logic.GetNumOfRoundDigits(), logic.getDigitCount(), logic.GetWindowExpansion() });
        }
    }

    public class HistoryLogicTests : ShippedDatabase
    {
        [Fact]
        public void ImportHistory_CalculationIsListedWithTheUserAndNextNumber()
        {
            new SettingLogic().UpdateUserName("alice");
            var logic = new HistoryLogic();

            logic.ImportHistory(new HistoryModel { Formula = "1+2*3", Answer = "7" });
            logic.ImportHistory(new HistoryModel { Formula = "2^(10)", Answer = "1024" });

            var history = logic.GetHistory();
            // No follows import order, 1 then 2, and is compared as a long.
            Assert.Equal(new[] { (1L, "1+2*3", "7"), (2L, "2^(10)", "1024") }, history.Select(h => (h.No, h.Formula, h.Answer)));
            Assert.All(history, h => Assert.Equal("alice", h.CreateUser));
            Assert.Equal(2, logic.GetHistoryCount());
        }

        [Fact]
        public void GetHistoryOnSearch_FiltersByFormulaAnswerAndImportantFlag()
        {
            var logic = new HistoryLogic();
            logic.ImportHistory(new HistoryModel { Formula = "1+2*3", Answer = "7" });
            logic.ImportHistory(new HistoryModel { Formula = "2^(10)", Answer = "1024" });
            logic.ImportHistory(new HistoryModel { Formula = "5!", Answer = "120" });
            // What HistoryChecked writes when the important box of No 3 is ticked.
            Execute("update history set importantFlg = 1 where no = 3");

            // Only "2^(10)" contains "^", so the formula filter matches text anywhere inside a
            // formula, not just at its start.
            Assert.Equal(new[] { 2L }, logic.GetHistoryOnSearch("^", "", 0).Select(h => h.No));
            // "02" occurs inside "1024" but not in "7" or "120", so only No 2 matches on the
            // answer.
            Assert.Equal(new[] { 2L }, logic.GetHistoryOnSearch("", "02", 0).Select(h => h.No));
            // Flag 0 with empty texts returns Nos 1 and 2 but not the flagged No 3, so 0 selects
            // unflagged rows only, not all rows.
            Assert.Equal(new[] { 1L, 2L }, logic.GetHistoryOnSearch("", "", 0).Select(h => h.No));
            // Flag 1 returns only No 3, and its ImportantFlg reads back as true.
            var important = Assert.Single(logic.GetHistoryOnSearch("", "", 1));
            Assert.True(important.ImportantFlg);
            // No 3 matches "5!" and the flag, but its answer is "120", not "7", so nothing comes
            // back: every given filter must hold at once.
            Assert.Empty(logic.GetHistoryOnSearch("5!", "7", 1));
        }

        /// <summary>
        /// Opens its own connection on a path relative to the working directory that
        /// ShippedDatabase set, so it writes to this test's copy.
        /// </summary>
        private static void Execute(string sql)
        {
            using var connection = new SqliteConnection("Data Source=sqlite3/ScientificCalculator.sqlite3");
            connection.Open();
            using var command = new SqliteCommand(sql, connection);
            command.ExecuteNonQuery();
        }
    }

    public class ConstantLogicTests : ShippedDatabase
    {
        [Fact]
        public void InsertAndImport_ConstantsAreListedAndCountedByName()
        {
            var logic = new ConstantLogic();

            // InsertConstant takes the creating user as an argument and must return true for a
            // name not yet stored.
            Assert.True(logic.InsertConstant("c", "299792458", "alice"));
            logic.AddConstant("g", "9.80665", "bob", new DateTime(2024, 1, 2, 3, 4, 5).ToString(), "alice", new DateTime(2024, 6, 7, 8, 9, 10).ToString());

            var constants = logic.GetConstant();
            Assert.Equal(new[] { (1L, "c", "299792458", "alice"), (2L, "g", "9.80665", "bob") },
                constants.Select(c => (c.No, c.ConstantName, c.ConstantValue, c.CreateUser)));
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), constants[1].CreateDateTime);
            Assert.Equal(("alice", new DateTime(2024, 6, 7, 8, 9, 10)), (constants[1].UpdateUser, constants[1].UpdateDateTime));
            // One row is named "c" and none is named "h", giving counts of 1 and 0.
            Assert.Equal(1, logic.CountSameNameConstant("c"));
            Assert.Equal(0, logic.CountSameNameConstant("h"));
        }
    }

    public class CustomLogicTests : ShippedDatabase
    {
        [Fact]
        public void RegisterThenUpdateByName_CustomFormulaIsReplaced()
        {
            var logic = new CustomLogic();
            logic.InsertCustomFormula("area", "π*【r】^(2)", "circle", "alice");
            logic.InsertCustomFormula("volume", "【a】^(3)", "cube", "alice");

            long no = logic.CountSameNameCustom("volume");
            logic.UpdateCustomFormula(no, "volume", "【a】*【b】*【c】", "box", "bob");

            Assert.Equal(2, no);
            Assert.Equal(0, logic.CountSameNameCustom("speed"));
            var custom = logic.GetCustom();
            Assert.Equal(new[] { (1L, "area", "π*【r】^(2)", "circle"), (2L, "volume", "【a】*【b】*【c】", "box") },
                custom.Select(c => (c.No, c.FormulaName, c.Formula, c.Explanation)));
            // A row never updated has an empty UpdateUser; the updated row records "bob", the user
            // passed to the update.
            Assert.Equal(("", "bob"), (custom[0].UpdateUser, custom[1].UpdateUser));
        }

        [Fact]
        public void ImportFromFile_CustomFormulaKeepsItsCreatorAndTakesTheNextNumber()
        {
            var logic = new CustomLogic();
            logic.InsertCustomFormula("area", "π*【r】^(2)", "circle", "alice");

            // As TsvImportWindow passes a row of an exported file.
            logic.AddCustomFormula("volume", "【a】^(3)", "cube", "bob", new DateTime(2024, 1, 2, 3, 4, 5).ToString(), "alice", DateTime.Now.ToString());

            // The imported row takes the next No, 2, and keeps the creator "bob" from its
            // arguments rather than any stored user.
            var imported = logic.GetCustom()[1];
            Assert.Equal((2L, "volume", "【a】^(3)", "cube", "bob", "alice"),
                (imported.No, imported.FormulaName, imported.Formula, imported.Explanation, imported.CreateUser, imported.UpdateUser));
            // The creation time passed as text reads back as the original DateTime.
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), imported.CreateDateTime);
        }
    }

    public class SearchHistoryLogicTests : ShippedDatabase
    {
        [Fact]
        public void InsertSearchHistory_EachSearchIsListedInOrder()
        {
            // InsertSearchHistory takes no user, so the name stored here becomes each row's
            // CreateUser.
            new SettingLogic().UpdateUserName("alice");
            var logic = new SearchHistoryLogic();

            logic.InsertSearchHistory("sin", "", false);
            logic.InsertSearchHistory("", "0.5", true);

            var searches = logic.GetSearchHistory();
            // The important flag passed as a bool reads back as a long, false as 0 and true as 1.
            Assert.Equal(new[] { (1L, "sin", "", 0L, "alice"), (2L, "", "0.5", 1L, "alice") },
                searches.Select(s => (s.No, s.SearchFormula, s.SearchAnswer, s.SearchImportantCheck, s.CreateUser)));
        }
    }
}
