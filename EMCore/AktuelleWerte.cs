/*
 * Declares an empty class whose one display method has no body.
 */
namespace EMCore
{
    public class AktuelleWerte
    {
        public void anzeigenSem16()
        {
        }
    }
}
