/*
 * Base type for work that the Controller queues and runs on a worker thread through the virtual
 * run method.
 */
namespace HEMController
{
    public class Request
    {
        public virtual void run()
        {

        }
    }
}
