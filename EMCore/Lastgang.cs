/*
 * Stores a load profile as a value list and a timestamp list kept index for index, plus the SEM or
 * MUC reader it came from. A readout either replaces both lists or, for a MUC profile read again
 * by the same reader type, is merged into them by timestamp. Sum, append and cut build new
 * profiles, while verschieben shifts this one in place. berechneteEnergie turns the values into
 * kWh.
 */
using System;
using System.Collections.Generic;

namespace EMCore
{
	public class Lastgang
	{
		/// <summary>
		/// Raised after Auslesen and after the List1 setter; Timestamp, add, remove and loeschen
		/// change data without raising it.
		/// </summary>
		public event dataChanged datachanged;
        public delegate void dataChanged(Lastgang data);

		private List<double> list1 = new List<double>();
		private List<long> timestamp = new List<long>();
		private int intervall;
		private bool saved= true;
        private AuslesenSem sem;
        private AuslesenMuc muc;

        /// <summary>
        /// Empties the profile: fresh lists, no reader, interval 0, saved true; lists handed out
        /// earlier keep their old contents.
        /// </summary>
        public void loeschen()
        {
            intervall = 0;
            list1 = new List<double>();
            timestamp = new List<long>();
            sem = null;
            muc = null;
            saved = true;
        }

		public bool Saved
		{
			get { return saved; }
			set { saved = value; }
		}

      
        public EnergyMonitoringApp.Geraet Geraet
        {
          get { return ((sem!=null)?sem.Geraet:EnergyMonitoringApp.Geraet.NONE); }
        }

        public List<long> Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        /// <summary>
        /// Übergibt Daten des Geräts an Lastgang
        /// </summary>
        /// <param name="geraet"></param>
        public void Auslesen(EMCore.Auslesen geraet)
        {
            // Merging happens only when a MUC reader is already attached and the incoming reader
            // has the same runtime type; otherwise the readout replaces the profile.
            if (muc != null && geraet.GetType().Equals(muc.GetType()))
            {
                // Taken once, so the existing profile must not be empty; the cursor i below is not
                // reset between samples, relying on ascending device timestamps.
                long day_end = timestamp[timestamp.Count - 1];
               
                int i = 0;
                for (int j = 0; j < geraet.LastgangNormiert.Count; j++)
                {
                    //Test neue Daten sind am Ende
                    long time_check = geraet.Timestamp[j];
                    bool found = false;
                    // Each pass places one sample: append after the old end, insert before the
                    // first, overwrite on an equal timestamp, or insert between i and i+1.
                    // Example: existing 0, 900, 1800 and new 450 with i at 0 goes in at index 1.
                    do
                    {
                        found = false;
                        if (time_check > day_end)
                        {
                            list1.Add(geraet.LastgangNormiert[j]);
                            timestamp.Add(geraet.Timestamp[j]);
                            found = true;
                        }
                        else if (time_check < (timestamp[0]))
                        {
                            list1.Insert(0, geraet.LastgangNormiert[j]);
                            timestamp.Insert(0, time_check);
                            found = true;
                        }
                        else if (time_check == timestamp[i])
                        {
                            list1[i] = geraet.LastgangNormiert[j];
                            found = true;
                        }
                        else if (time_check > timestamp[i] && time_check < timestamp[i + 1])
                        {
                            list1.Insert(i + 1, geraet.LastgangNormiert[j]);
                            timestamp.Insert(i + 1, time_check);
                            found = true;
                        }

                        else i++;

                    } while (!found);
                }
            }
            else
            {
                // Reached by a non-MUC readout, or by any readout into a profile with no MUC
                // reader attached.
                list1 = geraet.LastgangNormiert;
                timestamp = geraet.Timestamp;
            }
            if (datachanged != null) datachanged(this);
        }

        public int intervallLaenge
        {
            get { return intervall; }
            set { intervall = value; }
        }

        public List<double> List1
        {
            get { return list1; }
            // Replacing the value list raises datachanged but the Timestamp setter does not, so
            // set timestamps first when both change.
            set { list1 = value; if (datachanged != null) datachanged(this); }
        }


        public void add(int i)
        {
            list1.Add(i);
        }

        public bool remove(int i)
        {
            return list1.Remove(i);
        }

		
		/// <summary>
		/// Repeats each value of lastgang from start up to ende anzahlWerte/(ende-start) times,
		/// using integer division. Example: start 0, ende 4, anzahlWerte 10 gives 2 copies each, 8
		/// values. An empty or reversed range returns an empty list without dividing.
		/// </summary>
		public List<double> getDiagrammWerte(int start, int ende, int anzahlWerte, List<double> lastgang)
		{
			var diagrammWerte = new List<double>();
		    for (int i = start; i < ende; i++)
		        for (int j = 0; j < (anzahlWerte/(ende - start)); j++)
		            diagrammWerte.Add(lastgang[i]);
		    return diagrammWerte;
		}

