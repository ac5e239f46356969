namespace GalsaNia.Core.Resources
{
    public interface IGraphSerializerFactory
    {
        /// <summary>
        /// Parses data and returns its root node.
        /// </summary>
        IGraphSerializer CreateSerializer(string name, string data);
    }
}
