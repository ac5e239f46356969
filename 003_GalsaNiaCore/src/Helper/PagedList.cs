/*
 * Keeps a list split into fixed-size pages and tracks one selected page, whose items are exposed
 * through the lazily enumerated Subset. A change to the list (through the base OnChanged event),
 * to the page size or to the selected page runs rebuildSubset. rebuildSubset clamps the selection,
 * recomputes PageItemCount and raises OnSubsetChanged. GetPageSubset reads any page without
 * changing the selection. When isEndlessList is set, out-of-range page indices wrap around instead
 * of being clamped.
 */
using System;
using System.Collections.Generic;

namespace GalsaNia.Core.Helper
{
    public class PagedList<T> : OberservableList<T>, IPagedList
    {
        /// <summary>
        /// At least 1 once the constructor has run, because the ItemsPerPage setter raises smaller
        /// values to 1.
        /// </summary>
        private int _itemsPerPage;
        private int _selectedPageIndex;

        public PagedList()
            : this(5, null)
        {
        }

        public PagedList(int itemsPerPage)
            : this(itemsPerPage, null)
        {
        }

        public PagedList(int itemsPerPage, IEnumerable<T> initialData)
        {
            _selectedPageIndex = 0;
            // _itemsPerPage starts at 0 and the setter raises any value to at least 1, so the two
            // always differ here. This setter call therefore always runs rebuildSubset, even when
            // there is no initial data.
            ItemsPerPage = itemsPerPage;
            if (initialData != null)
            {
                foreach (var item in initialData)
                {
                    Add(item);
                }
                rebuildSubset();
            }
            // This is hooked up after the initial items are added, so filling the list does not
            // rebuild the subset once per item; it is rebuilt once above instead.
            OnChanged += OnListChanged;
        }

        /// <summary>
        /// Raised at the end of every rebuildSubset, that is after a list change, a new page size
        /// or a newly selected page.
        /// </summary>
        public event EventHandler OnSubsetChanged;

        /// <summary>
        /// Goes through SelectedPageIndex, so on the last page the selection either stays put or,
        /// in an endless list, wraps to page 0.
        /// </summary>
        public void NextPage()
        {
            SelectedPageIndex++;
        }

        public void PreviousPage()
        {
            SelectedPageIndex--;
        }

        public void SelectPage(int index)
        {
            SelectedPageIndex = index;
        }

        /// <summary>
        /// Compares against PageCount only, so on the last page this is false whether or not
        /// isEndlessList is set.
        /// </summary>
        public bool HasNextPage
        {
            get { return SelectedPageIndex + 1 < PageCount; }
        }

        public bool HasPreviousPage
        {
            get { return SelectedPageIndex > 0; }
        }

        /// <summary>
        /// Switches SelectedPageIndex and GetPageSubset from clamping to wrapping; changing it
        /// neither moves the current selection nor rebuilds anything.
        /// </summary>
        public bool isEndlessList
        {
            get;
            set;
        }

        private void OnListChanged(object sender, EventArgs e)
        {
            rebuildSubset();
        }

        private void rebuildSubset()
        {
            // A larger page size can leave the selected page past the end; it moves to the last page.
            if (_selectedPageIndex > PageCount - 1) _selectedPageIndex = Math.Max(PageCount - 1, 0);
            // Items on the selected page. With 12 items at 5 per page, page 2 gives 15 > 12, so 5
            // - (15 - 12) = 2, while page 0 gives 5. An empty list gives 0.
            PageItemCount = (((SelectedPageIndex + 1) * ItemsPerPage) > Count) ? ItemsPerPage - (((SelectedPageIndex + 1) * ItemsPerPage) - Count) : ItemsPerPage;
            if (OnSubsetChanged != null)
            {
                OnSubsetChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Lazy, so it reads SelectedPageIndex and Count while enumerating, not when Subset was
        /// fetched. For page 2 of 12 items at 5 per page it yields indices 10 and 11.
        /// </summary>
        private IEnumerable<T> GetSubset()
        {
            for (int i = SelectedPageIndex * ItemsPerPage; i < Count && i - SelectedPageIndex * ItemsPerPage < ItemsPerPage; i++)
            {
                yield return this[i];
            }
        }

        private IEnumerable<T> GetSubsetForPage(int index)
        {
            for (int i = index * ItemsPerPage; i < Count && i - index * ItemsPerPage < ItemsPerPage; i++)
            {
                yield return this[i];
            }
        }

        public IEnumerable<T> Subset
        {
            get
            {
                return GetSubset();
            }
        }

        public IEnumerable<T> GetPageSubset(int index)
        {
            // An empty list has no page to clamp or wrap to, so an empty list is returned for any
            // index.
            if (PageCount == 0) return new List<T>();
            if (isEndlessList)
            {
                // Unlike SelectedPageIndex, this wraps by modulo. With 3 pages, -1 maps to 3 - 1 =
                // 2 and 7 maps to 1. -3 first becomes 3, which the next check reduces to 0.
                if (index < 0) index = PageCount - Math.Abs(index) % PageCount;
                if (index > PageCount - 1 && PageCount != 0) index = index % PageCount;
            }
            else
            {
                if (index < 0) index = 0;
                if (index > PageCount - 1) index = PageCount - 1;
            }
            return GetSubsetForPage(index);
        }

        public int SelectedPageIndex
        {
            get
            {
                return _selectedPageIndex;
            }
            set
            {
                var old = _selectedPageIndex;
                if (isEndlessList)
                {
                    // Wraps one step only. Stepping below 0 goes to the last page, and any value
                    // past the end goes to 0 rather than being reduced modulo PageCount. An empty
                    // list stays on page 0.
                    if (value < 0) value = Math.Max(PageCount - 1, 0);
                    if (value > PageCount - 1) value = 0;
                }
                else
                {
                    if (value < 0) value = 0;
                    // An empty list has no last page and stays on page 0.
                    if (value > PageCount - 1) value = Math.Max(PageCount - 1, 0);
                }
                // Only a real change rebuilds and raises OnSubsetChanged, so a request clamped
                // back to the current page is silent.
                if (value != old)
                {
                    _selectedPageIndex = value;
                    rebuildSubset();
                }
            }
        }

        public int PageCount
        {
            get
            {
                // Rounds up so a partly filled last page counts: 12 items at 5 per page is 2.4,
                // giving 3 pages, and an empty list has 0 pages.
                return (int)Math.Ceiling((double)Count / ItemsPerPage);
            }
        }

        public int ItemsPerPage
        {
            get
            {
                return _itemsPerPage;
            }
            set
            {
                // An unchanged size returns before rebuildSubset, so no OnSubsetChanged is raised.
                if (value <= 0) value = 1;
                if (value == _itemsPerPage) return;
                _itemsPerPage = value;

                rebuildSubset();
            }
        }

        #region Non-Typed Interface

        System.Collections.IEnumerable IPagedList.Subset
        {
            get { throw new NotImplementedException("Use Subset<T>() Instead."); }
        }

        /// <summary>
        /// Set by rebuildSubset to the item count of the selected page; a value written through the
        /// public setter lasts until the next rebuild.
        /// </summary>
        public int PageItemCount
        {
            get;
            set;
        }

        public System.Collections.IEnumerable PageSubset(int index)
        {
            throw new NotImplementedException("Use PageSubset<T>(int index) Instead.");
        }

        #endregion
    }
}
