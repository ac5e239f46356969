/*
 * Lets a service read its settings from an IConfig such as XmlConfig.
 */
namespace GalsaNia.Core.Application
{
    public interface IConfigurable
    {
        void Configure( IConfig config );
    }
}
