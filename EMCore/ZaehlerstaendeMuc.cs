/*
 * An AktuelleWerte subclass with only a parameterless constructor and no members.
 */
namespace EMCore
{
	public class ZaehlerstaendeMuc : AktuelleWerte
	{
		public ZaehlerstaendeMuc()
		{
		}
	}
}
