// Example: EMCore's own jobs against the FTD2XX_NET stand-in (stubs/FTD2XX_NET): a SEM's present
// values, its configuration and clock, and the energy and costs of a load profile. Start from the
// project's root (AuslesenSem shows its messages in dialogs, so it needs a display; this example
// closes them itself):
//   SEM_SIMULATION=stubs/sem-meters.txt LANG=en_US.UTF-8 xvfb-run -a mono examples/EMCoreExample/bin/Debug/net48/EMCoreExample.exe
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EMCore;
using EnergyMonitoringApp;

namespace EMCoreExample
{
    /// <summary>What AuslesenSem reports to its caller, printed.</summary>
    class Ausgabe : IAuslesenCallback
    {
        public void displayValues(Dictionary<string, string> werte) { Drucke("values", werte); }
        public void semAvailabilityChanged(AuslesenSem.AnzeigeStatus status) { Console.WriteLine("  SEM: " + status); }
        public void displayConfiguration(Dictionary<string, string> werte) { Drucke("configuration", werte); }
        public void progressChanged(int progress) { }
        public void afterSpecialAction() { Console.WriteLine("  (action finished)"); }

        public static void Drucke(string titel, Dictionary<string, string> werte)
        {
            Console.WriteLine("  " + titel + ": " + string.Join(", ", werte.Select(w => w.Key + "=" + w.Value)));
        }
    }

    static class Program
    {
        const double Preis = 0.30; // per kWh

        static void Main()
        {
            // The texts of AuslesenSem's messages, as Form1 loads them.
            CommonClasses.Language.init();

            // Closes AuslesenSem's message boxes, so the example runs unattended.
            Thread schliessen = new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(200);
                    try
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                            if (f.GetType().DeclaringType == typeof(MessageBox))
                            {
                                Console.WriteLine("  (message box of AuslesenSem closed)");
                                f.BeginInvoke((Action)f.Close);
                            }
                    }
                    catch (InvalidOperationException) { }
                }
            });
            schliessen.IsBackground = true;
            schliessen.Start();

            // Job 19: find the meters, their type and present values.
            AuslesenSem sem = new AuslesenSem();
            sem.sucheSem();
            int plus = -1, sem16 = -1;
            for (int i = 0; i < sem.SemListe.Length; i++)
            {
                DeviceInformation info = new DeviceInformation();
                info.Auslesen(i);
                Console.WriteLine("Meter " + sem.SemListe[i] + ": " + sem.SemTypes[i] + ", DeviceInformation: " + info.Geraet);
                if (sem.SemTypes[i] == Geraet.NONE) continue;
                if (sem.SemTypes[i] == Geraet.SEM16PLUS && plus < 0) plus = i;
                if (sem.SemTypes[i] == Geraet.SEM16 && sem16 < 0) sem16 = i;
                sem.ChosenSEM = i;
                Console.WriteLine("  leseWerte: " + sem.leseWerte(null));
                Ausgabe.Drucke("SemWerte", sem.SemWerte);
            }

            // Job 20: configuration and clock of the first SEM16PLUS.
            if (plus >= 0)
            {
                Console.WriteLine("Configuration of " + sem.SemListe[plus] + ":");
                sem.ChosenSEM = plus;
                sem.SetCallback(new Ausgabe());
                sem.readConfiguration();
                Dictionary<string, string> neu = new Dictionary<string, string>();
                neu["Interval"] = "30";
                neu["Tariff"] = "0.2500";
                Console.WriteLine("  writeConfiguration: Interval=30, Tariff=0.2500");
                sem.writeConfiguration(neu);
                sem.readConfiguration();
                Console.WriteLine("  synchronize (PC clock " + DateTime.Now.ToString("yyMMdd HHmmss") + ")");
                sem.synchronize();
                sem.leseWerte(null);
                Console.WriteLine("  meter clock now: " + sem.SemWerte["datum"] + " " + sem.SemWerte["uhrzeit"]);
            }

            // Job 21: energy and costs of each part of the load profile of the first SEM16PLUS and the first SEM16.
            foreach (int nummer in new[] { plus, sem16 }.Where(n => n >= 0))
            {
                Console.WriteLine("Load profile of " + sem.SemListe[nummer] + ", price " + Preis + " per kWh:");
                AuslesenSem profil = new AuslesenSem();
                profil.getDeviceList();
                profil.ChosenSEM = nummer;
                Console.WriteLine("  MaxDaten: " + profil.MaxDaten + " bytes");
                profil.leseRohdaten();
                Console.WriteLine("  sucheLastgaenge: " + profil.sucheLastgaenge() + ", " + profil.StartZeiten.Count + " parts");
                foreach (long start in profil.StartZeiten.ToList())
                {
                    profil.LastgangNormiert = new List<double>();
                    profil.Timestamp = new List<long>();
                    profil.leseLastgang(start);
                    Lastgang lastgang = new Lastgang();
                    lastgang.datachanged += l => { };
                    lastgang.Auslesen(profil);
                    KostenBerechnen kosten = new KostenBerechnen(lastgang);
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                        "  part from {0:yyyy-MM-dd HH:mm}: {1} values ({2} W), energy {3:0.000} kWh, costs {4:0.0000}, per hour {5:0.0000}, day {6:0.00}, month {7:0.00}, year {8:0.00}",
                        new DateTime(1970, 1, 1).AddSeconds(start), lastgang.List1.Count, string.Join(" ", lastgang.List1.Select(p => p.ToString(CultureInfo.InvariantCulture))),
                        lastgang.berechneteEnergie(), kosten.berechneKosten(Preis), kosten.berechneKostenStunde(Preis),
                        kosten.berechneKostenTag(Preis), kosten.berechneKostenMonat(Preis), kosten.berechneKostenJahr(Preis)));
                }
            }
        }
    }
}
