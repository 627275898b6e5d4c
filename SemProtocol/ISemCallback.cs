/*
 * Receives error codes and progress during a transfer, and answers whether to cancel.
 */
namespace SemProtocol
{
    public interface ISemCallback
    {
        void errorOccurred(int errorCode);
        void progressChanged(int progress);
        bool isCanceled();
    }
}
