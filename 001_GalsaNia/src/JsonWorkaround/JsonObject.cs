namespace JsonWorkaround
{
    /// <summary>
    /// A JSON object that an IJsonResult can be read as.
    /// </summary>
    public class JsonObject
    {
    }
}
