using System;
using System.Windows.Forms;
using CommonClasses;

namespace EnergyMonitoringApp
{
    /// <summary>
    /// Dialog to rename a profile slot. lpNr is the 1-based slot number and is handed back
    /// unchanged with the edited name.
    /// </summary>
    public partial class StringEditor : Form
    {
        private int lpNr;
        public delegate void NameChanged(string name, int lpNr);
        public event NameChanged nameChanged;

        public StringEditor(string name, int lpNr)
        {
            InitializeComponent();
            this.lpNr = lpNr;
            textBoxName.Text = name;
            this.Text = Language.getString("nameHead");
            buttonOk.Text = Language.getString("profileButtonOK");
            buttonAbbrechen.Text = Language.getString("profileButtonCancel");
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (nameChanged != null)
            {
                nameChanged(textBoxName.Text, lpNr);
            }
            Close();
        }

        private void buttonAbbrechen_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
