/*
 * Base calculator class with no members beyond a parameterless constructor.
 */
namespace EMCore
{
	public class Rechner
	{
		public Rechner()
		{
		}
	}
}
