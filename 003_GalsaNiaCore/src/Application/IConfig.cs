namespace GalsaNia.Core.Application
{
    public interface IConfig
    {
        /// <summary>
        /// The value under a path key such as "remote/endpoint".
        /// </summary>
        string GetValue( string key );
    }
}
