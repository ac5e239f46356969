using System.Collections.Generic;
using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// Shows a list of data in views made from the config's item prefab; views are reused from one
    /// update to the next.
    /// </summary>
    public class ListProvider<TData, TViewModel> where TViewModel : MonoBehaviour
    {
        public delegate void UpdateViewModel(TViewModel vm, TData data);

        private readonly ListConfig _config;
        private readonly List<TViewModel> _views = new List<TViewModel>();

        public ListProvider(ListConfig config)
        {
            _config = config;
        }

        public UpdateViewModel UpdateDelegate { get; set; }

        /// <summary>
        /// One active view per item, filled by UpdateDelegate; the views left over are hidden.
        /// </summary>
        public void UpdateData(IEnumerable<TData> data)
        {
            var count = 0;
            foreach (var item in data)
            {
                if (count == _views.Count)
                    _views.Add(Object.Instantiate(_config.ItemPrefab, _config.Container, false).GetComponent<TViewModel>());
                _views[count].gameObject.SetActive(true);
                UpdateDelegate(_views[count], item);
                count++;
            }
            for (var i = count; i < _views.Count; i++)
                _views[i].gameObject.SetActive(false);
        }
    }
}
