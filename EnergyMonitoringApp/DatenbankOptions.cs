using System;
using System.Collections.Generic;
using System.Windows.Forms;
using HEMModel;
using EMCore;
using CommonClasses;

namespace EnergyMonitoringApp
{
    /// <summary>
    /// Panel.
    /// Unter Inspektor dargestellt.
    /// Anzeige und Funktionen in Bezug auf Datenbank.
    /// </summary>
    public partial class DatenbankOptions : UserControl
    {
        private Daten daten;
        private int lgNr;
        private Database db;
        public delegate void okButton(bool status);
        /// <summary>
        /// Both events are raised without null checks, so both need subscribers before the list or
        /// the delete button is used.
        /// </summary>
        public event okButton okbutton;
        public delegate void lockProfilAuswahl(bool lockBit);
        public event lockProfilAuswahl lockprofilauswahl;
        public DatenbankOptions()
        {
            InitializeComponent();
            db = new Database();
            loeschen.Text = Language.getString("databaseButtonErase");
        }

        private void DatenbankOptions_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Clearing the list resets the selection to -1. The selection handler ignores that, so the
        /// OK and delete buttons keep their last state.
        /// </summary>
        public void setDBInhalt(List<string> inhalt)
        {
            listBox1.Items.Clear();
            for (int i = 0; i < inhalt.Count; i++)
            {
                listBox1.Items.Add(inhalt[i]);
            }
        }
        /// <summary>
        /// Get the index of entry in the list, for name of profile.
        /// </summary>
        /// <returns></returns>
        public int getDatenIndex()
        {
            return listBox1.SelectedIndex;
        }
        public Daten Daten
        {
            get { return daten; }
            set { daten = value; }
        }
        public int LgNr
        {
            get { return lgNr; }
            set { lgNr = value; }
        }

        public string getSelectedItem()
        {
            // Throws when nothing is selected; getDBName returns "" instead.
            return listBox1.SelectedItem.ToString();
        }

        /// <summary>
        /// Returns the profile name selected from the list.
        /// </summary>
        /// <returns></returns>
        public string getDBName()
        {
            if (listBox1.SelectedItem != null)
            {
                return listBox1.SelectedItem.ToString();
            }
            return "";
        }

        private void dbName_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Delete a profile from panel. The set for this profileName will be also delete.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void loeschen_Click(object sender, EventArgs e)
        {
            // is there a selected item?
            string dbName = getDBName();
            // An empty name means no selection, so nothing is asked or deleted.
            if (dbName != "")
            {
                // warning dialog message
                DialogResult result = MessageBox.Show(
                    Language.getString("eraseWarningText1") + " '" + dbName + "' " + Language.getString("eraseWarningText2"),
                    Language.getString("eraseWarningHead"),
                    MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    // deactivate OK button
                    okbutton(false);
                    // lock the Profil auswahl
                    lockprofilauswahl(true);
                    // The delete button stays disabled until a new list selection enables it
                    // again.
                    loeschen.Enabled = false;
                    IViewToModel ivm = Program.getModel();
                    ivm.databaseDeleteProfile(dbName);

                    List<string> dbItems = null;
                    string error = ivm.databaseProfileList(out dbItems); 
                    // The list is refreshed only when the query returns an empty message.
                    // Otherwise the old entries remain shown.
                    if (error == "")
                    {
                        setDBInhalt(dbItems);
                    }
                    // unlock the Profil auswahl
                    lockprofilauswahl(false);
                }
            }
        }

        /// <summary>
        ///  Only if a entry selected active the loeschen and OK Button.
        /// </summary>
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only enables the buttons. A lost selection (-1) never disables them here.
            if (listBox1.SelectedIndex >= 0)
            {
                okbutton(true);
                loeschen.Enabled = true;
            }
        }
    }
}
