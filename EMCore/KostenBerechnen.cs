using System;

namespace EMCore
{
    /// <summary>
    /// Dient für die Kostenrechung bei einem Lastgang
    /// </summary>
    public class KostenBerechnen : Rechner
    {
        //Attribute
        private Lastgang last;

        //Konstruktor
        public KostenBerechnen(Lastgang last)
        {
            this.last = last;
        }

        //Methoden
        /// <summary>
        /// Berechnet die Kosten in einem Betrachtungszeitraum des Lastganges
        /// </summary>
        public double berechneKosten(double preis)
        {
            // Total cost of the whole profile; energy is in kWh, so preis is per kWh.
            return last.berechneteEnergie() * preis;
        }


        /// <summary>
        /// Scales to an average hourly cost from the span first to last timestamp.
        /// </summary>
        public double berechneKostenStunde(double preis)
        {
            double stunden=1;
            // With fewer than two timestamps there is no span, so it falls back to 1 hour.
            if(last.Timestamp.Count >1)
                stunden = (last.Timestamp[last.Timestamp.Count - 1] - last.Timestamp[0]) / 3600.0;

            return last.berechneteEnergie() / stunden * preis;
        }
        public double berechneKostenTag(double preis)
        {
            double stunden = 1;
            if (last.Timestamp.Count > 1)
                stunden = (last.Timestamp[last.Timestamp.Count - 1] - last.Timestamp[0]) / 3600.0;
 
            return last.berechneteEnergie() / stunden * preis * 24;
        }
        public double berechneKostenMonat(double preis)
        {
            double stunden = 1;
            if (last.Timestamp.Count > 1)
                stunden = (last.Timestamp[last.Timestamp.Count - 1] - last.Timestamp[0]) / 3600.0;

            // A month is taken as 30 days.
            return last.berechneteEnergie() / stunden * preis * 24 * 30;
        }
        public double berechneKostenJahr(double preis)
        {
            double stunden = 1;
            if (last.Timestamp.Count > 1)
                stunden = (last.Timestamp[last.Timestamp.Count - 1] - last.Timestamp[0]) / 3600.0;

            // A year is taken as 365 days.
            return last.berechneteEnergie() / stunden * preis * 24 * 365;
        }


        //Getter + Setter
        public Lastgang Last
        {
            get { return last; }
            set { last = value; }
        }
    }
}
