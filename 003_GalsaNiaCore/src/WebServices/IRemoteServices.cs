/*
 * Creates web messages and queues each one with the IAsyncCall given alongside it.
 */
namespace GalsaNia.Core.WebServices
{
    public interface IRemoteServices
    {
        string Endpoint { get; }
        WebMessage CreateMessage();
        void QueueMessage( IAsyncCall call, WebMessage message );
    }
}
