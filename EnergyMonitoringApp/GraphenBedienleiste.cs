/*
 * Provides the side panel for three colour-coded profile slots (blue, red, green). It mirrors the
 * HEMModel profile data and drives the loading, combining, saving and clearing of the EMCore load
 * curves held in a Daten object. The model pushes changes through modelUpdated, which moves onto
 * the UI thread and runs updateView to refill each slot's combo box and the ProfileInfos record;
 * combo choices, renames and clears go back to the model by 0-based slot index. Add buttons store
 * the 1-based slot number in lpNr before opening a ProfilHinzufuegen dialog, whose callbacks
 * setData and editLastgang use lpNr to pick the Lastgang to change. Display-box changes and
 * electricity flags leave through the graphenZeigen and profileTypeElectricity events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using HEMModel;

namespace EnergyMonitoringApp
{
    /// <summary>
    /// A UserControl that registers itself with the model as a profile view; array index 0, 1 and 2
    /// stand for blue, red and green throughout.
    /// </summary>
    public class GraphenBedienleiste : UserControl, IModelToView
    {
        /// <summary>
        /// 1-based number of the slot whose add dialog was opened last (1 blue, 2 red, 3 green);
        /// setData and editLastgang read it to route a dialog callback, and any other value makes
        /// them change no slot.
        /// </summary>
        private int lpNr;
        /// <summary>
        /// Raised by setData after each MUC read, carrying the three electricity flags below.
        /// </summary>
        public event ProfileTypeElectricity profileTypeElectricity;
        /// <summary>
        /// Per-slot state (existence, profile index, medium, selected combo index, time range,
        /// unit) indexed 0 to 2; handed to each add dialog together with that dialog's slot index.
        /// </summary>
        private ProfileInfos profileInfos = new ProfileInfos();

        /// <summary>
        /// Stays true until a MUC read for the slot reports a medium that mediumIsPower rejects;
        /// SEM reads and clearing the slot leave the flag unchanged.
        /// </summary>
        private bool blueIsElectricity = true;
        private bool redIsElectricity = true;
        private bool greenIsElectricity = true;

        public GraphenBedienleiste()
        {
            // Must run first, because the localized texts below are written onto the controls it
            // creates.
            InitializeComponent();
            buttonBlauX.Text = CommonClasses.Language.getString("controlSaveButton");
            buttonRotX.Text = CommonClasses.Language.getString("controlSaveButton");
            buttonGruenX.Text = CommonClasses.Language.getString("controlSaveButton");
            buttonBlauH.Text = CommonClasses.Language.getString("controlSourceButton");
            buttonRotH.Text = CommonClasses.Language.getString("controlSourceButton");
            buttonGruenH.Text = CommonClasses.Language.getString("controlSourceButton");
            anzeigenBlau.Text = CommonClasses.Language.getString("controlDisplayCheckBox");
            anzeigenRot.Text = CommonClasses.Language.getString("controlDisplayCheckBox");
            anzeigenGruen.Text = CommonClasses.Language.getString("controlDisplayCheckBox");
            buttonLoeschen1.Text = CommonClasses.Language.getString("controlEraseButton");
            buttonLoeschen2.Text = CommonClasses.Language.getString("controlEraseButton");
            buttonLoeschen3.Text = CommonClasses.Language.getString("controlEraseButton");
            // groupBox2 holds the blue controls and groupBox1 the red ones, so groupBox1 gets
            // heading number 2 and groupBox2 number 1 to make the top (blue) group read as slot 1.
            groupBox1.Text = CommonClasses.Language.getString("controlGroupHead") + " 2";
            groupBox2.Text = CommonClasses.Language.getString("controlGroupHead") + " 1";
            groupBox3.Text = CommonClasses.Language.getString("controlGroupHead") + " 3";
            // Every slot starts with profile index and medium 0, the same values a clear button
            // writes back.
            profileInfos.profileIndices[0] = 0;
            profileInfos.profileIndices[1] = 0;
            profileInfos.profileIndices[2] = 0;
            profileInfos.profileMedia[0] = 0;
            profileInfos.profileMedia[1] = 0;
            profileInfos.profileMedia[2] = 0;
            // The delegate is set before the control hands itself to the model, because
            // modelUpdated invokes it and registration is what lets the model call modelUpdated.
            modelUpdatedDelegate += updateView;
            HEMModel.IViewToModel model = Program.getModel();
            model.registerProfileView(this);
            // The handler may run on whichever thread raised the event, so it re-posts itself to
            // the UI thread first.
            model.DatabaseErrorOccurred += model_DatabaseErrorOccurred;
        }

        /// <summary>
        /// Shows a localized database error and, when the database directory is missing, lets the
        /// user pick a new one. The message text comes from the key "Database" plus the error name,
        /// with the database location as its format argument.
        /// </summary>
        void model_DatabaseErrorOccurred(string error)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the same call on the UI thread and returns at once; the
                // return keeps the body from also running on the raising thread.
                DatabaseErrorOccurredDelegate d = new DatabaseErrorOccurredDelegate(model_DatabaseErrorOccurred);
                this.BeginInvoke(d, error);
                return;
            }

            Settings1 settings = new Settings1();
            string dbPath = settings.DatabasePath;

            // For every error except a missing directory the message names the database file: a
            // trailing backslash is added when absent, then database.db, so a setting of D:\data
            // becomes D:\data\database.db. For a missing directory only the directory is shown.
            if (error != "DirectoryNotAvailable")
            {
                if (dbPath.LastIndexOf("\\") != dbPath.Length - 1)
                {
                    dbPath += "\\";
                }

                dbPath += "database.db";
            }

            string message = String.Format(CommonClasses.Language.getString("Database" + error),dbPath);
            string caption = CommonClasses.Language.getString("DatabaseErrorTitle");

            System.Windows.Forms.MessageBox.Show(message, caption,
                                                 System.Windows.Forms.MessageBoxButtons.OK,
                                                 System.Windows.Forms.MessageBoxIcon.Error);

            if (error == "DirectoryNotAvailable")
            {
                System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                folderBrowserDialog.SelectedPath = settings.DatabasePath;
                folderBrowserDialog.ShowDialog();

                // If the dialog is cancelled or the same folder is chosen, SelectedPath still
                // equals the stored setting and nothing is saved or sent to the model.
                if (folderBrowserDialog.SelectedPath != settings.DatabasePath)
                {
                    settings.DatabasePath = folderBrowserDialog.SelectedPath;
                    settings.Save();
                    Program.getModel().setDatabasePath(settings.DatabasePath);
                }
                folderBrowserDialog.Dispose();
            }
        }

        /// <summary>
        /// Called by the model, possibly off the UI thread. Invoke runs modelUpdatedDelegate
        /// (updateView unless replaced) on the UI thread and blocks the caller until it returns,
        /// unlike the BeginInvoke in the error handler.
        /// </summary>
        public void modelUpdated(ProfileData profileData)
        {
            this.Invoke(modelUpdatedDelegate, profileData);
        }

        /// <summary>
        /// Current label texts in slot order blue, red, green; an empty string marks a slot that
        /// was cleared or never filled.
        /// </summary>
        public string[] NameLabels
        {
            get {return new string[] {labelBlau.Text,labelRot.Text,labelGruen.Text};}
        }

        /// <summary>
        /// A graph counts as visible only when its slot has a name and its display box is checked;
        /// a cleared blue slot with its box still checked yields false at index 0.
        /// </summary>
        public bool[] GraphVisible
        {
            get { return new bool[] {labelBlau.Text != "" && anzeigenBlau.Checked, labelRot.Text != "" && anzeigenRot.Checked, labelGruen.Text != "" && anzeigenGruen.Checked }; }
        }

        /// <summary>
        /// Units of the profiles last picked up by updateView, indexed like the slots.
        /// </summary>
        public CommonClasses.UnitDlms[] Units
        {
            get {return profileInfos.units;}
        }

        /// <summary>
        /// Rebuilds the three slot panels from the model's data, each slot the same way. A null
        /// slot empties and disables its combo box and marks the profile missing; otherwise the
        /// combo lists every profile name, selects the model's SelectedProfile, and that profile's
        /// index, medium, time range and unit go into profileInfos.
        /// </summary>
        public void updateView(ProfileData profileData)
        {
            ProfileSlot profileSlot1 = profileData.ProfileSlots[0];
            ProfileSlot profileSlot2 = profileData.ProfileSlots[1];
            ProfileSlot profileSlot3 = profileData.ProfileSlots[2];

            if (profileSlot1 != null)
            {
                // Detaching the handler before clearing and setting SelectedIndex keeps these
                // programmatic changes from calling changeSelectedProfile back into the model
                // while it is publishing; it is reattached once the list is filled.
                comboBoxBlue.SelectedIndexChanged -= comboBoxBlue_SelectedIndexChanged;
                comboBoxBlue.Items.Clear();

                for (int i = 0; i < profileSlot1.Profiles.Count; i++)
                {
                    comboBoxBlue.Items.Add(profileSlot1.Profiles[i].ProfileName);
                }

                // SelectedProfile must be a valid index into Profiles, since it also picks
                // currentProfile below.
                comboBoxBlue.SelectedIndex = profileSlot1.SelectedProfile;
                comboBoxBlue.Enabled = true;
                comboBoxBlue.SelectedIndexChanged += comboBoxBlue_SelectedIndexChanged;

                buttonBlauX.Enabled = true;
                buttonLoeschen1.Enabled = true;
                labelBlau.Text = profileData.ProfileSlots[0].Name;

                // Timestamps must hold at least one entry, because the first and last are read as
                // the start and end of the range.
                Profile currentProfile = profileData.ProfileSlots[0].Profiles[profileSlot1.SelectedProfile];
                profileInfos.profileIndices[0] = currentProfile.ProfileIndex;
                profileInfos.profileMedia[0] = currentProfile.Medium;
                profileInfos.profileExists[0] = true;
                profileInfos.selectedIndices[0] = comboBoxBlue.SelectedIndex;

                // Timestamps are seconds since the Unix epoch, taken as UTC and converted to local
                // time; a value of 86400 lands exactly one day after the epoch start before
                // conversion.
                profileInfos.startTimes[0] = new DateTime(1970, 1, 1).AddSeconds(currentProfile.Timestamps[0]).ToLocalTime();
                profileInfos.endTimes[0] = new DateTime(1970, 1, 1).AddSeconds(currentProfile.Timestamps[currentProfile.Timestamps.Count - 1]).ToLocalTime();
                profileInfos.units[0] = currentProfile.Unit;
            }
            else
            {
                // The handler stays detached while the slot is empty and is restored only when the
                // model sends this slot again.
                comboBoxBlue.SelectedIndexChanged -= comboBoxBlue_SelectedIndexChanged;
                comboBoxBlue.Items.Clear();
                comboBoxBlue.Enabled = false;
                profileInfos.profileExists[0] = false;
            }

            // Red slot: the same steps as blue, writing index 1.
            if (profileSlot2 != null)
            {
                comboBoxRed.SelectedIndexChanged -= comboBoxRed_SelectedIndexChanged;
                comboBoxRed.Items.Clear();

                for (int i = 0; i < profileSlot2.Profiles.Count; i++)
                {
                    comboBoxRed.Items.Add(profileSlot2.Profiles[i].ProfileName);
                }

                comboBoxRed.SelectedIndex = profileSlot2.SelectedProfile;
                comboBoxRed.Enabled = true;
                comboBoxRed.SelectedIndexChanged += comboBoxRed_SelectedIndexChanged;

                buttonRotX.Enabled = true;
                buttonLoeschen2.Enabled = true;
                labelRot.Text = profileData.ProfileSlots[1].Name;

                Profile currentProfile = profileData.ProfileSlots[1].Profiles[profileSlot2.SelectedProfile];

                profileInfos.profileIndices[1] = currentProfile.ProfileIndex;
                profileInfos.profileMedia[1] = currentProfile.Medium;
                profileInfos.profileExists[1] = true;
                profileInfos.selectedIndices[1] = comboBoxRed.SelectedIndex;

                profileInfos.startTimes[1] = new DateTime(1970, 1, 1).AddSeconds(currentProfile.Timestamps[0]).ToLocalTime();
                profileInfos.endTimes[1] = new DateTime(1970, 1, 1).AddSeconds(currentProfile.Timestamps[currentProfile.Timestamps.Count - 1]).ToLocalTime();
                profileInfos.units[1] = currentProfile.Unit;
            }
            else
            {                
                comboBoxRed.SelectedIndexChanged -= comboBoxRed_SelectedIndexChanged;
                comboBoxRed.Items.Clear();
                comboBoxRed.Enabled = false;
                profileInfos.profileExists[1] = false;
            }

            // Green slot: the same steps, writing index 2.
            if (profileSlot3 != null)
            {
                comboBoxGreen.SelectedIndexChanged -= comboBoxGreen_SelectedIndexChanged;
                comboBoxGreen.Items.Clear();

                for (int i = 0; i < profileSlot3.Profiles.Count; i++)
                {
                    comboBoxGreen.Items.Add(profileSlot3.Profiles[i].ProfileName);
                }

                comboBoxGreen.SelectedIndex = profileSlot3.SelectedProfile;
                comboBoxGreen.Enabled = true;
                comboBoxGreen.SelectedIndexChanged += comboBoxGreen_SelectedIndexChanged;

                buttonGruenX.Enabled = true;
                buttonLoeschen3.Enabled = true;
                labelGruen.Text = profileData.ProfileSlots[2].Name;

                Profile currentProfile = profileData.ProfileSlots[2].Profiles[profileSlot3.SelectedProfile];

                profileInfos.profileIndices[2] = currentProfile.ProfileIndex;
                profileInfos.profileMedia[2] = currentProfile.Medium;
                profileInfos.profileExists[2] = true;
                profileInfos.selectedIndices[2] = comboBoxGreen.SelectedIndex;

                profileInfos.startTimes[2] = new DateTime(1970, 1, 1).AddSeconds(currentProfile.Timestamps[0]).ToLocalTime();
                profileInfos.endTimes[2] = new DateTime(1970, 1, 1).AddSeconds(currentProfile.Timestamps[currentProfile.Timestamps.Count - 1]).ToLocalTime();
                profileInfos.units[2] = currentProfile.Unit;
            }
            else
            {
                comboBoxGreen.SelectedIndexChanged -= comboBoxGreen_SelectedIndexChanged;
                comboBoxGreen.Items.Clear();
                comboBoxGreen.Enabled = false;
                profileInfos.profileExists[2] = false;
            }

            // Forces an immediate repaint so the new labels and combo contents show at once.
            this.Refresh();
        }

        /// <summary>
        /// Opens the add dialog for the blue slot. lpNr is set first because the dialog raises
        /// auslesungErfolgt and lastgangEdit while ShowDialog is still blocking, and those handlers
        /// use lpNr to choose the slot.
        /// </summary>
        private void buttonBlauH_Click(object sender, EventArgs e)
        {
            try
            {
                lpNr = 1;
                // Kept in a field rather than a local because setData reads getDBOptions() from it
                // after a database load.
                profilHinzufuegen1 = new ProfilHinzufuegen(this.Parent, profileInfos, 0);
                profilHinzufuegen1.semDetect();
                // The dialog is given the current Daten, so Daten must be assigned before the
                // button is used.
                profilHinzufuegen1.Daten = daten;
                profilHinzufuegen1.auslesungErfolgt += new ProfilHinzufuegen.dataChanged(setData);
                profilHinzufuegen1.lastgangEdit += new ProfilHinzufuegen.lastgangEditiert(editLastgang);
                profilHinzufuegen1.ShowDialog(this);
                // Disposed as soon as the modal dialog closes.
                profilHinzufuegen1.Dispose();
            }

            catch
            {
            }
        }

        /// <summary>
        /// Red counterpart of the blue add button, using slot number 2 and profile index 1.
        /// </summary>
        private void buttonRotH_Click(object sender, EventArgs e)
        {
            try
            {
                lpNr = 2;
                profilHinzufuegen2 = new ProfilHinzufuegen(this.Parent, profileInfos, 1);
                profilHinzufuegen2.semDetect();
                profilHinzufuegen2.Daten = daten;
                profilHinzufuegen2.auslesungErfolgt += new ProfilHinzufuegen.dataChanged(setData);
                profilHinzufuegen2.lastgangEdit += new ProfilHinzufuegen.lastgangEditiert(editLastgang);
                profilHinzufuegen2.ShowDialog(this);
                profilHinzufuegen2.Dispose();
            }

            catch
            {
            }
        }

        /// <summary>
        /// Green counterpart of the blue add button, using slot number 3 and profile index 2.
        /// </summary>
        private void buttonGruenH_Click(object sender, EventArgs e)
        {
            try
            {
                lpNr = 3;
                profilHinzufuegen3 = new ProfilHinzufuegen(this.Parent, profileInfos, 2);
                profilHinzufuegen3.semDetect();
                profilHinzufuegen3.Daten = daten;
                profilHinzufuegen3.auslesungErfolgt += new ProfilHinzufuegen.dataChanged(setData);
                profilHinzufuegen3.lastgangEdit += new ProfilHinzufuegen.lastgangEditiert(editLastgang);
                profilHinzufuegen3.ShowDialog(this);
                profilHinzufuegen3.Dispose();
            }

            catch
            {
            }
        }

        /// <summary>
        /// Receives a finished read from the add dialog and stores it in the Lastgang chosen by
        /// lpNr. The runtime type of the read picks the branch: a MUC read is stored and saved at
        /// once, a SEM read is stored but left unsaved, and a database load only renames the slot
        /// and enables its buttons.
        /// </summary>
        private void setData(EMCore.Auslesen auslesen)
        {
            if (auslesen is EMCore.AuslesenMuc)
            {
                EMCore.AuslesenMuc muc = (EMCore.AuslesenMuc)auslesen;

                switch (lpNr)
                {
                    case 1:
                        // The medium name becomes the label only while no MUC read is stored, so
                        // later MUC reads into the slot keep its current name. SEM reads and edits
                        // set Muc back to null, so the next MUC read renames the slot again.
                        if (daten.Lastgang1.Muc == null)
                        {
                            labelBlau.Text = EMCore.AuslesenMuc.getMediumString(muc.ActiveMedium);
                        }

                        daten.Lastgang1.Auslesen(auslesen);
                        blueIsElectricity = EMCore.AuslesenMuc.mediumIsPower(muc.ActiveMedium);
                        daten.Lastgang1.Muc = muc;

                        // Saves at once through Speichern without showing it, titled with the slot
                        // name; Saved is set only after save returns.
                        speichern = new Speichern(this.Parent,labelBlau.Text);
                        speichern.Daten = daten;
                        speichern.LgNr=lpNr;
                        speichern.save();
                        speichern = null;
                        daten.Lastgang1.Saved = true;
                        buttonBlauX.Enabled = true;
                        buttonLoeschen1.Enabled = true;
                        break;

                    case 2:
                        if (daten.Lastgang2.Muc == null)
                        {
                            labelRot.Text = EMCore.AuslesenMuc.getMediumString(muc.ActiveMedium);
                        }

                        daten.Lastgang2.Auslesen(auslesen);
                        redIsElectricity = EMCore.AuslesenMuc.mediumIsPower(muc.ActiveMedium);
                        daten.Lastgang2.Muc = muc;

                        speichern = new Speichern(this.Parent,labelRot.Text);
                        speichern.Daten = daten;
                        speichern.LgNr=lpNr;
                        speichern.save();
                        speichern = null;
                        daten.Lastgang2.Saved = true;
                        buttonRotX.Enabled = true;
                        buttonLoeschen2.Enabled = true;
                        break;

                    case 3:
                        if (daten.Lastgang3.Muc == null)
                        {
                            labelGruen.Text = EMCore.AuslesenMuc.getMediumString(muc.ActiveMedium);
                        }

                        daten.Lastgang3.Auslesen(auslesen);
                        greenIsElectricity = EMCore.AuslesenMuc.mediumIsPower(muc.ActiveMedium);
                        daten.Lastgang3.Muc = muc;

                        speichern = new Speichern(this.Parent,labelGruen.Text);
                        speichern.Daten = daten;
                        speichern.LgNr=lpNr;
                        speichern.save();
                        speichern = null;
                        daten.Lastgang3.Saved = true;
                        buttonGruenX.Enabled = true;
                        buttonLoeschen3.Enabled = true;
                        break;
                }

                // Each MUC read sends all three flags together, not just the one that changed.
                profileTypeElectricity(blueIsElectricity, redIsElectricity, greenIsElectricity);
            }

            else if (auslesen is EMCore.AuslesenSem)
            {
                switch (lpNr)
                {
                    case 1:
                        // Clearing Muc makes the next MUC read into this slot set the label again;
                        // Saved false keeps saved() false until the slot is stored.
                        daten.Lastgang1.Muc = null;
                        daten.Lastgang1.Sem = (EMCore.AuslesenSem)auslesen;
                        daten.Lastgang1.Auslesen(auslesen);
                        daten.Lastgang1.Saved = false;
                        labelBlau.Text = CommonClasses.Language.getString("controlColorLabelSEM");

                        buttonBlauX.Enabled = true;
                        buttonLoeschen1.Enabled = true;
                        break;

                    case 2:
                        daten.Lastgang2.Muc = null;
                        daten.Lastgang2.Sem = (EMCore.AuslesenSem)auslesen;
                        daten.Lastgang2.Auslesen(auslesen);
                        daten.Lastgang2.Saved = false;
                        labelRot.Text = CommonClasses.Language.getString("controlColorLabelSEM");

                        buttonRotX.Enabled = true;
                        buttonLoeschen2.Enabled = true;

                        break;

                    case 3:
                        daten.Lastgang3.Muc = null;
                        daten.Lastgang3.Sem = (EMCore.AuslesenSem)auslesen;
                        daten.Lastgang3.Auslesen(auslesen);
                        daten.Lastgang3.Saved = false;
                        labelGruen.Text = CommonClasses.Language.getString("controlColorLabelSEM");

                        buttonGruenX.Enabled = true;
                        buttonLoeschen3.Enabled = true;

                        break;
                }
            }
            else if (auslesen is EMCore.Datenbank)
            {
                switch (lpNr)
                {
                    case 1:
                        // The label shows the database name chosen in this slot's dialog instance,
                        // kept in its field.
                        labelBlau.Text = profilHinzufuegen1.getDBOptions().getDBName();
                        buttonBlauX.Enabled = true;
                        buttonLoeschen1.Enabled = true;
                        break;

                    case 2:
                        labelRot.Text = profilHinzufuegen2.getDBOptions().getDBName();
                        buttonRotX.Enabled = true;
                        buttonLoeschen2.Enabled = true;
                        break;

                    case 3:
                        labelGruen.Text = profilHinzufuegen3.getDBOptions().getDBName();
                        buttonGruenX.Enabled = true;
                        buttonLoeschen3.Enabled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Applies a combine or edit operation from the dialog to the slot given by lpNr. It
        /// replaces that slot's Lastgang with the result, marks it unsaved and enables its save and
        /// clear buttons. For operations 1 to 3, lg1 and lg2 are 1-based slot numbers; operations 4
        /// and 5 pass them straight to verschieben and cut on the target slot.
        /// </summary>
        private void editLastgang(int lg1, int lg2, int operation)
        {
            // Dropping the MUC reader means the next MUC read into this slot sets its label again.
            switch (lpNr)
            {
                case 1:
                    daten.Lastgang1.Muc = null;
                    break;

                case 2:
                    daten.Lastgang2.Muc = null;
                    break;

                case 3:
                    daten.Lastgang3.Muc = null;
                    break;
            }

            // The list takes the three curves before any assignment, so an operation whose target
            // is also an operand reads that slot's old value.
            List<EMCore.Lastgang> lastgaenge = new List<EMCore.Lastgang>();
            lastgaenge.Add(daten.Lastgang1);
            lastgaenge.Add(daten.Lastgang2);
            lastgaenge.Add(daten.Lastgang3);

            // Example: lpNr 3, operation 2, lg1 1, lg2 2 stores
            // Lastgang1.punkteAddieren(Lastgang2, -1) in Lastgang3 and gives green the Sub label.
            // Operation 1 passes factor 1 instead and uses the Add label.
            switch (operation)
            {
                case 1:
                    if (lpNr == 1)
                    {
                        daten.Lastgang1 = lastgaenge[lg1 - 1].punkteAddieren(lastgaenge[lg2 - 1], 1);
                        daten.Lastgang1.Saved = false;
                        labelBlau.Text = CommonClasses.Language.getString("controlColorLabelAdd");
                        buttonBlauX.Enabled = true;
                        buttonLoeschen1.Enabled = true;
                    }

                    if (lpNr == 2)
                    {
                        daten.Lastgang2 = lastgaenge[lg1 - 1].punkteAddieren(lastgaenge[lg2 - 1], 1);
                        daten.Lastgang2.Saved = false;
                        labelRot.Text = CommonClasses.Language.getString("controlColorLabelAdd");
                        buttonRotX.Enabled = true;
                        buttonLoeschen2.Enabled = true;
                    }

                    if (lpNr == 3)
                    {
                        daten.Lastgang3 = lastgaenge[lg1 - 1].punkteAddieren(lastgaenge[lg2 - 1], 1);
                        daten.Lastgang3.Saved = false;
                        labelGruen.Text = CommonClasses.Language.getString("controlColorLabelAdd");
                        buttonGruenX.Enabled = true;
                        buttonLoeschen3.Enabled = true;
                    }

                    break;

                case 2:
                    if (lpNr == 1)
                    {
                        daten.Lastgang1 = lastgaenge[lg1 - 1].punkteAddieren(lastgaenge[lg2 - 1], -1);
                        daten.Lastgang1.Saved = false;
                        labelBlau.Text = CommonClasses.Language.getString("controlColorLabelSub");
                        buttonBlauX.Enabled = true;
                        buttonLoeschen1.Enabled = true;
                    }

                    if (lpNr == 2)
                    {
                        daten.Lastgang2 = lastgaenge[lg1 - 1].punkteAddieren(lastgaenge[lg2 - 1], -1);
                        daten.Lastgang2.Saved = false;
                        labelRot.Text = CommonClasses.Language.getString("controlColorLabelSub");
                        buttonRotX.Enabled = true;
                        buttonLoeschen2.Enabled = true;
                    }

                    if (lpNr == 3)
                    {
                        daten.Lastgang3 = lastgaenge[lg1 - 1].punkteAddieren(lastgaenge[lg2 - 1], -1);
                        daten.Lastgang3.Saved = false;
                        labelGruen.Text = CommonClasses.Language.getString("controlColorLabelSub");
                        buttonGruenX.Enabled = true;
                        buttonLoeschen3.Enabled = true;
                    }

                    break;

                // Operation 3 calls anhaengen on slot lg1 with slot lg2 and uses the Attach label.
                case 3:
                    if (lpNr == 1)
                    {
                        daten.Lastgang1 = lastgaenge[lg1 - 1].anhaengen(lastgaenge[lg2 - 1]);
                        daten.Lastgang1.Saved = false;
                        labelBlau.Text = CommonClasses.Language.getString("controlColorLabelAttach");
                        buttonBlauX.Enabled = true;
                        buttonLoeschen1.Enabled = true;
                    }

                    if (lpNr == 2)
                    {
                        daten.Lastgang2 = lastgaenge[lg1 - 1].anhaengen(lastgaenge[lg2 - 1]);
                        daten.Lastgang2.Saved = false;
                        labelRot.Text = CommonClasses.Language.getString("controlColorLabelAttach");
                        buttonRotX.Enabled = true;
                        buttonLoeschen2.Enabled = true;
                    }

                    if (lpNr == 3)
                    {
                        daten.Lastgang3 = lastgaenge[lg1 - 1].anhaengen(lastgaenge[lg2 - 1]);
                        daten.Lastgang3.Saved = false;
                        labelGruen.Text = CommonClasses.Language.getString("controlColorLabelAttach");
                        buttonGruenX.Enabled = true;
                        buttonLoeschen3.Enabled = true;
                    }

                    break;

                // Operations 4 and 5 work on the target slot alone and keep its current label; lg1
                // is the only argument to verschieben.
                case 4:
                    if (lpNr == 1)
                    {
                        daten.Lastgang1 = daten.Lastgang1.verschieben(lg1);
                        daten.Lastgang1.Saved = false;
                        buttonBlauX.Enabled = true;
                        buttonLoeschen1.Enabled = true;
                    }

                    if (lpNr == 2)
                    {
                        daten.Lastgang2 = daten.Lastgang2.verschieben(lg1);
                        daten.Lastgang2.Saved = false;
                        buttonRotX.Enabled = true;
                        buttonLoeschen2.Enabled = true;
                    }

                    if (lpNr == 3)
                    {
                        daten.Lastgang3 = daten.Lastgang3.verschieben(lg1);
                        daten.Lastgang3.Saved = false;
                        buttonGruenX.Enabled = true;
                        buttonLoeschen3.Enabled = true;
                    }

                    break;

                // cut receives lg1 and lg2 unchanged.
                case 5:
                    if (lpNr == 1)
                    {
                        daten.Lastgang1 = daten.Lastgang1.cut(lg1, lg2);
                        daten.Lastgang1.Saved = false;
                        buttonBlauX.Enabled = true;
                        buttonLoeschen1.Enabled = true;
                    }

                    if (lpNr == 2)
                    {
                        daten.Lastgang2 = daten.Lastgang2.cut(lg1, lg2);
                        daten.Lastgang2.Saved = false;
                        buttonRotX.Enabled = true;
                        buttonLoeschen2.Enabled = true;
                    }

                    if (lpNr == 3)
                    {
                        daten.Lastgang3 = daten.Lastgang3.cut(lg1, lg2);
                        daten.Lastgang3.Saved = false;
                        buttonGruenX.Enabled = true;
                        buttonLoeschen3.Enabled = true;
                    }

                    break;
            }
        }

        private void GraphenBedienleiste_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The EMCore data for the three slots, handed to the add dialogs and the automatic save;
        /// it must be set before any add dialog, callback or saved() call reads it.
        /// </summary>
        public EMCore.Daten Daten
        {
            get { return this.daten; }
            set { this.daten = value; }
        }

        /// <summary>
        /// Each of the three display handlers sends the current state of all three boxes through
        /// graphenZeigen, whichever box changed.
        /// </summary>
        private void anzeigenBlau_CheckedChanged(object sender, EventArgs e)
        {
            graphenZeigen(anzeigenBlau.Checked, anzeigenRot.Checked, anzeigenGruen.Checked);
        }

        private void anzeigenRot_CheckedChanged(object sender, EventArgs e)
        {
            graphenZeigen(anzeigenBlau.Checked, anzeigenRot.Checked, anzeigenGruen.Checked);
        }

        private void anzeigenGruen_CheckedChanged(object sender, EventArgs e)
        {
            graphenZeigen(anzeigenBlau.Checked, anzeigenRot.Checked, anzeigenGruen.Checked);
        }

        /// <summary>
        /// Opens the save dialog modally for the blue slot, titled with its current name and given
        /// slot number 1.
        /// </summary>
        private void buttonBlauX_Click(object sender, EventArgs e)
        {
            speichern = new Speichern(this.Parent,labelBlau.Text);
            speichern.LgNr = 1;
            speichern.ShowDialog(this);
            speichern.Dispose();
        }

        private void buttonRotX_Click(object sender, EventArgs e)
        {
            speichern = new Speichern(this.Parent,labelRot.Text);
            speichern.LgNr = 2;
            speichern.ShowDialog(this);
            speichern.Dispose();
        }

        private void buttonGruenX_Click(object sender, EventArgs e)
        {
            speichern = new Speichern(this.Parent,labelGruen.Text);
            speichern.LgNr = 3;
            speichern.ShowDialog(this);
            speichern.Dispose();
        }

        /// <summary>
        /// Only Enabled changes; the boxes stay visible when state is false.
        /// </summary>
        public void checkboxSetVisible(bool state)
        {
            anzeigenBlau.Enabled = state;
            anzeigenRot.Enabled = state;
            anzeigenGruen.Enabled = state;
        }

        /// <summary>
        /// StringEditor reports the 1-based slot number it was created with, and the model expects
        /// 0-based, so slot number 1 becomes model slot 0.
        /// </summary>
        private void changeName(string name, int lpNr)
        {
            Program.getModel().changeProfileSlotName(lpNr - 1, name);
        }

        /// <summary>
        /// An empty label marks an empty slot, so renaming is offered only for a filled one; the
        /// new name goes to the model through changeName, not straight onto this label.
        /// </summary>
        private void labelBlau_Click(object sender, EventArgs e)
        {
            if (labelBlau.Text != "")
            {
                StringEditor se = new StringEditor(labelBlau.Text, 1);
                se.nameChanged += changeName;
                se.ShowDialog(this);
                se.Dispose();
            }
        }

        private void labelRot_Click(object sender, EventArgs e)
        {
            if (labelRot.Text != "")
            {
                StringEditor se = new StringEditor(labelRot.Text, 2);
                se.nameChanged += changeName;
                se.ShowDialog(this);
                se.Dispose();
            }
        }

        private void labelGruen_Click(object sender, EventArgs e)
        {
            if (labelGruen.Text != "")
            {
                StringEditor se = new StringEditor(labelGruen.Text, 3);
                se.nameChanged += changeName;
                se.ShowDialog(this);
                se.Dispose();
            }
        }    

        private void button1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// True only when all three curves are saved; it reads every Lastgang, so Daten and its
        /// three curves must be set.
        /// </summary>
        public bool saved()
        {
            return daten.Lastgang1.Saved && daten.Lastgang2.Saved && daten.Lastgang3.Saved;
        }

        /// <summary>
        /// Clears the blue slot. The model is asked whether the slot is saved; only an unsaved slot
        /// triggers a Yes/No warning, and No leaves everything as it was.
        /// </summary>
        private void buttonLoeschen1_Click(object sender, EventArgs e)
        {
            HEMModel.IViewToModel model = Program.getModel();

            if (!model.profileSlotSaved(0))
            {
                if (System.Windows.Forms.MessageBox.Show(CommonClasses.Language.getString("saveWarningSingleText"), CommonClasses.Language.getString("saveWarningSingleHead"), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
            }

            // Emptying the label also makes GraphVisible report false and blocks renaming for this
            // slot; profile index and medium go back to their start values.
            buttonBlauX.Enabled = false;
            buttonLoeschen1.Enabled = false;
            labelBlau.Text = "";
            model.emptyProfileSlot(0);
            profileInfos.profileExists[0] = false;
            profileInfos.profileIndices[0] = 0;
            profileInfos.profileMedia[0] = 0;
        }

        private void buttonLoeschen2_Click(object sender, EventArgs e)
        {
            HEMModel.IViewToModel model = Program.getModel();

            if (!model.profileSlotSaved(1))
            {
                if (System.Windows.Forms.MessageBox.Show(CommonClasses.Language.getString("saveWarningSingleText"), CommonClasses.Language.getString("saveWarningSingleHead"), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
            }

            buttonRotX.Enabled = false;
            labelRot.Text = "";
            buttonLoeschen2.Enabled = false;
            model.emptyProfileSlot(1);
            profileInfos.profileExists[1] = false;
            profileInfos.profileIndices[1] = 0;
            profileInfos.profileMedia[1] = 0;
        }

        private void buttonLoeschen3_Click(object sender, EventArgs e)
        {
            HEMModel.IViewToModel model = Program.getModel();

            if (!model.profileSlotSaved(2))
            {
                if (System.Windows.Forms.MessageBox.Show(CommonClasses.Language.getString("saveWarningSingleText"), CommonClasses.Language.getString("saveWarningSingleHead"), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
            }

            buttonGruenX.Enabled = false;
            labelGruen.Text = "";
            buttonLoeschen3.Enabled = false;
            model.emptyProfileSlot(2);
            profileInfos.profileExists[2] = false;
            profileInfos.profileIndices[2] = 0;
            profileInfos.profileMedia[2] = 0;
        }

        /// <summary>
        /// Records the user's choice locally and passes it to the model as slot 0; this handler is
        /// attached only by updateView, after the list is filled.
        /// </summary>
        private void comboBoxBlue_SelectedIndexChanged(object sender, EventArgs e)
        {
            IViewToModel model = Program.getModel();
            profileInfos.selectedIndices[0] = comboBoxBlue.SelectedIndex;
            model.changeSelectedProfile(0, comboBoxBlue.SelectedIndex);
        }

        /// <summary>
        /// The red and green handlers are also wired in InitializeComponent; updateView removes and
        /// re-adds them around each refill.
        /// </summary>
        private void comboBoxRed_SelectedIndexChanged(object sender, EventArgs e)
        {
            IViewToModel model = Program.getModel();
            profileInfos.selectedIndices[1] = comboBoxRed.SelectedIndex;
            model.changeSelectedProfile(1, comboBoxRed.SelectedIndex);
        }

        private void comboBoxGreen_SelectedIndexChanged(object sender, EventArgs e)
        {
            IViewToModel model = Program.getModel();
            profileInfos.selectedIndices[2] = comboBoxGreen.SelectedIndex;
            model.changeSelectedProfile(2, comboBoxGreen.SelectedIndex);
        }

        /// <summary>
        /// Disposes the component container, if one exists, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three slot groups: groupBox2 at the top holds blue, groupBox1 red and
        /// groupBox3 green. Each group has a name label, a profile combo, a display box and add,
        /// save and clear buttons. The save and clear buttons and the combo boxes start disabled,
        /// and the display boxes start checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelBlau = new Label();
            this.labelRot = new Label();
            this.labelGruen = new Label();
            this.buttonBlauX = new Button();
            this.buttonRotX = new Button();
            this.buttonGruenX = new Button();
            this.buttonBlauH = new Button();
            this.buttonRotH = new Button();
            this.buttonGruenH = new Button();
            this.anzeigenBlau = new CheckBox();
            this.anzeigenRot = new CheckBox();
            this.anzeigenGruen = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.buttonLoeschen2 = new Button();
            this.groupBox2 = new GroupBox();
            this.comboBoxBlue = new ComboBox();
            this.buttonLoeschen1 = new Button();
            this.groupBox3 = new GroupBox();
            this.buttonLoeschen3 = new Button();
            this.comboBoxRed = new ComboBox();
            this.comboBoxGreen = new ComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelBlau
            // 
            this.labelBlau.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.labelBlau.BackColor = Color.Blue;
            this.labelBlau.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelBlau.ForeColor = Color.White;
            this.labelBlau.Location = new Point(9, 24);
            this.labelBlau.MaximumSize = new Size(156, 20);
            this.labelBlau.MinimumSize = new Size(156, 20);
            this.labelBlau.Name = "labelBlau";
            this.labelBlau.Size = new Size(156, 20);
            this.labelBlau.TabIndex = 3;
            this.labelBlau.TextAlign = ContentAlignment.MiddleCenter;
            this.labelBlau.Click += new EventHandler(this.labelBlau_Click);
            // 
            // labelRot
            // 
            this.labelRot.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.labelRot.BackColor = Color.Red;
            this.labelRot.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelRot.ForeColor = Color.White;
            this.labelRot.Location = new Point(9, 24);
            this.labelRot.MaximumSize = new Size(156, 20);
            this.labelRot.MinimumSize = new Size(156, 20);
            this.labelRot.Name = "labelRot";
            this.labelRot.Size = new Size(156, 20);
            this.labelRot.TabIndex = 7;
            this.labelRot.TextAlign = ContentAlignment.MiddleCenter;
            this.labelRot.Click += new EventHandler(this.labelRot_Click);
            // 
            // labelGruen
            // 
            this.labelGruen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.labelGruen.BackColor = Color.Green;
            this.labelGruen.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelGruen.ForeColor = Color.White;
            this.labelGruen.Location = new Point(9, 26);
            this.labelGruen.MaximumSize = new Size(156, 20);
            this.labelGruen.MinimumSize = new Size(156, 20);
            this.labelGruen.Name = "labelGruen";
            this.labelGruen.Size = new Size(156, 20);
            this.labelGruen.TabIndex = 8;
            this.labelGruen.TextAlign = ContentAlignment.MiddleCenter;
            this.labelGruen.Click += new EventHandler(this.labelGruen_Click);
            // 
            // buttonBlauX
            // 
            this.buttonBlauX.BackColor = SystemColors.Control;
            this.buttonBlauX.Enabled = false;
            this.buttonBlauX.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonBlauX.Location = new Point(90, 104);
            this.buttonBlauX.Name = "buttonBlauX";
            this.buttonBlauX.Size = new Size(75, 24);
            this.buttonBlauX.TabIndex = 12;
            this.buttonBlauX.UseVisualStyleBackColor = true;
            this.buttonBlauX.Click += new EventHandler(this.buttonBlauX_Click);
            // 
            // buttonRotX
            // 
            this.buttonRotX.BackColor = SystemColors.Control;
            this.buttonRotX.Enabled = false;
            this.buttonRotX.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonRotX.Location = new Point(88, 104);
            this.buttonRotX.Name = "buttonRotX";
            this.buttonRotX.Size = new Size(77, 24);
            this.buttonRotX.TabIndex = 13;
            this.buttonRotX.UseVisualStyleBackColor = true;
            this.buttonRotX.Click += new EventHandler(this.buttonRotX_Click);
            // 
            // buttonGruenX
            // 
            this.buttonGruenX.BackColor = SystemColors.Control;
            this.buttonGruenX.Enabled = false;
            this.buttonGruenX.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonGruenX.Location = new Point(88, 106);
            this.buttonGruenX.Name = "buttonGruenX";
            this.buttonGruenX.Size = new Size(77, 24);
            this.buttonGruenX.TabIndex = 14;
            this.buttonGruenX.UseVisualStyleBackColor = true;
            this.buttonGruenX.Click += new EventHandler(this.buttonGruenX_Click);
            // 
            // buttonBlauH
            // 
            this.buttonBlauH.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonBlauH.BackColor = SystemColors.Control;
            this.buttonBlauH.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonBlauH.Location = new Point(9, 104);
            this.buttonBlauH.MaximumSize = new Size(75, 24);
            this.buttonBlauH.MinimumSize = new Size(75, 24);
            this.buttonBlauH.Name = "buttonBlauH";
            this.buttonBlauH.Size = new Size(75, 24);
            this.buttonBlauH.TabIndex = 4;
            this.buttonBlauH.UseVisualStyleBackColor = true;
            this.buttonBlauH.Click += new EventHandler(this.buttonBlauH_Click);
            // 
            // buttonRotH
            // 
            this.buttonRotH.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonRotH.BackColor = SystemColors.Control;
            this.buttonRotH.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonRotH.Location = new Point(7, 104);
            this.buttonRotH.MaximumSize = new Size(75, 24);
            this.buttonRotH.MinimumSize = new Size(75, 24);
            this.buttonRotH.Name = "buttonRotH";
            this.buttonRotH.Size = new Size(75, 24);
            this.buttonRotH.TabIndex = 5;
            this.buttonRotH.UseVisualStyleBackColor = true;
            this.buttonRotH.Click += new EventHandler(this.buttonRotH_Click);
            // 
            // buttonGruenH
            // 
            this.buttonGruenH.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonGruenH.BackColor = SystemColors.Control;
            this.buttonGruenH.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonGruenH.Location = new Point(7, 106);
            this.buttonGruenH.MaximumSize = new Size(75, 24);
            this.buttonGruenH.MinimumSize = new Size(75, 24);
            this.buttonGruenH.Name = "buttonGruenH";
            this.buttonGruenH.Size = new Size(75, 24);
            this.buttonGruenH.TabIndex = 6;
            this.buttonGruenH.UseVisualStyleBackColor = true;
            this.buttonGruenH.Click += new EventHandler(this.buttonGruenH_Click);
            // 
            // anzeigenBlau
            // 
            this.anzeigenBlau.AutoSize = true;
            this.anzeigenBlau.Checked = true;
            this.anzeigenBlau.CheckState = CheckState.Checked;
            this.anzeigenBlau.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.anzeigenBlau.Location = new Point(12, 80);
            this.anzeigenBlau.Name = "anzeigenBlau";
            this.anzeigenBlau.Size = new Size(15, 14);
            this.anzeigenBlau.TabIndex = 15;
            this.anzeigenBlau.UseVisualStyleBackColor = true;
            this.anzeigenBlau.CheckedChanged += new EventHandler(this.anzeigenBlau_CheckedChanged);
            // 
            // anzeigenRot
            // 
            this.anzeigenRot.AutoSize = true;
            this.anzeigenRot.Checked = true;
            this.anzeigenRot.CheckState = CheckState.Checked;
            this.anzeigenRot.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.anzeigenRot.Location = new Point(12, 80);
            this.anzeigenRot.Name = "anzeigenRot";
            this.anzeigenRot.Size = new Size(15, 14);
            this.anzeigenRot.TabIndex = 16;
            this.anzeigenRot.UseVisualStyleBackColor = true;
            this.anzeigenRot.CheckedChanged += new EventHandler(this.anzeigenRot_CheckedChanged);
            // 
            // anzeigenGruen
            // 
            this.anzeigenGruen.AutoSize = true;
            this.anzeigenGruen.Checked = true;
            this.anzeigenGruen.CheckState = CheckState.Checked;
            this.anzeigenGruen.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.anzeigenGruen.Location = new Point(12, 82);
            this.anzeigenGruen.Name = "anzeigenGruen";
            this.anzeigenGruen.Size = new Size(15, 14);
            this.anzeigenGruen.TabIndex = 17;
            this.anzeigenGruen.UseVisualStyleBackColor = true;
            this.anzeigenGruen.CheckedChanged += new EventHandler(this.anzeigenGruen_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxRed);
            this.groupBox1.Controls.Add(this.buttonLoeschen2);
            this.groupBox1.Controls.Add(this.buttonRotH);
            this.groupBox1.Controls.Add(this.anzeigenRot);
            this.groupBox1.Controls.Add(this.labelRot);
            this.groupBox1.Controls.Add(this.buttonRotX);
            this.groupBox1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.ForeColor = Color.Black;
            this.groupBox1.Location = new Point(8, 193);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(174, 139);
            this.groupBox1.TabIndex = 21;
            this.groupBox1.TabStop = false;
            // 
            // buttonLoeschen2
            // 
            this.buttonLoeschen2.BackColor = SystemColors.Control;
            this.buttonLoeschen2.Enabled = false;
            this.buttonLoeschen2.Font = new Font("Microsoft Sans Serif", 9F);
            this.buttonLoeschen2.Location = new Point(88, 74);
            this.buttonLoeschen2.Name = "buttonLoeschen2";
            this.buttonLoeschen2.Size = new Size(77, 24);
            this.buttonLoeschen2.TabIndex = 16;
            this.buttonLoeschen2.UseVisualStyleBackColor = true;
            this.buttonLoeschen2.Click += new EventHandler(this.buttonLoeschen2_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBoxBlue);
            this.groupBox2.Controls.Add(this.buttonLoeschen1);
            this.groupBox2.Controls.Add(this.labelBlau);
            this.groupBox2.Controls.Add(this.anzeigenBlau);
            this.groupBox2.Controls.Add(this.buttonBlauX);
            this.groupBox2.Controls.Add(this.buttonBlauH);
            this.groupBox2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.groupBox2.ForeColor = Color.Black;
            this.groupBox2.Location = new Point(8, 23);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(174, 139);
            this.groupBox2.TabIndex = 22;
            this.groupBox2.TabStop = false;
            // 
            // comboBoxBlue
            // 
            this.comboBoxBlue.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxBlue.Enabled = false;
            this.comboBoxBlue.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxBlue.FormattingEnabled = true;
            this.comboBoxBlue.Location = new Point(9, 47);
            this.comboBoxBlue.Name = "comboBoxBlue";
            this.comboBoxBlue.Size = new Size(156, 21);
            this.comboBoxBlue.TabIndex = 17;
            // 
            // buttonLoeschen1
            // 
            this.buttonLoeschen1.BackColor = SystemColors.Control;
            this.buttonLoeschen1.Enabled = false;
            this.buttonLoeschen1.Font = new Font("Microsoft Sans Serif", 9F);
            this.buttonLoeschen1.Location = new Point(90, 74);
            this.buttonLoeschen1.Name = "buttonLoeschen1";
            this.buttonLoeschen1.Size = new Size(75, 24);
            this.buttonLoeschen1.TabIndex = 16;
            this.buttonLoeschen1.UseVisualStyleBackColor = true;
            this.buttonLoeschen1.Click += new EventHandler(this.buttonLoeschen1_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.comboBoxGreen);
            this.groupBox3.Controls.Add(this.buttonLoeschen3);
            this.groupBox3.Controls.Add(this.labelGruen);
            this.groupBox3.Controls.Add(this.anzeigenGruen);
            this.groupBox3.Controls.Add(this.buttonGruenX);
            this.groupBox3.Controls.Add(this.buttonGruenH);
            this.groupBox3.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            this.groupBox3.ForeColor = Color.Black;
            this.groupBox3.Location = new Point(8, 362);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(174, 139);
            this.groupBox3.TabIndex = 23;
            this.groupBox3.TabStop = false;
            // 
            // buttonLoeschen3
            // 
            this.buttonLoeschen3.BackColor = SystemColors.Control;
            this.buttonLoeschen3.Enabled = false;
            this.buttonLoeschen3.Font = new Font("Microsoft Sans Serif", 9F);
            this.buttonLoeschen3.Location = new Point(88, 76);
            this.buttonLoeschen3.Name = "buttonLoeschen3";
            this.buttonLoeschen3.Size = new Size(77, 24);
            this.buttonLoeschen3.TabIndex = 16;
            this.buttonLoeschen3.UseVisualStyleBackColor = true;
            this.buttonLoeschen3.Click += new EventHandler(this.buttonLoeschen3_Click);
            // 
            // comboBoxRed
            // 
            this.comboBoxRed.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxRed.Enabled = false;
            this.comboBoxRed.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxRed.FormattingEnabled = true;
            this.comboBoxRed.Location = new Point(9, 47);
            this.comboBoxRed.Name = "comboBoxRed";
            this.comboBoxRed.Size = new Size(156, 21);
            this.comboBoxRed.TabIndex = 18;
            this.comboBoxRed.SelectedIndexChanged += new EventHandler(this.comboBoxRed_SelectedIndexChanged);
            // 
            // comboBoxGreen
            // 
            this.comboBoxGreen.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxGreen.Enabled = false;
            this.comboBoxGreen.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxGreen.FormattingEnabled = true;
            this.comboBoxGreen.Location = new Point(9, 49);
            this.comboBoxGreen.Name = "comboBoxGreen";
            this.comboBoxGreen.Size = new Size(156, 21);
            this.comboBoxGreen.TabIndex = 19;
            this.comboBoxGreen.SelectedIndexChanged += new EventHandler(this.comboBoxGreen_SelectedIndexChanged);
            // 
            // GraphenBedienleiste
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "GraphenBedienleiste";
            this.Size = new Size(198, 518);
            this.Load += new EventHandler(this.GraphenBedienleiste_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Signature for graphenZeigen: the checked state of the blue, red and green display boxes.
        /// </summary>
        public delegate void GraphenZeigen(bool blau, bool rot, bool gruen);
        public event GraphenZeigen graphenZeigen;
        public delegate void ModelUpdatedDelegate(HEMModel.ProfileData profileData);
        /// <summary>
        /// Public field that modelUpdated runs on the UI thread; the constructor points it at
        /// updateView.
        /// </summary>
        public ModelUpdatedDelegate modelUpdatedDelegate;

        /// <summary>
        /// One add dialog per slot; setData reads the database name from the one matching lpNr.
        /// </summary>
        private ProfilHinzufuegen profilHinzufuegen1;
        private ProfilHinzufuegen profilHinzufuegen2;
        private ProfilHinzufuegen profilHinzufuegen3;
        /// <summary>
        /// Holds the current save dialog; setData sets it back to null after its automatic save.
        /// </summary>
        private Speichern speichern;

        /// <summary>
        /// Load curves for the three slots, assigned from outside through the Daten property.
        /// </summary>
        private EMCore.Daten daten;

        private IContainer components = null;
        private Label labelBlau;
        private Label labelRot;
        private Label labelGruen;
        private Button buttonBlauX;
        private Button buttonRotX;
        private Button buttonGruenX;
        private Button buttonBlauH;
        private Button buttonRotH;
        private Button buttonGruenH;
        private CheckBox anzeigenBlau;
        private CheckBox anzeigenRot;
        private CheckBox anzeigenGruen;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private Button buttonLoeschen2;
        private Button buttonLoeschen1;
        private Button buttonLoeschen3;
        private ComboBox comboBoxBlue;
        private ComboBox comboBoxRed;
        private ComboBox comboBoxGreen;

        /// <summary>
        /// Signature of profileTypeElectricity: one flag per slot, true unless the slot's last MUC
        /// read reported a medium other than electricity.
        /// </summary>
        public delegate void ProfileTypeElectricity(bool blue, bool red, bool green);
    }
}
