using System;
using System.Windows.Forms;
using CommonClasses;
using MucProtocol;

namespace EnergyMonitoringApp
{
    /// <summary>
    /// Panel.
    /// Unter Inspektor dargestellt.
    /// Meldet sich an einer MUC an, zeigt ihre Lastgaenge und liest den gewaehlten aus.
    /// The calls to the controller go through the form (ProfilHinzufuegen), whose callbacks run
    /// the delegates below on the UI thread.
    /// </summary>
    public partial class MUCOptions : UserControl
    {
        private ProfilHinzufuegen form;
        private EMCore.AuslesenMuc muc;
        /// <summary>The unit's values from the last detection; the profile list shows them.</summary>
        private MucValues mucValues;
        /// <summary>
        /// Profile index and medium of the slot's current profile; a matching profile of the unit
        /// is preselected.
        /// </summary>
        private byte profileIndex;
        private byte profileMedium;

        public delegate void okButton(bool status);
        public event okButton okbutton;
        public delegate void CancelButton(bool state);
        public event CancelButton cancelButton;
        public delegate void lockProfilAuswahl(bool lockBit);
        public event lockProfilAuswahl lockprofilauswahl;

        public delegate void ErrorOccurredDelegate();
        public ErrorOccurredDelegate errorOccurredDelegate;
        public delegate void ProgressChangedDelegate(int progress);
        public ProgressChangedDelegate progressChangedDelegate;
        public delegate void MucDetectedDelegate(MucValues mucValues);
        public MucDetectedDelegate mucDetectedDelegate;

        public MUCOptions()
        {
            InitializeComponent();
            labelAdresse.Text = Language.getString("mucLabelAddress");
            labelPasswort.Text = Language.getString("mucLabelPassword");
            buttonErkennen.Text = Language.getString("mucButtonDetect");
            labelProfil.Text = Language.getString("mucLabelProfile");
            buttonAuslesen.Text = Language.getString("mucButtonReadout");
            errorOccurredDelegate = reset;
            progressChangedDelegate = progressChanged;
            mucDetectedDelegate = mucDetected;
        }

        /// <summary>
        /// The form that runs the requests; without one set, the form this panel is placed on.
        /// </summary>
        public ProfilHinzufuegen Form
        {
            get { return form != null ? form : (ProfilHinzufuegen)ParentForm; }
            set { form = value; }
        }

        public EMCore.AuslesenMuc Muc
        {
            get { return muc; }
            set { muc = value; }
        }

        public byte ProfileIndex
        {
            get { return profileIndex; }
            set { profileIndex = value; }
        }

        public byte ProfileMedium
        {
            get { return profileMedium; }
            set { profileMedium = value; }
        }

        private void buttonErkennen_Click(object sender, EventArgs e)
        {
            lockprofilauswahl(true);
            cancelButton(false);
            okbutton(false);
            buttonErkennen.Enabled = false;
            buttonAuslesen.Enabled = false;
            comboBoxProfil.Items.Clear();
            Form.mucDetect(textBoxAdresse.Text, textBoxPasswort.Text);
        }

        /// <summary>
        /// Lists the unit's load profiles by medium; an empty medium string marks an unused one.
        /// </summary>
        private void mucDetected(MucValues mucValues)
        {
            this.mucValues = mucValues;
            comboBoxProfil.Items.Clear();
            int selection = -1;
            for (int i = 0; i < mucValues.ProfileInterval.Length; i++)
            {
                string medium = mucValues.getMediumString(i);
                if (medium == "")
                {
                    comboBoxProfil.Items.Add(Language.getString("mucProfileUnused"));
                    continue;
                }
                comboBoxProfil.Items.Add(medium);
                if (selection < 0 || (i == profileIndex && mucValues.getMedium(i) == profileMedium))
                {
                    selection = i;
                }
            }
            comboBoxProfil.SelectedIndex = selection;
            comboBoxProfil.Enabled = true;
            buttonErkennen.Enabled = true;
            cancelButton(true);
            lockprofilauswahl(false);
        }

        private void comboBoxProfil_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonAuslesen.Enabled = comboBoxProfil.SelectedIndex >= 0 && mucValues.getMediumString(comboBoxProfil.SelectedIndex) != "";
        }

        private void buttonAuslesen_Click(object sender, EventArgs e)
        {
            lockprofilauswahl(true);
            okbutton(false);
            buttonErkennen.Enabled = false;
            buttonAuslesen.Enabled = false;
            comboBoxProfil.Enabled = false;
            progressBar1.Value = 0;
            // MucProfileRequest reads the last 34 days whatever range it is given.
            Form.mucReadout(textBoxAdresse.Text, textBoxPasswort.Text, comboBoxProfil.SelectedIndex, DateTime.Now.AddDays(-34), DateTime.Now);
        }

        private void progressChanged(int progress)
        {
            progressBar1.Value = Math.Max(0, Math.Min(progress, progressBar1.Maximum));
        }

        /// <summary>
        /// Called on the controller's thread when the readout is there; OK takes it over.
        /// </summary>
        public void readoutFinished(bool finished)
        {
            this.Invoke((MethodInvoker)delegate
            {
                progressBar1.Value = progressBar1.Maximum;
                okbutton(finished);
            });
        }

        private void reset()
        {
            progressBar1.Value = 0;
            comboBoxProfil.Items.Clear();
            comboBoxProfil.Enabled = false;
            buttonErkennen.Enabled = true;
            buttonAuslesen.Enabled = false;
            okbutton(false);
            cancelButton(true);
            lockprofilauswahl(false);
        }
    }
}
