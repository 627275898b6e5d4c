/*
 * Base for requests that produce profile data; its run does nothing, and each of its subclasses
 * here overrides it.
 */
using HEMModel;

namespace HEMController
{
    public class ProfileRequest : Request
    {
        public override void run()
        {

        }
    }
}
