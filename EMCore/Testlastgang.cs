/*
 * Builds a sample profile on construction: the first 36 entries of the fixed table, each raised by
 * a random whole number from 0 to 7, go into the value list with no timestamps.
 */
using System;

namespace EMCore
{
	public class Testlastgang : Lastgang
	{
        int[] zahlen = { 4, 5, 4, 4, 3, 2, 1, 1, 1, 4, 7, 9, 12, 7, 8, 3, 2, 4, 5, 6, 7, 8, 9, 12, 15, 17, 19, 25, 14, 13, 12, 10, 6, 2, 2, 3, 4, 3, 4, 3, 2, 1, 4, 5, 5, 5, 4, 1, 20, 20, 22, 20, 20};
        int intervall =15;

		public Testlastgang() : base()
		{
			erstelleLP();
		}

		public int Intervall
		{
			get { return intervall; }
			set { intervall = value; }
		}

		private void erstelleLP()
		{
			Random rand = new Random();
            for (int i = 0; i < 36; i++)
            {
                int tmp = (int)(rand.NextDouble() * 8);
                this.List1.Add(zahlen[i] + tmp);
            }

		}
    }
}
