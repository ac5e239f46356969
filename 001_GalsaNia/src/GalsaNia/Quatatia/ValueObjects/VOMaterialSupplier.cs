using System.Collections.Generic;

namespace GalsaNia.Quatatia.ValueObjects
{
    /// <summary>
    /// A material supplier placed in a park: its template, the harvests left, when the running
    /// harvest completes and the employees walking to it.
    /// </summary>
    public class VOMaterialSupplier : VOParkObject
    {
        public string material_supplier_id;
        public int quarries_left;
        public long? completion_time;
        public List<string> walking_employees = new List<string>();
    }
}
