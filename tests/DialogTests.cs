/*
 * Works the main window's add-profile dialog through its controls: a SEM readout from a simulated
 * meter, a MUC readout from the class fixture, cancelling, Escape, and a detection callback that
 * arrives after the dialog is disposed. Each test opens the dialog by clicking buttonBlauH and
 * hands MainWindow.Answer a handler that operates the dialog's controls. Until keeps the WinForms
 * message loop running on the test thread, so asynchronous readouts can update the controls the
 * tests wait on. MucUnitFixture is created once and shared by the tests of this class.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using EnergyMonitoringApp;
using HEMModel;
using Xunit;

namespace EnergyMonitor.Tests
{
    /// <summary>Jobs 2, 3 and 17 from the add dialog's side: the panels, their readouts and OK or cancel.</summary>
    public class DialogTests : IClassFixture<MucUnitFixture>
    {
        /// <summary>Keeps the dialog's messages going until the readout has got there.</summary>
        static void Until(Func<bool> condition)
        {
            // The condition is checked before any pumping, so a condition that is already true
            // returns at once. Otherwise the loop gives up after 60 seconds, and DoEvents runs the
            // dialog's pending handlers between checks 20 ms apart.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("the dialog did not get there");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        static void SemMeter()
        {
            // The readings form two runs separated by a gap from 08:15 to 13:00. The first test
            // below expects comboBoxTeil index 2 to give the three readings of the later run:
            // 80.0, 410.5 and 415.0.
            SemSimulation.Use("meter FT1 SEM16PLUS 15",
                "2024-03-04 08:00 120.0 0.610 231.2 35.0", "2024-03-04 08:15 1850.0 8.050 229.6 -12.5",
                "2024-03-04 13:00 80.0 0.420 232.1 25.0", "2024-03-04 13:15 410.5 1.820 231.4 0.0",
                "2024-03-04 13:30 415.0 1.840 231.3 5.0");
        }

        [Fact]
        public void SemReadoutTakesOverThePartChosenInTheDialog()
        {
            SemMeter();
            using (MainWindow window = new MainWindow())
            {
                MainWindow.Answer("ProfilHinzufuegen", () => window.Find<Button>("buttonBlauH").PerformClick(), dialog =>
                {
                    ListBox meters = MainWindow.Find<ListBox>(dialog, "listBoxSem");
                    // FT1 can only be selected once detection has put it into the list.
                    Until(() => meters.Items.Contains("FT1"));
                    meters.SelectedItem = "FT1";
                    MainWindow.Find<Button>(dialog, "buttonAuslesen").PerformClick();
                    Button ok = MainWindow.Find<Button>(dialog, "buttonOk");
                    // The test treats an enabled OK button as the sign that the readout has
                    // finished.
                    Until(() => ok.Enabled);
                    MainWindow.Find<ComboBox>(dialog, "comboBoxTeil").SelectedIndex = 2;
                    ok.PerformClick();
                });
                // The slot is filled only after OK, so the test waits for it before asserting.
                Until(() => window.Model.getProfileData().ProfileSlots[0] != null);

                Assert.Equal(new double[] { 80.0, 410.5, 415.0 }, window.Model.getProfileData().ProfileSlots[0].Profiles[0].Values);
            }
        }

        [Fact]
        public void MucReadoutOfTheChosenProfileIsShownAndStored()
        {
            using (MainWindow window = new MainWindow(true))
            {
                MainWindow.Answer("ProfilHinzufuegen", () => window.Find<Button>("buttonBlauH").PerformClick(), dialog =>
                {
                    MainWindow.Find<ComboBox>(dialog, "profilAuswahl").SelectedIndex = 1;
                    Control panel = MainWindow.Find<Control>(dialog, "mucOptions1");
                    MainWindow.Find<TextBox>(panel, "textBoxAdresse").Text = "127.0.0.1";
                    // The simulator listens on the loopback address, and this password must match
                    // the one in its data file for the login to be granted.
                    MainWindow.Find<TextBox>(panel, "textBoxPasswort").Text = "geheim";
                    MainWindow.Find<Button>(panel, "buttonErkennen").PerformClick();
                    ComboBox profiles = MainWindow.Find<ComboBox>(panel, "comboBoxProfil");
                    // The profile list is enabled only after detection, and the test waits for
                    // that before choosing entry 1.
                    Until(() => profiles.Enabled);
                    profiles.SelectedIndex = 1;
                    MainWindow.Find<Button>(panel, "buttonAuslesen").PerformClick();
                    Button ok = MainWindow.Find<Button>(dialog, "buttonOk");
                    Until(() => ok.Enabled);
                    ok.PerformClick();
                });
                // The test waits until the slot is both filled and saved, because Saved is
                // asserted below.
                Until(() => window.Model.profileSlotSaved(0) && window.Model.getProfileData().ProfileSlots[0] != null);

                ProfileSlot slot = window.Model.getProfileData().ProfileSlots[0];
                Assert.Equal("MUC", slot.DeviceType);
                Assert.Equal(7, slot.Profiles[0].Medium);
                Assert.True(slot.Saved);
            }
        }

        [Fact]
        public void CancellingARunningReadoutClosesTheDialogAndLeavesTheSlotEmpty()
        {
            SemMeter();
            using (MainWindow window = new MainWindow())
            {
                Form shown = null;
                MainWindow.Answer("ProfilHinzufuegen", () => window.Find<Button>("buttonBlauH").PerformClick(), dialog =>
                {
                    shown = dialog;
                    ListBox meters = MainWindow.Find<ListBox>(dialog, "listBoxSem");
                    Until(() => meters.Items.Contains("FT1"));
                    MainWindow.Find<Button>(dialog, "buttonAuslesen").PerformClick();
                    // Cancelling during a running readout brings up a message box. Answering Yes
                    // is expected to close the dialog and leave slot 0 empty.
                    MainWindow.Answer("MessageBoxForm", () => MainWindow.Find<Button>(dialog, "buttonAbbrechen").PerformClick(),
                        box => box.DialogResult = DialogResult.Yes);
                });

                Assert.False(shown.Visible);
                Assert.Null(window.Model.getProfileData().ProfileSlots[0]);
            }
        }

        [Fact]
        public void EscapeCancelsTheDialogInsteadOfLoadingTheChosenProfile()
        {
            using (MainWindow window = new MainWindow())
            {
                // Saving slot 1 as "home" gives listBox1 an entry, so an entry is selected when
                // Escape is pressed.
                window.Model.getProfileData().ProfileSlots[1] = Profiles.Slot("", Profiles.Power(DateTime.UtcNow, 1, 2));
                window.Model.saveProfileSlot(1, "home");
                bool closed = false;
                MainWindow.Answer("ProfilHinzufuegen", () => window.Find<Button>("buttonBlauH").PerformClick(), dialog =>
                {
                    MainWindow.Find<ComboBox>(dialog, "profilAuswahl").SelectedIndex = 1;
                    MainWindow.Find<ListBox>(dialog, "listBox1").SelectedIndex = 0;
                    // ProcessDialogKey is protected, so it is invoked through reflection to
                    // deliver Escape as the form would receive it.
                    typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { Keys.Escape });
                    Application.DoEvents();
                    // The state is recorded before the fallback Close, so the test fails rather
                    // than leaving the dialog open when Escape does not close it.
                    closed = !dialog.Visible;
                    if (!closed)
                        dialog.Close();
                });
                // The pause and the pumping give a load started by mistake time to reach slot 0
                // before the slot is checked.
                System.Threading.Thread.Sleep(500);
                Application.DoEvents();

                Assert.True(closed);
                Assert.Null(window.Model.getProfileData().ProfileSlots[0]);
            }
        }

        [Fact]
        public void MetersFoundAfterTheDialogIsClosedAreDropped()
        {
            using (MainWindow window = new MainWindow())
            {
                ProfilHinzufuegen dialog = new ProfilHinzufuegen(window.Form, new ProfileInfos(), 0);
                dialog.Dispose();
                // The dialog is disposed first, and the callback runs on a pool thread with no
                // meters. It must return within 5 seconds instead of blocking.
                Assert.True(Task.Run(() => dialog.semDetected(new string[0])).Wait(5000));
            }
        }
    }
}
