namespace GalsaNia.Quatatia.ValueObjects
{
    public class VOBuilding : VOParkObject
    {
        public string building_id;
        public bool charged;
        public string extension_id;
    }
}
