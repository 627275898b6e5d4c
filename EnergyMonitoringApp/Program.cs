/*
 * Starts the Windows Forms application: Main creates one Model and one Controller, keeps them in
 * static fields, and runs Form1 in MUC mode when the first argument is "MUC". The static getters
 * hand these out through view-facing interfaces and return null before Main assigns them.
 */
using System;
using System.Windows.Forms;
using HEMModel;
using HEMController;
using CommonClasses;

namespace EnergyMonitoringApp
{
    /// <summary>
    /// Three parallel slots per field; the same array index refers to the same profile in every
    /// array.
    /// </summary>
    public class ProfileInfos
    {
        public byte[] profileIndices = new byte[3];
        public byte[] profileMedia = new byte[3];
        public bool[] profileExists = new bool[3];
        public int[] selectedIndices = new int[3];    // selected index in combobox
        public DateTime[] startTimes = new DateTime[3];
        public DateTime[] endTimes = new DateTime[3];
        public UnitDlms[] units = new UnitDlms[3];

        public ProfileInfos()
        {
            profileExists[0] = false;
            profileExists[1] = false;
            profileExists[2] = false;
        }
    }
    static class Program
    {
        private static HEMController.Controller controller;
        private static Model model;

        public static IViewToController getController()
        {
            return controller;
        }

        public static IViewToModel getModel()
        {
            return model;
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(String[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Both are assigned before Form1 is constructed, so the getters return them from then
            // on.
            model = new Model();
            controller = new HEMController.Controller();
            Boolean useMuc = false;
            if (args != null && args.Length > 0)
            {
                // The comparison is case-sensitive and ignores any further arguments, so "muc"
                // leaves useMuc false.
                if (args[0].Equals("MUC")) useMuc = true;
            }
            Application.Run(new Form1(useMuc ));
        }

    }
}
