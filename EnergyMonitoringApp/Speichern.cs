/*
 * Takes a name for a load-profile slot and either stores the slot under that name through the
 * model or exports it to a CSV file the user picks. The caller sets LgNr (1-based) first, and both
 * paths hand the model LgNr - 1. save() also works without showing the dialog, using the name
 * passed to the constructor.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CommonClasses;
using HEMModel;

namespace EnergyMonitoringApp
{
    /// <summary>
    /// Saves the slot LgNr (1-based) to the database under a name, or exports it to a CSV file.
    /// save() stores it under the given name without showing the dialog.
    /// </summary>
    public partial class Speichern : Form
    {
        private EMCore.Daten daten;
        private int lgNr;

        public Speichern(Control parent, string name)
        {
            InitializeComponent();
            textBoxName.Text = name;
            this.Text = Language.getString("saveHead");
            labelName.Text = Language.getString("saveNameLabel");
            buttonSpeichern.Text = Language.getString("saveButtonSave");
            buttonExport.Text = Language.getString("saveButtonExport");
            buttonAbbrechen.Text = Language.getString("profileButtonCancel");
        }

        public EMCore.Daten Daten
        {
            get { return daten; }
            set { daten = value; }
        }

        public int LgNr
        {
            get { return lgNr; }
            set { lgNr = value; }
        }

        public void save()
        {
            // The model's slots count from 0, so LgNr 1 saves slot 0.
            Program.getModel().saveProfileSlot(LgNr - 1, textBoxName.Text);
        }

        private void buttonSpeichern_Click(object sender, EventArgs e)
        {
            save();
            Close();
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = Language.getString("saveExportFilter");
            // Proposes the typed name as the file name, e.g. "Abc" gives "Abc.csv".
            saveFileDialog.FileName = textBoxName.Text + ".csv";
            // On Cancel no file is created and this dialog stays open.
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // exportProfileSlot closes the stream.
                FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create);
                Program.getModel().exportProfileSlot(LgNr - 1, textBoxName.Text, fileStream);
                Close();
            }
        }

        private void buttonAbbrechen_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
