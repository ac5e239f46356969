/*
 * Sends web messages and receives others, with write-only timeout settings and an Init step.
 */
namespace GalsaNia.Core.WebServices
{
    public interface IWebMessageQueue
    {
        int Timeout { set; }
        int MaxTimeout { set; }
        void Init();
        bool HasNewMessages();
        WebMessage Receive();
        void Send( WebMessage msg );
    }
}
