using Microsoft.Data.Sqlite;
using Xunit;

// Each database test works in its own directory, so tests don't run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SCalc.UnitTest
{
    /// <summary>
    /// Gives each test a fresh copy of the database that SCalc ships, at the path relative to the
    /// working directory that the logic classes open.
    /// </summary>
    public abstract class ShippedDatabase : IDisposable
    {
        private readonly string previousDirectory = Directory.GetCurrentDirectory();
        private readonly string directory = Directory.CreateTempSubdirectory("scalc").FullName;

        protected ShippedDatabase()
        {
            // Pooled connections keep the file of the previous test open under the same connection string.
            SqliteConnection.ClearAllPools();
            Directory.CreateDirectory(Path.Combine(directory, "sqlite3"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "sqlite3", "ScientificCalculator.sqlite3"),
                Path.Combine(directory, "sqlite3", "ScientificCalculator.sqlite3"));
            Directory.SetCurrentDirectory(directory);
        }

        public void Dispose()
        {
            SqliteConnection.ClearAllPools();
            Directory.SetCurrentDirectory(previousDirectory);
            Directory.Delete(directory, true);
        }
    }
}
