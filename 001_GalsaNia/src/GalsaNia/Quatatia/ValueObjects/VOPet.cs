/*
 * A pet placed in a park; pet_id is the key for its template.
 */
namespace GalsaNia.Quatatia.ValueObjects
{
    public class VOPet : VOParkObject
    {
        public string pet_id;
    }
}
