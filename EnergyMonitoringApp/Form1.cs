using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonClasses;
using HEMModel;

namespace EnergyMonitoringApp
{
    /// <summary>
    /// The main window: the slot controls on the right, the line graph or the bar chart beside
    /// them.
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1(bool useMuc)
        {
            // The texts of every control come from Language, so init runs before any is made.
            Language.init();
            ProfilHinzufuegen.withMUC = useMuc;
            Settings1 settings = new Settings1();
            Program.getModel().setDatabasePath(settings.DatabasePath);

            InitializeComponent();
            this.Text = Language.getString("formHead");
            menuAnsicht.Text = Language.getString("formMenuView");
            menuLinien.Text = Language.getString("formMenuLineGraph");
            menuSaeulen.Text = Language.getString("formMenuBarChart");
            menuHilfe.Text = Language.getString("formMenuHelp");
            menuLizenz.Text = Language.getString("formMenuLicense");

            graphenBedienleiste.Daten = new EMCore.Daten();
            graphik.CreateGraph(graphik.Zg1);
            graphenBedienleiste.graphenZeigen += graphenZeigen;
            graphenBedienleiste.profileTypeElectricity += graphik.cursorInfoUnitElectricity;
        }

        private void graphenZeigen(bool blau, bool rot, bool gruen)
        {
            graphik.graphVisible(0, blau);
            graphik.graphVisible(1, rot);
            graphik.graphVisible(2, gruen);
            graphik.Zg1.Invalidate();
            // The bar chart has its bars once it has been chosen.
            if (saeulendiagramm.Zg1.GraphPane.CurveList.Count > 0)
            {
                saeulendiagramm.graphVisible1 = blau;
                saeulendiagramm.graphVisible2 = rot;
                saeulendiagramm.graphVisible3 = gruen;
                saeulendiagramm.Zg1.Invalidate();
            }
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            graphik.autoPositionElements(this.Width, this.Height);
        }

        private void menuLinien_Click(object sender, EventArgs e)
        {
            saeulendiagramm.Visible = false;
            graphik.Visible = true;
        }

        /// <summary>
        /// Feeds the bar chart with the selected profile of each slot, in local time as the line
        /// graph shows it.
        /// </summary>
        private void menuSaeulen_Click(object sender, EventArgs e)
        {
            ProfileSlot[] slots = ((IControllerToModel)Program.getModel()).getProfileData().ProfileSlots;
            List<int>[] values = { new List<int>(), new List<int>(), new List<int>() };
            List<long>[] timestamps = { new List<long>(), new List<long>(), new List<long>() };
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i] == null || slots[i].Profiles.Count == 0)
                {
                    continue;
                }
                Profile profile = slots[i].Profiles[slots[i].SelectedProfile];
                for (int j = 0; j < profile.Values.Count; j++)
                {
                    DateTime localTime = new DateTime(1970, 1, 1).AddSeconds(profile.Timestamps[j]).ToLocalTime();
                    values[i].Add((int)profile.Values[j]);
                    timestamps[i].Add((long)(localTime - new DateTime(1970, 1, 1)).TotalSeconds);
                }
            }
            saeulendiagramm.List1 = values[0];
            saeulendiagramm.List2 = values[1];
            saeulendiagramm.List3 = values[2];
            saeulendiagramm.Zeitstempel1 = timestamps[0];
            saeulendiagramm.Zeitstempel2 = timestamps[1];
            saeulendiagramm.Zeitstempel3 = timestamps[2];
            // CreateChart adds three bar items on every call, and raises the Y maximum from the
            // last one unless ZedGraph computes it anew.
            saeulendiagramm.Zg1.GraphPane.CurveList.Clear();
            saeulendiagramm.Zg1.GraphPane.YAxis.Scale.MaxAuto = true;
            saeulendiagramm.CreateChart(saeulendiagramm.Zg1);
            bool[] visible = graphenBedienleiste.GraphVisible;
            graphenZeigen(visible[0], visible[1], visible[2]);
            graphik.Visible = false;
            saeulendiagramm.Visible = true;
        }

        private void menuLizenz_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this, Language.getLicenseText(), menuLizenz.Text);
        }
    }
}
