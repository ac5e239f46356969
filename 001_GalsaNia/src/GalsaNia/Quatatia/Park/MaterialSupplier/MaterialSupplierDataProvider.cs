using GalsaNia.Quatatia.Park.MaterialSupplier.Commands;
using GalsaNia.Quatatia.ValueObjects;
using UnityEngine;

namespace GalsaNia.Quatatia.Park.MaterialSupplier
{
    /// <summary>
    /// A material supplier's server data: its quarries left and its running harvest. A hidden
    /// supplier (under a construction site) keeps its data but its prefab does not show.
    /// </summary>
    public class MaterialSupplierDataProvider : ParkObjectDataProvider
    {
        public MaterialSupplierDataProvider(VOMaterialSupplier data, VOParkObjectTemplate template) : base(data, template)
        {
        }

        public new VOMaterialSupplier Data
        {
            get { return (VOMaterialSupplier)base.Data; }
        }

        public int QuarriesLeft
        {
            get { return Data.quarries_left; }
            set { Data.quarries_left = value; }
        }

        /// <summary>
        /// When the running harvest completes (epoch seconds); null while none runs.
        /// </summary>
        public long? CompletionTime
        {
            get { return Data.completion_time; }
        }

        public bool IsHidden
        {
            get { return !Prefab.activeSelf; }
        }

        public void Hide()
        {
            Prefab.SetActive(false);
        }

        public void Show()
        {
            Prefab.SetActive(true);
        }

        /// <summary>
        /// Stores the supplier's current position in its data and on the server.
        /// </summary>
        public void CommitUpdate()
        {
            new UpdateMaterialSupplierCommand(this).Execute();
        }

        private GameObject Prefab
        {
            get { return ((MeshRenderModule)Owner.Renderer).PrefabInstance; }
        }
    }
}
