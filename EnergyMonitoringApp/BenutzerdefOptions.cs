/*
 * Lets the user pick an operation on load profiles (add, subtract, attach, cut or shift), and then
 * either two of up to three profiles or a time range. The radio button handlers store the choice
 * in op, lg1 and lg2, switch the related controls on or off, and call checkRadioButtons, which
 * raises okbutton to report whether the selection is complete. The host fills the public arrays,
 * sets ChosenLastgang and calls actualizeView before use; lg1, lg2 and chosenLastgang index those
 * arrays from 0 to 2. The date pickers keep ts1 and ts2 as seconds since 1970-01-01, with the
 * start never after the end.
 */
using System;
using System.Windows.Forms;
using HEMModel;
using MucProtocol;
using CommonClasses;

namespace EnergyMonitoringApp
{
    /// <summary>
    /// Panel.
    /// Wird unter Inspektor dargestellt.
    /// Hier wird die Operation der Lastprofile ausgew"ahlt und die Zeitintervalle
    /// ge"andert.
    /// </summary>
    public partial class BenutzerdefOptions : UserControl
    {
        /// <summary>
        /// lg1 and lg2 are profile indices for the first and second group: 0 blue, 1 red, 2 green;
        /// lg2 starts at 1, so with no choice made the second profile is red.
        /// </summary>
        private int lg1;
        private int lg2 = 1;
        /// <summary>
        /// Operation code set by the handlers: 0 add, 1 subtract, 2 attach, 3 cut, 4 shift.
        /// </summary>
        private int op;
        private int chosenLastgang;
        /// <summary>
        /// The host fills these arrays, each indexed by profile number 0 to 2; profileMedia and
        /// units must match for lg1 and lg2 before a two-profile operation is accepted, and
        /// startTimes and endTimes feed the pickers in actualizeView.
        /// </summary>
        public byte[] profileMedia;
        public bool[] profileExists;
        public int[] selectedIndices;
        public DateTime[] startTimes;
        public DateTime[] endTimes;
        public UnitDlms[] units;
        /// <summary>
        /// Start and end of the chosen period in whole seconds since 1970-01-01, cast to int.
        /// </summary>
        private int ts1;
        private int ts2;

        /// <summary>
        /// Mit diesem Event wird die Buttonbreite vergr"osert, wenn eine Auswahl getroffen 
        /// werden kann, bzw. verkleinert im entgegengesetzten Fall.
        /// </summary>
        /// <param name="status"></param>
        public delegate void okButton(bool status);
        /// <summary>
        /// checkRadioButtons raises this without a null check, so a handler must be attached before
        /// any radio button changes state.
        /// </summary>
        public event okButton okbutton;
        /// <summary>An available Lastgang to show.</summary>
        public int ChosenLastgang
        {
            get { return chosenLastgang; }
            set { chosenLastgang = value; }
        }
        /// <summary>
        /// The instance of the Lastgang position in the RadioButton list will show
        /// as selected if chosenLastgang has this index.
        /// </summary>
        public void actualizeView()
        {
            // Setting dateTimePicker1 first runs its ValueChanged against the old ts2: with old
            // ts2 0, start 1000 and end 5000, ts1 and ts2 both become 1000 and picker2 shows 1000,
            // then the end assignment sets ts2 to 5000. The pickers are enabled only later, by cut
            // or shift.
            if (profileExists[chosenLastgang])
            {
                dateTimePicker1.Value = startTimes[chosenLastgang];
                dateTimePicker2.Value = endTimes[chosenLastgang];
                radioButtonCut.Enabled = true;
                radioButtonVerschieben.Enabled = true;
            }
            else
            {
                radioButtonCut.Enabled = false;
                radioButtonVerschieben.Enabled = false;
                dateTimePicker1.Enabled = false;
                dateTimePicker2.Enabled = false;
            }

            // Each colour pair is visible only when its profile exists (blue 0, red 1, green 2),
            // so profileExists needs at least three entries.
            if (profileExists[0])
            {
                radioBlau1.Visible = true;
                radioBlau2.Visible = true;
            }
            else
            {
                radioBlau1.Visible = false;
                radioBlau2.Visible = false;
            }

            if (profileExists[1])
            {
                radioRot1.Visible = true;
                radioRot2.Visible = true;
            }
            else
            {
                radioRot1.Visible = false;
                radioRot2.Visible = false;
            }

            if (profileExists[2])
            {
                radioGruen1.Visible = true;
                radioGruen2.Visible = true;
            }
            else
            {
                radioGruen1.Visible = false;
                radioGruen2.Visible = false;
            }

            // Add, subtract and attach need at least one existing profile; with none, the pickers
            // are disabled as well.
            if (profileExists[0] || profileExists[1] || profileExists[2])
            {
                radioButtonPlus.Enabled = true;
                radioButtonMinus.Enabled = true;
                radioButtonAn.Enabled = true;
            }
            else
            {
                radioButtonPlus.Enabled = false;
                radioButtonMinus.Enabled = false;
                radioButtonAn.Enabled = false;
                dateTimePicker1.Enabled = false;
                dateTimePicker2.Enabled = false;
            }
        }
        /// <summary>
        /// OK is allowed either when cut or shift is checked, or when add, subtract or attach has a
        /// colour chosen in both groups and those two profiles share medium and unit Number.
        /// Because &amp;&amp; short-circuits, profileMedia and units are read only once all three
        /// groups have a checked button. Example: lg1 0 and lg2 1 with equal medium but different
        /// unit numbers raises okbutton(false).
        /// </summary>
        public void checkRadioButtons()
        {
            if (((radioButtonPlus.Checked || radioButtonMinus.Checked || radioButtonAn.Checked) && 
                 (radioBlau1.Checked || radioRot1.Checked || radioGruen1.Checked)
                 && (radioBlau2.Checked || radioRot2.Checked || radioGruen2.Checked)
                 && ((profileMedia[lg1] == profileMedia[lg2]) && (units[lg1].Number == units[lg2].Number))) || 
                 (radioButtonCut.Checked || radioButtonVerschieben.Checked))
            {
                // the method the caller has passed to the event
                // assigned with the '+=' keyword will be called
                okbutton(true);  // raise the event

            }
            else
            {
                okbutton(false);     // raise the event
            }
        }


