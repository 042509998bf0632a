using Microsoft.Data.Sqlite;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SCalc.Logic
{
    public partial class SettingLogic
    {
        /// <summary>
        /// Update UserName on setting
        /// </summary>
        /// <param name="userName"></param>
        public void UpdateUserName(string userName)
        {
            string connectionStr = "Data Source=sqlite3/ScientificCalculator.sqlite3";

            using (SqliteConnection conSQLite = new SqliteConnection(connectionStr))
            {
                // Open a connection to database
                conSQLite.Open();

                // Create a command to execute the SQL query
                using (SqliteCommand command = new SqliteCommand(connectionStr))
                {
                    // attach to command
                    command.Connection = conSQLite;
                    // Set the SQL statement to be executed
                    command.CommandText = "update setting set value = @userName, updateUser = @user, updateDateTime = @datetime where settingName = 'userName'";

                    // Add params
                    command.Parameters.Add(new SqliteParameter("@userName", userName));
                    command.Parameters.Add(new SqliteParameter("@user", userName));
                    command.Parameters.Add(new SqliteParameter("@datetime", DateTime.Now));

                    command.ExecuteNonQuery();
                }
                // Close the connection to the database
                conSQLite.Close();
            }
        }
        /// <summary>
        /// Get User's Name
        /// </summary>
        /// <returns></returns>
        public string GetUserName()
        {
            string userName = "";
            string connectionStr = "Data Source=sqlite3/ScientificCalculator.sqlite3";

            using (SqliteConnection conSQLite = new SqliteConnection(connectionStr))
            {
                // Open a connection to database
                conSQLite.Open();

                // Create a command to execute the SQL query
                using (SqliteCommand command = new SqliteCommand(connectionStr))
                {
                    // attach to command
                    command.Connection = conSQLite;
                    // Set the SQL statement to be executed
                    command.CommandText = "select value from setting where settingName = @userName";

                    command.Parameters.Add(new SqliteParameter("@userName", "userName"));
                    // Execute the command and read the values
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {

                        reader.Read();
                        if (reader.HasRows == false)
                        {
                            userName = "";
                        }
                        else
                        {
                            // Get Name
                            userName = (string)reader["value"];
                        }
                    }
                }
                // Close the connection to the database
                conSQLite.Close();
            }

            // return Name
            return userName;
        }
        /// <summary>
        /// Get language
        /// </summary>
        /// <returns></returns>
        public string GetLanguage()
        {
            string language = "";
            string connectionStr = "Data Source=sqlite3/ScientificCalculator.sqlite3";

            using (SqliteConnection conSQLite = new SqliteConnection(connectionStr))
            {
                // Open a connection to database
                conSQLite.Open();

                // Create a command to execute the SQL query
                using (SqliteCommand command = new SqliteCommand(connectionStr))
                {
                    // attach to command
                    command.Connection = conSQLite;
                    // Set the SQL statement to be executed
                    command.CommandText = "select value from setting where settingName = @language";

                    command.Parameters.Add(new SqliteParameter("@language", "language"));
                    // Execute the command and read the values
                    object value = command.ExecuteScalar();
                    if (value == null)
                    {
                        language = "";
                    }
                    else
                    {
                        // Get Data
                        language = command.ExecuteScalar().ToString();
                    }
                }
                // Close the connection to the database
                conSQLite.Close();
            }

            // return data
            return language;
        }
        /// <summary>
        /// Update Data of Language
        /// </summary>
        /// <param name="language"></param>
        public void UpdateLanguage(string language)
        {
            string connectionStr = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            // get userName
            string userName = GetUserName();

            using (SqliteConnection conSQLite = new SqliteConnection(connectionStr))
            {
                // Open a connection to database
                conSQLite.Open();

                // Create a command to execute the SQL query
                using (SqliteCommand command = new SqliteCommand(connectionStr))
                {
                    // attach to command
                    command.Connection = conSQLite;
                    // Set the SQL statement to be executed
                    command.CommandText = "update setting set value = @language, updateUser = @user, updateDateTime = @datetime where settingName = 'language'";

                    // Add params
                    command.Parameters.Add(new SqliteParameter("@language", language));
                    command.Parameters.Add(new SqliteParameter("@user", userName));
                    command.Parameters.Add(new SqliteParameter("@datetime", DateTime.Now));

                    command.ExecuteNonQuery();
                }
                // Close the connection to the database
                conSQLite.Close();
            }
        }
        /// <summary>
        /// Get Rounding Method
        /// </summary>
        /// <returns></returns>
        public string GetRoundingMethod()
        {
            string roundingMethod = "";
            string connectionStr = "Data Source=sqlite3/ScientificCalculator.sqlite3";

            using (SqliteConnection conSQLite = new SqliteConnection(connectionStr))
            {
                // Open a connection to database
                conSQLite.Open();

                // Create a command to execute the SQL query
                using (SqliteCommand command = new SqliteCommand(connectionStr))
                {
                    // attach to command
                    command.Connection = conSQLite;
                    // Set the SQL statement to be executed
                    command.CommandText = "select value from setting where settingName = @roundingMethod";

                    command.Parameters.Add(new SqliteParameter("@roundingMethod", "roundingMethod"));
                    // Execute the command and read the values
                    object value = command.ExecuteScalar();
                    if (value == null)
                    {
                        roundingMethod = "";
                    }
                    else
                    {
                        // Get Data
                        roundingMethod = command.ExecuteScalar().ToString();
                    }
                }
                // Close the connection to the database
                conSQLite.Close();
            }

            // return data
            return roundingMethod;
        }
        /// <summary>
        /// Update Data of Rounding Method
        /// </summary>
        /// <param name="roundingMethod"></param>
        public void UpdateRoundingMethod(string roundingMethod)
        {
            string connectionStr = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            // get userName
            string userName = GetUserName();

            using (SqliteConnection conSQLite = new SqliteConnection(connectionStr))
            {
                // Open a connection to database
                conSQLite.Open();

                // Create a command to execute the SQL query
                using (SqliteCommand command = new SqliteCommand(connectionStr))
                {
                    // attach to command
                    command.Connection = conSQLite;
                    // Set the SQL statement to be executed
                    command.CommandText = "update setting set value = @roundingMethod, updateUser = @user, updateDateTime = @datetime where settingName = 'roundingMethod'";

                    // Add params
                    command.Parameters.Add(new SqliteParameter("@roundingMethod", roundingMethod));
                    command.Parameters.Add(new SqliteParameter("@user", userName));
                    command.Parameters.Add(new SqliteParameter("@datetime", DateTime.Now));

                    command.ExecuteNonQuery();
                }
                // Close the connection to the database
                conSQLite.Close();
            }
        }
        /// <summary>
        /// Get num of round digits
        /// </summary>
        /// <returns></returns>
        public string GetNumOfRoundDigits()
        {
            string numOfRoundDigits = "";
            string connectionStr = "Data Source=sqlite3/ScientificCalculator.sqlite3";

            using (SqliteConnection conSQLite = new SqliteConnection(connectionStr))
            {
                // Open a connection to database
                conSQLite.Open();

                // Create a command to execute the SQL query
                using (SqliteCommand command = new SqliteCommand(connectionStr))
                {
                    // attach to command
                    command.Connection = conSQLite;
                    // Set the SQL statement to be executed
                    command.CommandText = "select value from setting where settingName = @numOfRoundDigits";

                    command.Parameters.Add(new SqliteParameter("@numOfRoundDigits", "numOfRoundingDigits"));
                    // Execute the command and read the values
                    object value = command.ExecuteScalar();
                    if (value == null)
                    {
                        numOfRoundDigits = "";
                    }
                    else
                    {
                        // Get Data
                        numOfRoundDigits = command.ExecuteScalar().ToString();
                    }
                }
                // Close the connection to the database
                conSQLite.Close();
            }

            // return data
            return numOfRoundDigits;
        }
        /// <summary>
        /// Update Data of Num of Round Digits
        /// </summary>
        /// <param name="numOfRoundDigits"></param>
        public void UpdateNumOfRoundDigits(string numOfRoundDigits)
        {
            string connectionStr = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            // get userName
            string userName = GetUserName();

            using (SqliteConnection conSQLite = new SqliteConnection(connectionStr))
            {
                // Open a connection to database
                conSQLite.Open();

                // Create a command to execute the SQL query
                using (SqliteCommand command = new SqliteCommand(connectionStr))
                {
                    // attach to command
                    command.Connection = conSQLite;
                    // Set the SQL statement to be executed
                    command.CommandText = "update setting set value = @numOfRoundDigits, updateUser = @user, updateDateTime = @datetime where settingName = 'numOfRoundingDigits'";

                    // Add params
                    command.Parameters.Add(new SqliteParameter("@numOfRoundDigits", numOfRoundDigits));
                    command.Parameters.Add(new SqliteParameter("@user", userName));
                    command.Parameters.Add(new SqliteParameter("@datetime", DateTime.Now));

                    command.ExecuteNonQuery();
                }
                // Close the connection to the database
                conSQLite.Close();
            }
        }
        /// <summary>
        /// Get Digit Count
        /// </summary>
        /// <returns></returns>
        public string getDigitCount()
        {
            string digit = "";
            string connectionStr = "Data Source=sqlite3/ScientificCalculator.sqlite3";

            using (SqliteConnection conSQLite = new SqliteConnection(connectionStr))
            {
                // Open a connection to database
                conSQLite.Open();

                // Create a command to execute the SQL query
                using (SqliteCommand command = new SqliteCommand(connectionStr))
                {
                    // attach to command
                    command.Connection = conSQLite;
                    // Set the SQL statement to be executed
                    command.CommandText = "select value from setting where settingName = @digit";

                    command.Parameters.Add(new SqliteParameter("@digit", "randomDigits"));
                    // Execute the command and read the values
                    object value = command.ExecuteScalar();
                    if (value == null)
                    {
                        digit = "";
                    }
                    else
                    {
                        // Get Data
                        digit = command.ExecuteScalar().ToString();
                    }
                }
                // Close the connection to the database
                conSQLite.Close();
            }

            // return data
            return digit;
        }
        /// <summary>
        /// Update Data of Digit Count
        /// </summary>
        /// <param name="digit"></param>
        public void updateDigitCount(string digit)
        {
            string connectionStr = "Data Source=sqlite3/ScientificCalculator.sqlite3";
            // get userName
            string userName = GetUserName();

            using (SqliteConnection conSQLite = new SqliteConnection(connectionStr))
            {
                // Open a connection to database
                conSQLite.Open();

                // Create a command to execute the SQL query
                using (SqliteCommand command = new SqliteCommand(connectionStr))
                {
                    // attach to command
                    command.Connection = conSQLite;
                    // Set the SQL statement to be executed
                    command.CommandText = "update setting set value = @digit, updateUser = @user, updateDateTime = @datetime where settingName = 'randomDigits'";

                    // Add params
                    command.Parameters.Add(new SqliteParameter("@digit", Convert.ToInt32(digit)));
                    command.Parameters.Add(new SqliteParameter("@user", userName));
                    command.Parameters.Add(new SqliteParameter("@datetime", DateTime.Now));

                    command.ExecuteNonQuery();
                }
                // Close the connection to the database
                conSQLite.Close();
            }
        }
    }
}
