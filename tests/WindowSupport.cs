using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CommonClasses;
using EnergyMonitoringApp;
using HEMController;
using HEMModel;

namespace EnergyMonitor.Tests
{
    /// <summary>
    /// The main window as Program.Main starts it, with a fresh model and an empty database folder.
    /// </summary>
    public class MainWindow : IDisposable
    {
        public readonly Model Model = new Model();
        public readonly Form1 Form;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public MainWindow(bool useMuc = false)
        {
            Type program = typeof(Form1).Assembly.GetType("EnergyMonitoringApp.Program");
            program.GetField("model", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Model);
            program.GetField("controller", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Controller());
            Form = new Form1(useMuc);
            Form.Show();
            Application.DoEvents();
            Directory.CreateDirectory(Folder);
            Model.setDatabasePath(Folder);
        }

        public T Find<T>(string name) where T : Control
        {
            return Find<T>(Form, name);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Puts a slot into the model as a finished readout does.</summary>
        public void Fill(int index, ProfileSlot slot)
        {
            Model.getProfileData().ProfileSlots[index] = slot;
            Model.profileFinished(Model.getProfileData());
        }

        /// <summary>A click as the user makes it, also on labels.</summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Runs open(), which shows a modal dialog, and answers the first open form whose type
        /// name is dialogType with answer once it is shown.
        /// </summary>
        public static void Answer(string dialogType, Action open, Action<Form> answer)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.GetType().Name == dialogType && form.Visible)
                    {
                        timer.Stop();
                        answer(form);
                        return;
                    }
                }
            };
            timer.Start();
            open();
            timer.Stop();
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
