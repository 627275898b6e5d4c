/*
 * Each test drives a live main window through the MainWindow helper: it fills profile slots in the
 * model with Fill, works the controls as a user would, and uses Answer to fill in modal dialogs
 * while they are open. It then checks both the model and what the ZedGraph pane or labels show.
 * Dispose closes the window and deletes the temporary database folder after every test.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonClasses;
using EnergyMonitoringApp;
using HEMModel;
using Xunit;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace EnergyMonitor.Tests
{
    /// <summary>Jobs 1 and 7-16: the main window and its dialogs, driven as the user does.</summary>
    public class WindowTests : IDisposable
    {
        /// <summary>
        /// Profile sample times start at this instant, so the day-view test can work out the
        /// expected day from it.
        /// </summary>
        static readonly DateTime Start = new DateTime(2024, 3, 5, 10, 0, 0);
        /// <summary>
        /// xUnit creates a new instance of this class for each test, so every test gets its own
        /// window, model and folder.
        /// </summary>
        readonly MainWindow window = new MainWindow();

        public void Dispose() { window.Dispose(); }

        /// <summary>Slot with a power profile (10, 20, 30, 40) and a current profile (1, 2, 3, 4).</summary>
        ProfileSlot Slot()
        {
            return Profiles.Slot("SEM", Profiles.Power(Start, 10, 20, 30, 40), Profiles.Power(Start, 1, 2, 3, 4));
        }

        [Fact]
        public void MainWindowShowsATextOnEveryButtonAndMenu()
        {
            // Collects the names of offending controls, so a failing assertion lists every one of
            // them at once.
            List<string> empty = new List<string>();
            Stack<Control> controls = new Stack<Control>();
            controls.Push(window.Form);
            // Walks the whole control tree depth-first with an explicit stack; nested panels and
            // group boxes are reached this way.
            while (controls.Count > 0)
            {
                Control control = controls.Pop();
                if ((control is Button || control is CheckBox || control is GroupBox) && control.Text == "")
                    empty.Add(control.Name);
                foreach (Control child in control.Controls)
                    controls.Push(child);
            }
            // Menu items are not part of the Controls tree, so they are checked separately, one
            // drop-down level deep.
            foreach (ToolStripMenuItem menu in window.Find<MenuStrip>("menuStrip1").Items)
                foreach (ToolStripItem item in menu.DropDownItems)
                    if (item.Text == "") empty.Add(item.Name);

            Assert.Empty(empty);
            Assert.NotEqual("", window.Form.Text);
        }

        [Fact]
        public void SaveButtonStoresTheSlotUnderTheTypedName()
        {
            window.Fill(0, Slot());

            // The click opens a modal dialog and blocks until it closes; Answer's timer fires
            // inside that modal loop, types the name and presses save.
            MainWindow.Answer("Speichern", () => window.Find<Button>("buttonBlauX").PerformClick(), dialog =>
            {
                MainWindow.Find<TextBox>(dialog, "textBoxName").Text = "Kitchen";
                MainWindow.Find<Button>(dialog, "buttonSpeichern").PerformClick();
            });

            List<string> names;
            window.Model.databaseProfileList(out names);
            Assert.Equal(new[] { "Kitchen" }, names);
            Assert.True(window.Model.profileSlotSaved(0));
        }

        [Fact]
        public void ClickingTheSlotLabelRenamesTheSlot()
        {
            window.Fill(1, Slot());

            // Labels have no PerformClick, so Click raises OnClick through reflection.
            MainWindow.Answer("StringEditor", () => MainWindow.Click(window.Find<Label>("labelRot")), dialog =>
            {
                MainWindow.Find<TextBox>(dialog, "textBoxName").Text = "Garage";
                MainWindow.Find<Button>(dialog, "buttonOk").PerformClick();
            });

            Assert.Equal("Garage", window.Model.getProfileData().ProfileSlots[1].Name);
            Assert.Equal("Garage", window.Find<Label>("labelRot").Text);
        }

        [Fact]
        public void ClearingAnUnsavedSlotAsksFirstAndKeepsItOnNo()
        {
            window.Fill(0, Slot());
            Button erase = window.Find<Button>("buttonLoeschen1");

            // Setting DialogResult on a modal form closes it, so No answers the question and the
            // slot must still be there.
            MainWindow.Answer("MessageBoxForm", () => erase.PerformClick(), box => box.DialogResult = DialogResult.No);
            Assert.NotNull(window.Model.getProfileData().ProfileSlots[0]);

            MainWindow.Answer("MessageBoxForm", () => erase.PerformClick(), box => box.DialogResult = DialogResult.Yes);
            Assert.Null(window.Model.getProfileData().ProfileSlots[0]);
            // The label of slot 0 is emptied once the slot is cleared.
            Assert.Equal("", window.Find<Label>("labelBlau").Text);
        }

        [Fact]
        public void ChoosingAQuantityDrawsThatProfile()
        {
            window.Fill(0, Slot());

            // Index 1 picks the second profile, the current profile (1, 2, 3, 4), so the first
            // point's Y is 1 rather than the power value 10.
            window.Find<ComboBox>("comboBoxBlue").SelectedIndex = 1;

            Assert.Equal(1, window.Model.getProfileData().ProfileSlots[0].SelectedProfile);
            Assert.Equal(1, window.Find<ZedGraphControl>("zg1").GraphPane.CurveList[0].Points[0].Y);
        }

        [Fact]
        public void ShowCheckBoxHidesOnlyThatSlotsCurve()
        {
            window.Fill(0, Slot());
            window.Fill(2, Slot());

            // The assertions expect the pane to hold curve 0 for slot 0 and curve 1 for slot 2, as
            // only these two slots are filled.
            window.Find<CheckBox>("anzeigenBlau").Checked = false;

            CurveList curves = window.Find<ZedGraphControl>("zg1").GraphPane.CurveList;
            Assert.False(curves[0].IsVisible);
            Assert.True(curves[1].IsVisible);
        }

        [Fact]
        public void DayViewShowsTheDayOfTheDataAndRightMovesOnADay()
        {
            window.Fill(0, Slot());
            Scale scale = window.Find<ZedGraphControl>("zg1").GraphPane.XAxis.Scale;
            // Start has an unspecified kind, which ToLocalTime treats as UTC, so the expected day
            // is the local date of that instant.
            DateTime day = Start.ToLocalTime().Date;

            window.Find<Button>("tag").PerformClick();
            Assert.Equal(new XDate(day).XLDate, scale.Min, 6);

            window.Find<Button>("rechts").PerformClick();
            Assert.Equal(new XDate(day.AddDays(1)).XLDate, scale.Min, 6);
            // After one step the view covers the following day, from midnight to one second before
            // the next midnight; the 6 is the compared decimal precision.
            Assert.Equal(new XDate(day.AddDays(2).AddSeconds(-1)).XLDate, scale.Max, 6);
        }

        [Fact]
        public void BarChartShowsEverySampleOfEachSlotAndFollowsTheShowBoxes()
        {
            window.Fill(0, Slot());
            window.Fill(1, Slot());
            // The second item of the first menu opens the bar chart.
            ToolStripItem barChart = ((ToolStripMenuItem)window.Find<MenuStrip>("menuStrip1").Items[0]).DropDownItems[1];

            barChart.PerformClick();
            Saeulendiagramm chart = window.Find<Saeulendiagramm>("saeulendiagramm");
            double max = chart.Zg1.GraphPane.YAxis.Scale.Max;
            // The second click must leave the chart visible and the Y scale maximum unchanged.
            barChart.PerformClick();

            Assert.True(chart.Visible);
            // Both slots hold the same power profile, so each list carries the four power values
            // and not the currents.
            Assert.Equal(new double[] { 10, 20, 30, 40 }, ToY(chart.PList1));
            Assert.Equal(new double[] { 10, 20, 30, 40 }, ToY(chart.PList2));
            Assert.Equal(max, chart.Zg1.GraphPane.YAxis.Scale.Max);

            window.Find<CheckBox>("anzeigenBlau").Checked = false;
            Assert.False(chart.Zg1.GraphPane.CurveList[0].IsVisible);
            Assert.True(chart.Zg1.GraphPane.CurveList[1].IsVisible);
        }

        static double[] ToY(PointPairList points)
        {
            return points.ConvertAll(p => p.Y).ToArray();
        }

        [Fact]
        public void LicenceTextIsReadFromBesideTheProgram()
        {
            // Only checks that the returned licence text names the charting library.
            Assert.Contains("ZedGraph", Language.getLicenseText());
        }
    }
}
