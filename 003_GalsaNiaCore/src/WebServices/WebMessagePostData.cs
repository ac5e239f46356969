/*
 * Body object serialised by WebMessage.BuildPostData; MultiAsyncCall puts the message id first in
 * its params.
 */
namespace GalsaNia.Core.WebServices
{
    public class WebMessagePostData
    {
        public string source;
        public string method;
        public object[] @params;
        public int id;
    }
}