        /// <summary>
        /// CheckedChanged also fires when a button is unchecked, so lg1 holds the index from
        /// whichever group-1 handler ran last; waehleLastgaenge re-reads the Checked states when an
        /// operation is chosen.
        /// </summary>
        private void radioBlau1_CheckedChanged(object sender, EventArgs e)
        {
            lg1 = 0;
            checkRadioButtons();
        }

        private void radioRot1_CheckedChanged(object sender, EventArgs e)
        {
            lg1 = 1;
            checkRadioButtons();
        }

        private void radioGruen1_CheckedChanged(object sender, EventArgs e)
        {
            lg1 = 2;
            checkRadioButtons();
        }

        /// <summary>
        /// Shift needs only a start time, so both profile groups and the end picker are disabled,
        /// and ts1 is taken from the current start picker value.
        /// </summary>
        private void radioButtonVerschieben_CheckedChanged(object sender, EventArgs e)
        {
            groupBox2.Enabled = false;
            groupBox1.Enabled = false;
            labelBis.Enabled = false;
            labelVon.Enabled = true;
            dateTimePicker1.Enabled = true;
            dateTimePicker2.Enabled = false;
            ts1 = (int)(dateTimePicker1.Value - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            op = 4;
            checkRadioButtons();
        }

        /// <summary>
        /// Cut uses both bounds, so both pickers are enabled and ts1 and ts2 are taken from their
        /// current values before the OK check.
        /// </summary>
        private void radioButtonCut_CheckedChanged(object sender, EventArgs e)
        {
            groupBox2.Enabled = false;
            groupBox1.Enabled = false;
            labelBis.Enabled = true;
            labelVon.Enabled = true;
            dateTimePicker1.Enabled = true;
            dateTimePicker2.Enabled = true;
            ts1 = (int)(dateTimePicker1.Value - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            ts2 = (int)(dateTimePicker2.Value - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            op = 3;
            checkRadioButtons();
        }

        /// <summary>
        /// "Offnet die gruppierte Auswahl, aktiviert dazu den "ubergeordneten RadioButton und
        /// bildet die Addition der Lastg"ange vor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonPlus_CheckedChanged(object sender, EventArgs e)
        {
            // Two-profile operations turn off the time controls and turn on the profile groups;
            // waehleLastgaenge runs first, so lg1 and lg2 match the colour buttons already checked
            // before OK is evaluated.
            groupBox2.Enabled = true;
            groupBox1.Enabled = true;
            labelBis.Enabled = false;
            labelVon.Enabled = false;
            dateTimePicker1.Enabled = false;
            dateTimePicker2.Enabled = false;
            op = 0;
            waehleLastgaenge();
            checkRadioButtons();
        }

        /// <summary>
        /// "Offnet die gruppierte Auswahl, aktiviert dazu den "ubergeordneten RadioButton und
        /// bildet die Subtraktion der Lastg"ange vor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonMinus_CheckedChanged(object sender, EventArgs e)
        {
            groupBox2.Enabled = true;
            groupBox1.Enabled = true;
            labelBis.Enabled = false;
            labelVon.Enabled = false;
            dateTimePicker1.Enabled = false;
            dateTimePicker2.Enabled = false;
            op = 1;
            waehleLastgaenge();
            checkRadioButtons();
       }

        /// <summary>
        /// "Offnet die gruppierte Auswahl, aktiviert dazu den "ubergeordneten RadioButton und
        /// h"angt einen Lastgang vor dem anderen an();
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonAn_CheckedChanged(object sender, EventArgs e)
        {
            groupBox2.Enabled = true;
            groupBox1.Enabled = true;
            labelBis.Enabled = false;
            labelVon.Enabled = false;
            dateTimePicker1.Enabled = false;
            dateTimePicker2.Enabled = false;
            op = 2;
            waehleLastgaenge();
            checkRadioButtons();
        }

        /// <summary>
        /// Sobald eine neue Operation in gruppierter Auswahl ausgesucht wird, sollen die Lastgang
        /// Variablen neu zugewiesen werden.
        /// </summary>
        private void waehleLastgaenge()
        {
            // Within one group box only one radio button can be checked, so each index comes from
            // that group's single checked button; if none is checked, the previous value stays.
            if (radioBlau1.Checked)
            {
                lg1 = 0;
            }
            if (radioRot1.Checked)
            {
                lg1 = 1;
            }
            if (radioGruen1.Checked)
            {
                lg1 = 2;
            }
            if (radioBlau2.Checked)
            {
                lg2 = 0;
            }
            if (radioRot2.Checked)
            {
                lg2 = 1;
            }
            if (radioGruen2.Checked)
            {
                lg2 = 2;
            }
        }
        private void radioBlau2_CheckedChanged(object sender, EventArgs e)
        {
            lg2 = 0;
            checkRadioButtons();
        }

        private void radioRot2_CheckedChanged(object sender, EventArgs e)
        {
            lg2 = 1;
            checkRadioButtons();
        }

        private void radioGruen2_CheckedChanged(object sender, EventArgs e)
        {
            lg2 = 2;
            checkRadioButtons();
        }

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            // If the new start lies before ts2, only ts1 moves; otherwise the end is pulled up to
            // it. For example, with ts2 at 1000 and a start of 1500, ts1 and ts2 both become 1500
            // and picker2 is set to 1500. Writing the value back drops fractional seconds through
            // the int cast.
            int seconds = (int)(dateTimePicker1.Value - new DateTime(1970,1,1,0,0,0)).TotalSeconds;
            if (seconds < ts2)
            {
                ts1 = seconds;
            }
            else
            {
                ts1 = seconds;
                ts2 = seconds;
                dateTimePicker2.Value = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(ts2);
            }
            dateTimePicker1.Value = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(ts1);
        }

        private void dateTimePicker2_ValueChanged(object sender, EventArgs e)
        {
            // Mirrors the start picker: an end after ts1 moves only ts2, otherwise the start is
            // pulled down to it. For example, with ts1 at 1500 and an end of 1200, both become
            // 1200.
            int seconds = (int)(dateTimePicker2.Value - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            if (seconds > ts1)
            {
                ts2 = seconds;
            }
            else
            {
                ts1 = seconds;
                ts2 = seconds;
                dateTimePicker1.Value = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(ts1);
            }
            dateTimePicker2.Value = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(ts2);
        }
        /// <summary>Operation chosen from the user.</summary>
        public int Op
        {
            get { return op; }
            set { op = value; }
        }
        public int Lg2
        {
            get { return lg2; }
            set { lg2 = value; }
        }
        public int Lg1
        {
            get { return lg1; }
            set { lg1 = value; }
        }
        /// <summary>
        /// These return the picker values directly, not ts1 or ts2, so they keep whatever precision
        /// the pickers hold.
        /// </summary>
        public DateTime DateTimeStart
        {
            get { return dateTimePicker1.Value; }
        }
        public DateTime DateTimeEnd
        {
            get { return dateTimePicker2.Value; }
        }
        public BenutzerdefOptions()
        {
            InitializeComponent();
            // Texts and the picker format come from Language and replace the designer's format;
            // the pickers stay disabled until cut or shift is chosen.
            radioButtonPlus.Text = Language.getString("userRadioButtonAdd");
            radioButtonMinus.Text = Language.getString("userRadioButtonSub");
            radioButtonAn.Text = Language.getString("userRadioButtonAttach");
            radioButtonVerschieben.Text = Language.getString("userRadioButtonMove");
            radioButtonCut.Text = Language.getString("userRadioButtonCut");
            groupBox3.Text = Language.getString("userGroupBoxOperation");
            groupBox1.Text = Language.getString("userGroupBoxLoadProfile")+" 1";
            groupBox2.Text = Language.getString("userGroupBoxLoadProfile") + " 2";
            labelVon.Text = Language.getString("userPeriodStartLabel");
            labelBis.Text = Language.getString("userPeriodEndLabel");
            dateTimePicker1.CustomFormat = Language.getString("formatterDate")+ " "+ Language.getString("formatterTimeMinutes");
            dateTimePicker2.CustomFormat = Language.getString("formatterDate") + " " +Language.getString("formatterTimeMinutes");
            dateTimePicker1.Enabled = false;
            dateTimePicker2.Enabled = false;
        }

        private void BenutzerdefOptions_Load(object sender, EventArgs e)
        {
        }
    }
}
