/*
 * A load profile with a unit symbol string that defaults to W.
 */
namespace EMCore
{
	public class LastgangLeistung : Lastgang
	{
        private string einheit = "W";

		public LastgangLeistung() : base()
		{
		}

		public string einheitenZeichen
		{
			get { return einheit; }
			set { einheit = value; }
		}
	}
}