        /// <summary>
        /// Verrechnet 2 Lastgänge
        /// Voraussetzung ist der gleiche Interval
        /// </summary>
        public Lastgang punkteAddieren(Lastgang lastgang2,int multi)
        {
            // Walks both profiles in timestamp order, emitting this value plus multi times
            // lastgang2's value, with negatives counted as 0, and stops when either runs out.
            // Example: 0, 900, 1800 with 1, 2, 3 and 0, 450, 900 with 10, 20, 30, multi 1, give 0,
            // 450, 900 with 11, 22, 32.
            Lastgang ergebnis = new Lastgang();
        
            int i = 0;
            int j = 0;
            while(Timestamp.Count>i && lastgang2.Timestamp.Count > j)
            {

                // lastgang2 has the earlier timestamp and is paired with this profile's next
                // sample i, but only once this profile has started (i > 0).
                if (Timestamp[i] > lastgang2.Timestamp[j])
                {
                    // Wirkt wie ein Insert an der Postion j
                    if (i > 0)
                    {
                        ergebnis.Timestamp.Add(lastgang2.Timestamp[j]);
                        double temp1 = List1[i];
                        if (temp1 < 0) temp1 = 0;
                        double temp2 = lastgang2.List1[j];
                        if (temp2 < 0) temp2 = 0;
                        ergebnis.List1.Add(temp1 + multi*temp2);
                    }
                    j++;
                }
                else if (lastgang2.Timestamp[j] > Timestamp[i])
                {
                    if (j > 0)
                    {
                        ergebnis.Timestamp.Add(Timestamp[i]);
                        double temp1 = List1[i];
                        if (temp1 < 0) temp1 = 0;
                        double temp2 = lastgang2.List1[j];
                        if (temp2 < 0) temp2 = 0;
                        ergebnis.List1.Add(temp1 + multi*temp2);
                    }
                    i++;
                }
                else if (Timestamp[i] == lastgang2.Timestamp[j])
                {
                    ergebnis.Timestamp.Add(Timestamp[i]);
                    double temp1 = List1[i];
                    if(temp1 <0 ) temp1=0;
                    double temp2 = lastgang2.List1[j];
                    if (temp2 < 0) temp2 = 0;
                    ergebnis.List1.Add(temp1 + multi*temp2);
                    i++;
                    j++;
                }
            }
            
            return ergebnis;
        }
        
        /// <summary>
        /// hängt lastgang2 an diesen lastgang
        /// </summary>
        /// <param name="lastgang2"></param>
        /// <returns></returns>
        public Lastgang anhaengen(Lastgang lastgang2)
        {
            Lastgang ergebnis = new Lastgang();

            // Offset puts lastgang2's first sample one spacing (of this profile's last two samples)
            // after this profile's last timestamp.
            long abstand = Timestamp.Count > 1 ? Timestamp[Timestamp.Count - 1] - Timestamp[Timestamp.Count - 2] : 0;
            // Example: this at 0, 900, 1800 and lastgang2 at 5000, 5900 give spacing 900 and
            // differenz -2300, so lastgang2 lands at 2700, 3600. Both profiles must be non-empty.
            long differenz = Timestamp[Timestamp.Count - 1] - lastgang2.Timestamp[0] + abstand;
            ergebnis.List1.AddRange(List1);
            ergebnis.List1.AddRange(lastgang2.List1);
            ergebnis.Timestamp.AddRange(Timestamp);
            for(int i =0; i< lastgang2.Timestamp.Count;i++)
            {
                ergebnis.Timestamp.Add(lastgang2.Timestamp[i] + differenz);
            }
            return ergebnis;
        }

        /// <summary>
        /// Keeps samples with start &lt;= timestamp &lt;= ende, assuming ascending timestamps.
        /// Example: 0, 900, 1800, 2700 and cut(900, 1800) give indexes 1 to 3, so 900 and 1800.
        /// </summary>
        public Lastgang cut(long start, long ende)
        {
            Lastgang ergebnis = new Lastgang();
            int startIndex=0;
            int endeIndex=0;

            for (int i = 0; i < timestamp.Count && timestamp[i]<start; i++)
            {
                startIndex++;
            }

            for (int i = 0; i < timestamp.Count && timestamp[i] <= ende; i++)
            {
                endeIndex++;
            }

            for (int i = startIndex; i < endeIndex; i++)
            {
                ergebnis.timestamp.Add(timestamp[i]);
                ergebnis.list1.Add(list1[i]);
            }
            return ergebnis;
        }
        public Lastgang verschieben(long start)
        {
            // Shifts this instance in place and returns it, not a copy.
            // Throws on an empty profile.
            long differenz = start - timestamp[0];
            for (int i = 0; i < timestamp.Count; i++)
            {
                timestamp[i] += differenz;
            }

            return this;
        }

		/// <summary>
		/// berechnet Energie des Lastganges in KWh
		/// </summary>
		/// <returns></returns>
		public double berechneteEnergie()
        {
            double energie_ges = 0;
			double period = 0;

            for (int i = 0; i < list1.Count; i++)
            {
                
                
               // The -1 gap markers that readouts insert carry no energy.
               if (list1[i] != -1)
               energie_ges +=  list1[i];
                
            }

			// The spacing comes from the first two timestamps only, as seconds with values as
			// watts. Example: values 1000, 2000, -1 at 900 s sum to 3000, giving 750 Wh and 0.75
			// kWh.
			if( timestamp.Count >= 2 ) 
				period = timestamp[1] - timestamp[0];
			//if interval !=0 und positiv
			if (timestamp.Count > 0 && period > 0)
                energie_ges = energie_ges * period / 3600; //Energie in Wh
			else
				energie_ges = 0;
            //Energie in kWh
            return energie_ges / 1000;
        }

        public AuslesenSem Sem
        {
            get { return sem; }
            set { sem = value; }
        }

        public AuslesenMuc Muc
        {
            get { return muc; }
            set { muc = value; }
        }
    }
}
