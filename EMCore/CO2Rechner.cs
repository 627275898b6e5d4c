/*
 * A Rechner subclass adding nothing beyond its parameterless constructor.
 */
namespace EMCore
{
	public class CO2Rechner : Rechner
	{
		public CO2Rechner()
		{
		}
	}
}
