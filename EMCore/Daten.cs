/*
 * Holds three load profiles and funnels each one's change event into a single datachanged event,
 * which always carries the profile stored in the matching field. Assigning a profile moves the
 * subscription from the old object to the new one and raises the event at once, so listeners see
 * the swap like any data change.
 */
namespace EMCore
{
	public class Daten
	{
        public delegate void dataChanged(Lastgang data);
		public event dataChanged datachanged;

		private Lastgang lastgang1;
		private Lastgang lastgang2;
		private Lastgang lastgang3;
		
		public Daten()
		{
			this.lastgang1 = new Lastgang();
			this.lastgang2 = new Lastgang();
			this.lastgang3 = new Lastgang();
		    // A profile assigned later through a setter is subscribed in its place.
		    lastgang1.datachanged+=eventlastgang1;
		    lastgang2.datachanged+=eventlastgang2;
		    lastgang3.datachanged+=eventlastgang3;
		}

		public Lastgang Lastgang1
		{
			get { return lastgang1; }
			// The new value must not be null, since it is subscribed to right after being stored.
			set { lastgang1.datachanged -= eventlastgang1; lastgang1 = value; lastgang1.datachanged += eventlastgang1; eventlastgang1(lastgang1); }
		}

		public Lastgang Lastgang2
		{
			get { return lastgang2; }
			set { lastgang2.datachanged -= eventlastgang2; lastgang2 = value; lastgang2.datachanged += eventlastgang2; eventlastgang2(lastgang2); }
		}

		public Lastgang Lastgang3
		{
			get { return lastgang3; }
			set { lastgang3.datachanged -= eventlastgang3; lastgang3 = value; lastgang3.datachanged += eventlastgang3; eventlastgang3(lastgang3); }
		}

        public void eventlastgang1(Lastgang last)
        {            
                if (datachanged != null) datachanged(lastgang1);           
        }
        public void eventlastgang2(Lastgang last)
        {            
               if (datachanged != null) datachanged(lastgang2);          
        }
        public void eventlastgang3(Lastgang last)
        {       
            if (datachanged != null) datachanged(lastgang3);       
        }		
	}
}
