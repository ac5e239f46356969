using GalsaNia.Quatatia.Modules.Experience;

namespace GalsaNia.Quatatia.ValueObjects
{
    /// <summary>
    /// A creature living in the park, as the server sends it.
    /// </summary>
    public class VOCreature : VOParkObject
    {
        public string creature_id;
        public VOExperience experience = new VOExperience();
    }
}
