/*
 * Base trend calculation class with only a parameterless constructor.
 */
namespace EMCore
{
	public class Trendberechnung
	{
		public Trendberechnung()
		{
		}
	}
}
