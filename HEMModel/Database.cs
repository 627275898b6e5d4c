/*
 * Persists profile slots in a SQLite file named database.db in the static DatabasePath folder, and
 * migrates an older layout kept in a table named lastgaenge. Every public method opens the shared
 * connection through open, runs its queries and closes it again, reporting problems as string
 * codes such as "DirectoryNotAvailable" or "DatabaseWriteError", with the empty string for
 * success. save and getProfileList first ask isOldDatabase whether migration is needed;
 * convertOldDatabase reads each old entry with loadFromOldDatabase, deletes the file and writes
 * the entries back through save. In the profiles table one row stands for one profile, rows
 * sharing a name form one slot, and number lists are stored as text joined with "|".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonClasses;
using System.Data.SQLite;
using System.IO;
using System.Data;
using System.Globalization;
using MucProtocol;
using System.Windows.Forms;

namespace HEMModel
{
    public class Database
    {
        //Variablen
        SQLiteConnection connection = new SQLiteConnection();
        /// <summary>
        /// Folder holding database.db, set through Model.setDatabasePath; it is joined directly
        /// with the file name, so it needs a trailing separator, e.g. "C:\data\" gives
        /// "C:\data\database.db".
        /// </summary>
        internal static string DatabasePath = "";

        public Database()
        {
        }

        private static void setParameters(SQLiteCommand command, string name, string profileName)
        {
            command.Parameters.Clear();
            command.Parameters.AddWithValue("@name", name ?? "");
            if (profileName != null)
                command.Parameters.AddWithValue("@profileName", profileName);
        }

        /// <summary>
        /// Returns the first column of the first row and closes the reader, so the file is not left
        /// locked; throws when there is no row.
        /// </summary>
        private static string firstValue(SQLiteDataReader reader)
        {
            using (reader)
            {
                reader.Read();
                return reader.GetValue(0).ToString();
            }
        }

        //db als Datei
        public string open()
        {
            Console.WriteLine(Application.StartupPath);

            // Closing first lets open be called repeatedly on the same instance, e.g. by save
            // after isOldDatabase, and picks up a changed DatabasePath.
            if (connection.State == ConnectionState.Open)
            {
                connection.Close();
            }
            // A missing folder returns before any file is touched; with DatabasePath ""
            // Directory.Exists is false, so an unset path also gives "DirectoryNotAvailable".
            if (!Directory.Exists(DatabasePath))
            {
                return "DirectoryNotAvailable";
            }
            connection.ConnectionString = "Data Source=" + DatabasePath + "database.db";
            try
            {
                // With the library's default settings a missing database.db is created here, which
                // is how save writes a new file after convertOldDatabase deleted the old one.
                connection.Open();
            }
            catch (SQLiteException)
            {
                return "InvalidDatabase";
            }
            return "";
        }

        /// <summary>
        /// Returns "Yes" when the first row of lastgaenge has a non-empty name, "No" when that
        /// table is missing or its first name is empty (the file is then deleted), otherwise an
        /// error code from open or from the delete.
        /// </summary>
        public string isOldDatabase()
        {
            string error = open();
            if (!error.Equals(""))
                return error;
            try
            {
                SQLiteCommand myDBCommand = new SQLiteCommand(connection);
                // Only the first row is read; a file whose lastgaenge table starts with an empty
                // name counts as an unused old layout and is deleted, so the next open starts a
                // new file.
                myDBCommand.CommandText = "Select name FROM lastgaenge ";
                SQLiteDataReader myDBReader;

                myDBReader = myDBCommand.ExecuteReader();
                // A missing lastgaenge table throws from ExecuteReader and ends in the
                // SQLiteException branch, which returns "No"; an empty table counts as an empty name.
                string firstSlotName = myDBReader.Read() ? myDBReader.GetValue(0).ToString() : "";
                myDBReader.Close();

                connection.Close();
                if (firstSlotName.Equals(""))
                {
                    try
                    {
                        // The reader and the connection are closed first so that the database
                        // file can be deleted.
                        File.Delete(DatabasePath + "database.db");
                    }
                    catch (DirectoryNotFoundException)
                    {
                        connection.Close();
                        return "DirectoryNotAvailable";
                    }
                    catch (Exception)
                    {
                        connection.Close();
                        return "OldDatabaseDeleteError";
                    }
                    return "No";
                }
                else
                    return "Yes";
            }
            catch (SQLiteException)
            {
                connection.Close();
                return "No";
            }
        }

        /// <summary>
        /// Replaces all rows stored under the slot's name with one row per profile, so saving under
        /// an existing name overwrites that entry. A null slot returns success without touching the
        /// file.
        /// </summary>
        public string save(ProfileSlot profileSlot)
        {
            SQLiteCommand myDBCommand = new SQLiteCommand(connection);

            if (profileSlot == null)
                return "";

            //Datenbank öffnen
            string error = isOldDatabase();
            // Migration runs before writing. convertOldDatabase calls save again for each migrated
            // slot, and because it deletes the old file first, the nested isOldDatabase finds no
            // lastgaenge table and answers "No", which ends the recursion.
            if (error.Equals("Yes"))
            {
                error = convertOldDatabase();
                if (!error.Equals(""))
                    return error;
            }
            else if (!error.Equals("No"))
            {
                return error;
            }
            error = open();
            if (!error.Equals(""))
                return error;
            try
            {
                // SQLite does not enforce VARCHAR lengths; every column holds text, the numbers
                // included.
                myDBCommand.CommandText = "CREATE TABLE IF NOT EXISTS profiles( Name VARCHAR(100), deviceType VARCHAR(4), profileName VARCHAR(100), medium VARCHAR(3), unit VARCHAR(3), profileIndex VARCHAR(3), meterValues VARCHAR(2000000), timestamps VARCHAR(2000000), partIndices VARCHAR(2000000));";
                myDBCommand.ExecuteNonQuery();


                // Deleting before inserting keeps rows of profiles no longer in the slot from
                // surviving a resave.
                myDBCommand.CommandText = "DELETE FROM profiles WHERE name = @name";
                setParameters(myDBCommand, profileSlot.Name, null);
                myDBCommand.ExecuteNonQuery();

                for (int j = 0; j < profileSlot.Profiles.Count; j++)
                {
                    Profile profile = profileSlot.Profiles[j];
                    // Values are written with "." as decimal separator whatever the current
                    // culture: under a culture using ",", 1.5 prints as "1,5" and is stored as
                    // "1.5"; load turns it back. Lists are stored as e.g. "1.5|2|3".
                    string meterValues = string.Join("|", profile.Values.ConvertAll<string>(delegate(double value) { return value.ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, "."); }).ToArray());
                    string timestamps = string.Join("|", profile.Timestamps.ConvertAll<string>(delegate(long value) { return value.ToString(); }).ToArray());
                    // An empty partIndices list becomes "", which load reads back as an empty
                    // list.
                    string partIndizes = string.Join("|", profile.PartIndices.ConvertAll<string>(delegate(uint value) { return value.ToString(); }).ToArray());
                    myDBCommand.CommandText = "INSERT INTO profiles VALUES (@name, @deviceType, @profileName, @medium, @unit, @profileIndex, @meterValues, @timestamps, @partIndices);";
                    // A null profile name is stored as "", so existsProfile can compare it on
                    // load.
                    setParameters(myDBCommand, profileSlot.Name, profile.ProfileName ?? "");
                    myDBCommand.Parameters.AddWithValue("@deviceType", profileSlot.DeviceType ?? "");
                    myDBCommand.Parameters.AddWithValue("@medium", profile.Medium.ToString());
                    myDBCommand.Parameters.AddWithValue("@unit", profile.Unit.Number.ToString());
                    myDBCommand.Parameters.AddWithValue("@profileIndex", profile.ProfileIndex.ToString());
                    myDBCommand.Parameters.AddWithValue("@meterValues", meterValues);
                    myDBCommand.Parameters.AddWithValue("@timestamps", timestamps);
                    myDBCommand.Parameters.AddWithValue("@partIndices", partIndizes);
                    myDBCommand.ExecuteNonQuery();
                }
            }
            catch
            {
                // Any failure in the create, delete or inserts is reported as
                // "DatabaseWriteError"; rows written before the failure stay, since no transaction
                // wraps the loop.
                return "DatabaseWriteError";
            }
            finally
            {
                connection.Close();
                myDBCommand.Dispose();
            }
            return "";
        }

        /// <summary>
        /// Removes every row with the given name; a name that is not stored deletes nothing and
        /// still returns "". Unlike save it does not check for the old layout, so on a file without
        /// a profiles table the DELETE fails and "DatabaseWriteError" is returned.
        /// </summary>
        public string delete(string saveName)
        {
            string error = open();
            if (!error.Equals(""))
                return error;

            SQLiteCommand myDBCommand = new SQLiteCommand(connection);

            try
            {
                myDBCommand.CommandText = "DELETE FROM profiles WHERE name = @name";
                setParameters(myDBCommand, saveName, null);
                myDBCommand.ExecuteNonQuery();

                myDBCommand.Dispose();
            }
            catch (Exception)
            {
                return "DatabaseWriteError";
            }
            finally
            {
                connection.Close();
                myDBCommand.Dispose();
            }
            return "";
        }

        /// <summary>
        /// Collects all non-empty names in lastgaenge, loads each as a slot, deletes the file, then
        /// writes the slots back in the new layout through save.
        /// </summary>
        public string convertOldDatabase()
        {
            List<ProfileSlot> profileSlots = new List<ProfileSlot>();
            string error = open();
            if (!error.Equals(""))
                return error;

            SQLiteCommand myDBCommand = new SQLiteCommand(connection);
            List<string> names = new List<string>();
            try
            {
                myDBCommand.CommandText = "Select name FROM lastgaenge;";
                SQLiteDataReader myDBReader;

                myDBReader = myDBCommand.ExecuteReader();

                while (myDBReader.Read())
                {
                    if (!myDBReader.GetValue(0).ToString().Equals(""))
                        names.Add(myDBReader.GetValue(0).ToString());
                }
                myDBReader.Close();
            }
            catch (Exception)
            {
                // A failure while reading the names returns "" and leaves the file as it is.
                return "";
            }
            finally
            {
                connection.Close();
            }

            for (int i = 0; i < names.Count; i++)
            {
                // loadFromOldDatabase returns null for an entry it cannot read; save returns ""
                // for null, so such entries are left out when the file is rewritten.
                profileSlots.Add(loadFromOldDatabase(names[i]));
            }

            try
            {
                // The file is deleted only after all entries are held in memory; the following
                // save calls recreate it through open.
                File.Delete(DatabasePath + "database.db");
            }
            catch (DirectoryNotFoundException)
            {
                return "DirectoryNotAvailable";
            }
            catch (Exception)
            {
                return "OldDatabaseDeleteError";
            }
            for (int i = 0; i < profileSlots.Count; i++)
            {
                // The first failing save stops the loop, so later slots are not written.
                error = save(profileSlots[i]);
                if (!error.Equals(""))
                    return error;
            }
            return "";
        }

        /// <summary>
        /// Fills profileList with each distinct non-empty slot name in first-seen order, migrating
        /// an old file first.
        /// </summary>
        public string getProfileList(out List<string> profileList)
        {
            profileList = new List<string>();
            SQLiteCommand myDBCommand = new SQLiteCommand(connection);
            try
            {
                string oldDatabase = isOldDatabase();
                switch (oldDatabase)
                {
                    case "Yes":
                        {
                            string error = convertOldDatabase();
                            if (!error.Equals(""))
                                return error;
                            break;
                        }
                    case "No": break;
                    // An error code from isOldDatabase other than "Yes" or "No" is returned with
                    // an empty list.
                    default: return oldDatabase;
                }
                string openError = open();
                if (!openError.Equals(""))
                    return openError;
                myDBCommand.CommandText = "Select name FROM profiles ";
                SQLiteDataReader myDBReader;

                myDBReader = myDBCommand.ExecuteReader();
                Console.WriteLine("\n\n DB-Namen: " + myDBReader.HasRows);
                while (myDBReader.Read())
                {
                    if (!myDBReader.GetValue(0).ToString().Equals(""))
                    {
                        string slotName = myDBReader.GetValue(0).ToString();
                        if (!profileList.Contains(slotName))
                            profileList.Add(slotName);
                    }
                }
                myDBReader.Close();

            }
            catch (Exception)
            {
            }
            finally
            {
                this.connection.Close();
                myDBCommand.Dispose();
            }
            // Query errors, e.g. a new file that has no profiles table yet, are swallowed, so the
            // result is "" with whatever names were read before the failure.
            return "";
        }

        //alte Datenbank laden
        public ProfileSlot loadFromOldDatabase(String saveName)
        {
            // Builds a slot from one lastgaenge entry: zeiten and werte hold "|"-joined timestamps
            // and values in any order, typ gives the device type. Any failure, such as a missing
            // row or fewer values than timestamps, makes the method return null.
            ProfileSlot profileSlot = null;

            List<uint> partIndizesList;

            try
            {
                // The result of open is not checked; if it failed, the first query throws and the
                // method returns null.
                open();
                SQLiteCommand myDBCommand = new SQLiteCommand(connection);
                myDBCommand.CommandText = "SELECT zeiten FROM lastgaenge where name = @name;";
                setParameters(myDBCommand, saveName, null);
                SQLiteDataReader myDBReader;
                myDBReader = myDBCommand.ExecuteReader();
                string timestampText = firstValue(myDBReader);
                List<long> unsortedTimestamps = new List<string>(timestampText.Split(new char[] { '|' })).ConvertAll<long>(delegate(string text) { return long.Parse(text); });
                List<long> sortedTimestamps = new List<long>();

                //Werte laden
                myDBCommand.CommandText = "SELECT werte FROM lastgaenge where name = @name;";
                setParameters(myDBCommand, saveName, null);
                myDBReader = myDBCommand.ExecuteReader();
                string meterValueText = firstValue(myDBReader);
                // Stored values use "." and are switched to the current culture's separator before
                // parsing, mirroring save.
                List<double> unsortedMeterValues = new List<string>(meterValueText.Split(new char[] { '|' })).ConvertAll<double>(delegate(string text) { return System.Convert.ToDouble(text.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)); });
                List<double> sortedMeterValues = new List<double>();

                //alte Datenbank unsortiert = sortierung von alt nach neu

                long actualTimestamp = 0;
                // Sorts the pairs by timestamp while keeping each value with its timestamp: zeiten
                // 300|100|200 appends 300, puts 100 in front, then walks back from the end and
                // inserts 200 after 100, giving 100,200,300. A timestamp equal to one already kept
                // is skipped together with its value.
                for (int i = 0; i < unsortedTimestamps.Count; i++)
                {
                    actualTimestamp = unsortedTimestamps[i];
                    double actualValue = unsortedMeterValues[i];
                    if (sortedTimestamps.Count == 0 || actualTimestamp > sortedTimestamps[sortedTimestamps.Count - 1])
                    {
                        sortedTimestamps.Add(actualTimestamp);
                        sortedMeterValues.Add(actualValue);
                    }
                    else if (actualTimestamp < sortedTimestamps[0])
                    {
                        sortedTimestamps.Insert(0, actualTimestamp);
                        sortedMeterValues.Insert(0, actualValue);

                    }
                    else if (actualTimestamp < sortedTimestamps[sortedTimestamps.Count - 1])
                    {
                        for (int j = sortedTimestamps.Count - 1; j >= 0; j--)
                        {
                            if (actualTimestamp > sortedTimestamps[j])
                            {
                                sortedTimestamps.Insert(j + 1, actualTimestamp);
                                sortedMeterValues.Insert(j + 1, actualValue);
                                break;
                            }
                            else if (actualTimestamp == sortedTimestamps[j])
                                break;
                        }
                    }
                }

                // Old entries carry no part markers, so the profile gets an empty list.
                partIndizesList = new List<uint>();

                //Zählertyp
                myDBCommand.CommandText = "SELECT typ FROM lastgaenge where name = @name;";
                setParameters(myDBCommand, saveName, null);
                myDBReader = myDBCommand.ExecuteReader();
                string meterTyp = firstValue(myDBReader);
                // Only the first three characters of typ are compared; a typ shorter than three
                // characters throws and the method returns null.
                if (meterTyp.Substring(0, 3).Equals("MUC"))
                    profileSlot = new ProfileSlot("MUC", saveName);
                else if (meterTyp.Substring(0, 3).Equals("SEM"))
                    profileSlot = new ProfileSlot("SEM", saveName);
                else
                    profileSlot = new ProfileSlot("NONE", saveName);

                // The migrated profile gets medium 1, profile index 0, a fixed unit code and a
                // name taken from MucUtilities.getMediumFromObis.
                Profile profile = new Profile(new UnitDlms(0x1B), 1, 0, MucUtilities.getMediumFromObis("1"), sortedMeterValues, sortedTimestamps, partIndizesList);
                profileSlot.addProfile(profile);
            }
            catch (Exception)
            {
                profileSlot = null;
            }
            finally
            {
                connection.Close();
            }
            return profileSlot;
        }

        /// <summary>
        /// Rebuilds a slot from the profiles table: device type from the first row of the name,
        /// then one profile per distinct profileName, each column read by its own query. A failure
        /// returns the slot as built so far, or null if the first query already fails; the
        /// connection is closed and disposed either way.
        /// </summary>
        public ProfileSlot load(String saveName)
        {
            ProfileSlot profileSlot = null;

            try
            {
                open();
                SQLiteCommand myDBCommand = new SQLiteCommand(connection);
                myDBCommand.CommandText = "SELECT deviceType FROM profiles where name = @name;";
                setParameters(myDBCommand, saveName, null);
                SQLiteDataReader myDBReader = myDBCommand.ExecuteReader();

                // A name with no rows makes firstValue throw here, so an unknown name returns
                // null.
                profileSlot = new ProfileSlot(firstValue(myDBReader), saveName);

                myDBCommand.CommandText = "SELECT profileName FROM profiles where name = @name;";
                setParameters(myDBCommand, saveName, null);
                myDBReader = myDBCommand.ExecuteReader();

                List<string> profileNames = new List<string>();
                while (myDBReader.Read())
                {
                    profileNames.Add(myDBReader.GetValue(0).ToString());
                }
                myDBReader.Close();

                for (int i = 0; i < profileNames.Count; i++)
                {
                    string profileName = profileNames[i];
                    //Bereich laden
                    if (!profileSlot.existsProfile(profileName))
                    {
                        // existsProfile skips repeated profileName values, and firstValue takes
                        // the first matching row for each column.
                        myDBCommand.CommandText = "SELECT unit FROM profiles WHERE name = @name AND profileName = @profileName;";
                        setParameters(myDBCommand, saveName, profileName);
                        myDBReader = myDBCommand.ExecuteReader();
                        // unit, medium and profileIndex were written by save as decimal numbers
                        // and must fit in a byte, or parsing throws and the slot is returned
                        // without this profile and the ones after it.
                        UnitDlms unitDlms = new UnitDlms(byte.Parse(firstValue(myDBReader)));

                        myDBCommand.CommandText = "SELECT medium FROM profiles WHERE name = @name AND profileName = @profileName;";
                        setParameters(myDBCommand, saveName, profileName);
                        myDBReader = myDBCommand.ExecuteReader();
                        byte medium = byte.Parse(firstValue(myDBReader));

                        myDBCommand.CommandText = "SELECT profileIndex FROM profiles WHERE name = @name AND profileName = @profileName;";
                        setParameters(myDBCommand, saveName, profileName);
                        myDBReader = myDBCommand.ExecuteReader();
                        byte profileIndex = byte.Parse(firstValue(myDBReader));

                        myDBCommand.CommandText = "SELECT meterValues FROM profiles WHERE name = @name AND profileName = @profileName;";
                        setParameters(myDBCommand, saveName, profileName);
                        myDBReader = myDBCommand.ExecuteReader();
                        List<double> meterValues = new List<string>(firstValue(myDBReader).Split(new char[] { '|' })).ConvertAll<double>(delegate(string text) { return System.Convert.ToDouble(text.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)); });

                        //Zeiten laden
                        myDBCommand.CommandText = "SELECT timestamps FROM profiles WHERE name = @name AND profileName = @profileName;";
                        setParameters(myDBCommand, saveName, profileName);
                        myDBReader = myDBCommand.ExecuteReader();
                        string timestampText = firstValue(myDBReader);
                        List<long> timestamps = new List<string>(timestampText.Split(new char[] { '|' })).ConvertAll<long>(delegate(string text) { return long.Parse(text); });

                        //Partisionen Laden
                        myDBCommand.CommandText = "SELECT partIndices FROM profiles WHERE name = @name AND profileName = @profileName;";
                        setParameters(myDBCommand, saveName, profileName);
                        myDBReader = myDBCommand.ExecuteReader();
                        string partIndicesText = firstValue(myDBReader);
                        List<uint> partIndizesList;
                        // An empty partIndices column means the profile has no partIndicesText markers;
                        // splitting "" would give one empty string, which uint.Parse rejects.
                        if (!partIndicesText.Equals(""))
                        {
                            partIndizesList = new List<string>(partIndicesText.Split(new char[] { '|' })).ConvertAll<uint>(delegate(string text) { return uint.Parse(text); });

                        }
                        else
                            partIndizesList = new List<uint>();
                        profileSlot.addProfile(new Profile(unitDlms, medium, profileIndex, profileName, meterValues, timestamps, partIndizesList));
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                connection.Close();
                connection.Dispose();
            }
            return profileSlot;
        }
    }
}
