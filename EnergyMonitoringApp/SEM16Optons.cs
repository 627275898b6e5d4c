/*
 * Runs a SEM readout panel in three steps. Searching lists the serial numbers found. Reading out
 * the selected device fills the part list with the start times of the readout's parts. The chosen
 * part index is kept in selectedProfilePart. Each step is started through the parent form, and its
 * result comes back through the public delegates or through readoutFinished, which passes the
 * start times to the addtimes event on the UI thread. While a step runs, the buttons are disabled
 * and the host is told through okbutton and lockprofilauswahl. reset restores the idle state after
 * an error.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonClasses;

namespace EnergyMonitoringApp
{
    /// <summary>
    /// Panel.
    /// Unter Inspektor dargestellt.
    /// Sucht SEM-Zaehler, liest ihren Lastgang aus und waehlt den Teil, der uebernommen wird.
    /// The calls to the controller go through the form (ProfilHinzufuegen), whose callbacks run
    /// the delegates below on the UI thread.
    /// </summary>
    public partial class SEM16Optons : UserControl
    {
        private EMCore.AuslesenSem sem;
        /// <summary>
        /// 0 keeps every part of the readout, n the n-th part (as SemProfileRequest reads it).
        /// </summary>
        public int selectedProfilePart = 0;

        /// <summary>
        /// These events let the host enable its OK button and lock the profile selection while a
        /// request runs. They are called directly, so handlers must be attached before the buttons
        /// are used.
        /// </summary>
        public delegate void okButton(bool status);
        public event okButton okbutton;
        public delegate void lockProfilAuswahl(bool lockBit);
        public event lockProfilAuswahl lockprofilauswahl;
        public delegate void addTimes(List<DateTime> startTimes);
        public event addTimes addtimes;

        /// <summary>
        /// The constructor sets these to reset, progressChanged and semsDetected, so the form can
        /// reach those private methods.
        /// </summary>
        public delegate void ErrorOccurredDelegate();
        public ErrorOccurredDelegate errorOccurredDelegate;
        public delegate void ProgressChangedDelegate(int progress);
        public ProgressChangedDelegate progressChangedDelegate;
        public delegate void SemsDetectedDelegate(string[] serialNumbers);
        public SemsDetectedDelegate semsDetectedDelegate;

        public SEM16Optons()
        {
            InitializeComponent();
            labelSem.Text = Language.getString("semLabelDevice");
            buttonSuchen.Text = Language.getString("semButtonSearch");
            buttonAuslesen.Text = Language.getString("semButtonReadout");
            labelTeil.Text = Language.getString("semLabelPart");
            errorOccurredDelegate = reset;
            progressChangedDelegate = progressChanged;
            semsDetectedDelegate = semsDetected;
        }

        public EMCore.AuslesenSem Sem
        {
            get { return sem; }
            set { sem = value; }
        }

        private void buttonSuchen_Click(object sender, EventArgs e)
        {
            buttonSuchen.Enabled = false;
            buttonAuslesen.Enabled = false;
            ((ProfilHinzufuegen)ParentForm).semDetect();
        }

        /// <summary>
        /// A single empty serial number means that no SEM was found.
        /// </summary>
        private void semsDetected(string[] serialNumbers)
        {
            // Empty serial numbers are skipped. For example, {"", "A"} lists only "A" and selects
            // it, while {""} lists the not-found text, which is not a device, so Auslesen stays
            // disabled.
            bool found = false;
            listBoxSem.Items.Clear();
            foreach (string serialNumber in serialNumbers)
            {
                if (serialNumber != "")
                {
                    listBoxSem.Items.Add(serialNumber);
                    found = true;
                }
            }
            if (found)
            {
                listBoxSem.SelectedIndex = 0;
            }
            else
            {
                listBoxSem.Items.Add(Language.getString("semNoneFound"));
            }
            buttonAuslesen.Enabled = found;
            buttonSuchen.Enabled = true;
        }

        private void buttonAuslesen_Click(object sender, EventArgs e)
        {
            // The list can hold items with none selected; then nothing is read out.
            if (listBoxSem.SelectedItem == null)
            {
                return;
            }
            // All inputs are disabled, so no second search or readout starts before the reply or
            // the reset.
            lockprofilauswahl(true);
            okbutton(false);
            buttonSuchen.Enabled = false;
            buttonAuslesen.Enabled = false;
            listBoxSem.Enabled = false;
            comboBoxTeil.Items.Clear();
            comboBoxTeil.Enabled = false;
            progressBar1.Value = 0;
            ((ProfilHinzufuegen)ParentForm).semReadout(listBoxSem.SelectedItem.ToString());
        }

        private void progressChanged(int progress)
        {
            // ProgressBar.Value throws outside its range, so the value is clamped; for example,
            // 120 with Maximum 100 shows 100.
            progressBar1.Value = Math.Max(0, Math.Min(progress, progressBar1.Maximum));
        }

        /// <summary>
        /// Called on the controller's thread with the start times of the readout's parts.
        /// </summary>
        public void readoutFinished(object data)
        {
            // Control.Invoke runs the addtimes handlers on the UI thread and blocks this thread
            // until they finish; data must be the List<DateTime> they expect.
            this.Invoke(addtimes, new object[] { data });
        }

        /// <summary>
        /// Offers every part plus the whole readout, and enables OK.
        /// </summary>
        public void addTimesComboBox(List<DateTime> startTimes)
        {
            progressBar1.Value = progressBar1.Maximum;
            comboBoxTeil.Items.Clear();
            // Entry 0 stands for the whole readout, so entry n is part n, which matches the
            // meaning of selectedProfilePart. For example, three start times give four entries,
            // and index 2 is the second part.
            comboBoxTeil.Items.Add(Language.getString("semPartAll"));
            foreach (DateTime startTime in startTimes)
            {
                comboBoxTeil.Items.Add(startTime.ToString(Language.getString("formatterDate") + " " + Language.getString("formatterTimeMinutes")));
            }
            comboBoxTeil.Enabled = true;
            // Setting SelectedIndex raises SelectedIndexChanged, which sets selectedProfilePart
            // back to 0 for each new readout.
            comboBoxTeil.SelectedIndex = 0;
            okbutton(true);
        }

        private void comboBoxTeil_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedProfilePart = comboBoxTeil.SelectedIndex;
        }

        private void reset()
        {
            progressBar1.Value = 0;
            comboBoxTeil.Items.Clear();
            comboBoxTeil.Enabled = false;
            listBoxSem.Enabled = true;
            buttonSuchen.Enabled = true;
            // Readout is re-enabled only when a device is still selected.
            buttonAuslesen.Enabled = listBoxSem.SelectedItem != null;
            okbutton(false);
            lockprofilauswahl(false);
        }
    }
}
