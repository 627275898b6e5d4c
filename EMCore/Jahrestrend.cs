/*
 * A Trendberechnung subclass adding nothing beyond a parameterless constructor.
 */
namespace EMCore
{
	public class Jahrestrend : Trendberechnung
	{
		public Jahrestrend()
		{
		}
	}
}
