//System libraries
using System;
using Microsoft.Win32;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EMCore
{
    /// <summary>
    /// Datenbank ist für das Speichern von Lastgängen.
    /// </summary>
    public class Datenbank : EMCore.Auslesen
    {
        /// <summary>
        /// Stored under the user's documents folder in HomeEnergyMonitor; that folder must exist
        /// before the first open.
        /// </summary>
        private String datenDatei = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\HomeEnergyMonitor" + "\\database.db";
        private SQLiteConnection dBVerbindung = new SQLiteConnection();

        public Datenbank()
        {
        }

        /// <summary>
        /// Öffnet die DB, oder erstellt sie, falls sie nicht vorhanden ist.
        /// </summary>
        public void dBOeffnen()
        {
            Console.WriteLine(Application.StartupPath);
            // Closing first lets the connection string be reassigned, which SQLite refuses on an
            // open connection.
            if (dBVerbindung.State == System.Data.ConnectionState.Open)
            {
                dBVerbindung.Close();
            }
            dBVerbindung.ConnectionString = ("Data Source=" + datenDatei);
            dBVerbindung.Open();

        }

        /// <summary>
        /// Überträgt die Lastgangwerte in die SQLite-DB. 
        /// </summary>
        /// <param name="lgName">Name, unter dem der Lastgang in der Datenbank gespeichert wird.</param>
        /// <param name="lg">Lastgang-Objekt, welches die Daten enthält.</param>
        public void speichern(Lastgang lg, String lgName)
        {
            // The command is bound to the connection object before opening, which works because
            // dBOeffnen reuses the same instance.
            SQLiteCommand comm = new SQLiteCommand(dBVerbindung);
            this.dBOeffnen();

            //erzeuge Tabelle, falls nicht schon vorhanden, Spalten: Name,Zeiten,Werte
            comm.CommandText = "CREATE TABLE IF NOT EXISTS lastgaenge( Name VARCHAR(100) PRIMARY KEY NOT NULL,startzeit, zeiten VARCHAR(2000000), werte VARCHAR(2000000), einheit VARCHAR(10), typ VARCHAR(10));";
            comm.ExecuteNonQuery();


            string werte;
            string zeiten;

            //Zeiten und Werte des Lastganges in lokale Variablen kopieren
            werte  = String.Join("|", lg.List1.ConvertAll<String>(i => i.ToString()).ToArray());
            zeiten = String.Join("|", lg.Timestamp.ConvertAll<String>(i => i.ToString()).ToArray());

            try
            {
                // An empty profile throws here, before the old record is deleted, and is reported
                // through the message box, so nothing is stored and nothing is lost.
                string startzeit = lg.Timestamp[0].ToString();
                //SQL-Statement absetzen, um den aktuellen Lastgang in DB zu speichern
                comm.CommandText = "DELETE FROM lastgaenge WHERE name = @name";
                comm.Parameters.AddWithValue("@name", lgName);
                comm.ExecuteNonQuery();
                
                // A MUC source overrides SEM; the encoded type string is parsed back by position
                // in laden.
                string typ = "NONE";
                if(lg.Sem != null)
                {
                  typ = "SEM";  
                }
                if (lg.Muc != null)
                {
                    // Format is MUC_id_profile_medium_period, e.g. "MUC_abc_1_02_3"; an underscore
                    // inside the identification would shift the fields on load.
                    typ = "MUC_" + lg.Muc.Identification + "_" + lg.Muc.ActiveLoadProfile.ToString("0") + "_" + lg.Muc.ActiveMedium.ToString("00")
                        + "_" + lg.Muc.ActivePeriod.ToString("0");
                }

                comm.CommandText = "INSERT INTO lastgaenge VALUES (@name, @startzeit, @zeiten, @werte, 'W', @typ);";
                comm.Parameters.AddWithValue("@startzeit", startzeit);
                comm.Parameters.AddWithValue("@zeiten", zeiten);
                comm.Parameters.AddWithValue("@werte", werte);
                comm.Parameters.AddWithValue("@typ", typ);

                comm.ExecuteNonQuery();
                
            }
            catch (Exception ex)
            {
                // Errors are shown to the user, not rethrown, so callers cannot tell a failed
                // save.
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                this.dBVerbindung.Close();
                comm.Dispose();
            }
        }


        /// <summary>
        /// Löscht einzelnen Lastgang in der SQLite-DB. 
        /// </summary>
        /// <param name="lgName">Name, unter dem der Lastgang in der Datenbank gespeichert wird.</param>
        public void loeschen(String lgName)
        {
            // Unlike speichern, this does not create the table, so deleting before any save lands
            // in the error message.
            this.dBOeffnen();
            SQLiteCommand comm = new SQLiteCommand(dBVerbindung); 
            try
            {   //SQL-Statement absetzen, um Lastgang aus der DB zu löschen
                comm.CommandText = "DELETE FROM lastgaenge WHERE name = @name";
                comm.Parameters.AddWithValue("@name", lgName);
                comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Löschen", "Datenbankfehler");
            }
            finally
            {
                dBVerbindung.Close();
                comm.Dispose();
            }
        }
        /// <summary>
        /// Liste der Gespeicherte Lastgänge laden
        /// </summary>
        public List<String> uebersicht()
        {
            List<String> alleLG= new List<string>();
            
            this.dBOeffnen();
            SQLiteCommand comm = new SQLiteCommand(dBVerbindung);
            try
            {   //SQL-Statement absetzen, um die Namen der Lastgänge aus der DB zu laden
                comm.CommandText = "Select name FROM lastgaenge ";
                SQLiteDataReader reader = comm.ExecuteReader();
                // Console output for diagnostics only.
                System.Console.WriteLine("\n\n DB-Namen: " + reader.HasRows.ToString());
                while (reader.Read())
                {
                    // Empty names are skipped from the overview.
                    if (reader.GetValue(0).ToString() != "")
                    {

                        alleLG.Add(reader.GetValue(0).ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                dBVerbindung.Close();
                comm.Dispose();
            }
            return alleLG;
        }

        /// <summary>
        /// Lädt Lastgang in einen Lastgang mit der angegebenen Bezeichnung
        /// </summary>
        public Lastgang laden(String lgName, Lastgang tmpLg)
        {
            List<String> zeiten = new List<string>();
            List<String> werte = new List<string>();
            SQLiteCommand comm = null;

            // Energiewerte aus der Datenbank zeitsynchron laden
            try
            {
                dBOeffnen();
                comm = new SQLiteCommand(dBVerbindung);
                //SQL-Statement absetzen, um die Zeiten des Lastganges aus der Datenbank zu laden
                comm.CommandText = "SELECT zeiten FROM lastgaenge where name = @name;";
                comm.Parameters.AddWithValue("@name", lgName);
                using (SQLiteDataReader reader = comm.ExecuteReader())
                {
                    // An unknown name gives no row, so GetValue throws and ends in the error
                    // dialog.
                    reader.Read();
                    zeiten.AddRange(reader.GetValue(0).ToString().Split('|'));
                }
                
                comm.CommandText = "SELECT werte FROM lastgaenge where name = @name;";
                using (SQLiteDataReader reader = comm.ExecuteReader())
                {
                    reader.Read();
                    werte.AddRange(reader.GetValue(0).ToString().Split('|'));
                }

                //get information about device
                comm.CommandText = "SELECT typ FROM lastgaenge where name = @name;";
                string typ;
                using (SQLiteDataReader reader = comm.ExecuteReader())
                {
                    reader.Read();
                    typ = reader.GetValue(0).ToString();
                }
                comm.Dispose();
                // A type shorter than three characters would throw here; stored types are at least
                // "SEM".
                if(typ.Substring(0,3).Equals("MUC"))
                {
                   tmpLg.Muc = new AuslesenMuc();
                   string[] splits = typ.Split('_');
                   tmpLg.Muc.Identification = splits[1];
                   tmpLg.Muc.ActiveLoadProfile = Int32.Parse(splits[2]);
                   tmpLg.Muc.ActiveMedium = Int32.Parse(splits[3]);
                   tmpLg.Muc.ActivePeriod = Int32.Parse(splits[4]);



                }
                tmpLg.List1.Clear();
                tmpLg.Timestamp.Clear();

                // Pairs up only as many entries as the shorter list holds, so a length mismatch
                // truncates silently.
                for (int i = 0; i < werte.Count && i < zeiten.Count; i++)
                {
                    tmpLg.List1.Add(double.Parse(werte[i]));
                    tmpLg.Timestamp.Add(long.Parse(zeiten[i]));
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim laden: \n\n" + ex.Message + "\n\n" + ex.StackTrace, "FEHLER!");
            }
            finally
            {
                dBVerbindung.Close();
                if (comm != null) comm.Dispose();
                // The disposed connection is replaced, so later calls on this instance can open
                // the database again.
                dBVerbindung.Dispose();
                dBVerbindung = new SQLiteConnection();
            }
            return tmpLg;
        }
    }
}
