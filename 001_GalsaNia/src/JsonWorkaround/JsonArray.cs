namespace JsonWorkaround
{
    /// <summary>
    /// A JSON array that an IJsonResult can be read as.
    /// </summary>
    public class JsonArray
    {
    }
}
