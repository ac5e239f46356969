namespace GalsaNia.Core.Application
{
    /// <summary>
    /// Named by RemoteServices' unused _ws field; nothing creates or serves through it.
    /// </summary>
    public class WebServer
    {
    }
}
