/*
 * Callbacks for one remote call's outcome: a result, an error, or a timeout.
 */
namespace GalsaNia.Core.WebServices
{
    public interface IAsyncCall
    {
        void HandleResult( WebMessage message, string resultText );
        void HandleError( string errorText );
        void HandleTimeout( string errorText );
    }
}
