/*
 * A load profile subclass adding nothing beyond a parameterless constructor.
 */
namespace EMCore
{
	public class LastgangVolumen : Lastgang
	{
		public LastgangVolumen() : base()
		{
		}
	}
}
