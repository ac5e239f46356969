/*
 * Non-generic view of a subset split into pages of PageItemCount items.
 */
namespace GalsaNia.Core.Helper
{
    public interface IPagedList
    {
        System.Collections.IEnumerable Subset { get; }
        int PageItemCount { get; set; }
        System.Collections.IEnumerable PageSubset(int index);
    }
}
