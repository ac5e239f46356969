/*
 * Converts a parsed result to a JSON object or a JSON array.
 */
namespace JsonWorkaround
{
    public interface IJsonResult
    {
        JsonObject ToObject();
        JsonArray ToArray();
    }
}
