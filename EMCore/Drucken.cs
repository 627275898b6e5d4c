/*
 * A class with only a parameterless constructor and no state.
 */
namespace EMCore
{
	public class Drucken
	{
		public Drucken()
		{
		}
	}
}
