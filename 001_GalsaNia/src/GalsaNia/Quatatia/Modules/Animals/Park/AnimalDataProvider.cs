/*
 * Wraps an animal's server data and template as a park object data provider.
 */
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Modules.Animals.Park
{
    public class AnimalDataProvider : ParkObjectDataProvider
    {
        public AnimalDataProvider(VOAnimal data, VOParkObjectTemplate template) : base(data, template)
        {
        }

        /// <summary>
        /// Returns the stored data cast back to VOAnimal, the type the constructor accepts.
        /// </summary>
        public new VOAnimal Data
        {
            get { return (VOAnimal)base.Data; }
        }
    }
}
