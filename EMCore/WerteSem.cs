/*
 * An AktuelleWerte subclass with only a parameterless constructor and no members.
 */
namespace EMCore
{
	public class WerteSem : AktuelleWerte
	{
		public WerteSem()
		{
		}
	}
}
