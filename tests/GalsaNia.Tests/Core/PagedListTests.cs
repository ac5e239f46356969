/*
 * Exercises PagedList through page counts, wrap-around in endless mode, clamping in bounded mode
 * and the OnSubsetChanged event. Each test builds its own list and counts events with a closure,
 * so the asserted counts show which calls change the shown page.
 */
using System.Linq;
using GalsaNia.Core.Helper;
using Xunit;

namespace GalsaNia.Tests.Core
{
	public class PagedListTests
	{
		[Fact]
		public void PagedList_PagesCountsWrapsAndRaisesSubsetEvents()
		{
			var list = new PagedList<int>(5, Enumerable.Range(1, 12));
			var changes = 0;
			list.OnSubsetChanged += (s, e) => changes++;

			// Twelve items at five per page round up to three pages.
			Assert.Equal(3, list.PageCount);
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }, list.Subset);
			// Page 2 holds items 11 and 12, and selecting it raises the first event.
			list.SelectPage(2);
			Assert.Equal(new[] { 11, 12 }, list.Subset);
			Assert.Equal(2, list.PageItemCount);
			Assert.False(list.HasNextPage);
			Assert.Equal(1, changes);

			// Adding to the selected last page grows it to three items and raises a second event.
			list.Add(13);
			Assert.Equal(3, list.PageItemCount);
			Assert.Equal(2, changes);

			// In endless mode NextPage from page 2 wraps to 0 and PreviousPage from 0 wraps back
			// to 2; out-of-range indexes wrap the same way, so -1 gives page 2 and 4 gives page 1.
			list.isEndlessList = true;
			list.NextPage();
			Assert.Equal(0, list.SelectedPageIndex);
			list.PreviousPage();
			Assert.Equal(2, list.SelectedPageIndex);
			Assert.Equal(new[] { 11, 12, 13 }, list.GetPageSubset(-1));
			Assert.Equal(new[] { 6, 7, 8, 9, 10 }, list.GetPageSubset(4));
		}

		[Fact]
		public void BoundedListClampsAndSameIndexRaisesNothing()
		{
			var list = new PagedList<int>(0, Enumerable.Range(1, 3));
			var changes = 0;
			list.OnSubsetChanged += (s, e) => changes++;
			// An items-per-page of 0 is raised to 1, which makes three pages.
			Assert.Equal(1, list.ItemsPerPage);
			// At page 0 of a bounded list PreviousPage stays put, and reselecting 0 raises no
			// event.
			list.PreviousPage();
			list.SelectPage(0);
			Assert.Equal(0, changes);
			list.SelectPage(9);
			Assert.Equal(2, list.SelectedPageIndex);
			var empty = new PagedList<int>();
			empty.NextPage();
			Assert.Equal(0, empty.SelectedPageIndex);
			Assert.Empty(empty.GetPageSubset(0));

			var letters = new PagedList<string>(4, "abcdefghij".Select(c => c.ToString()));
			Assert.Equal(4, letters.PageItemCount);
			// Ten letters at four per page make three pages, so index 7 clamps to the last one,
			// holding i and j.
			Assert.Equal(new[] { "i", "j" }, letters.GetPageSubset(7));
			letters.SelectPage(2);
			letters.NextPage();
			Assert.Equal((2, 2), (letters.SelectedPageIndex, letters.PageItemCount));
			// Six per page leaves two pages, so selection 2 clamps to 1, which holds g to j.
			letters.ItemsPerPage = 6;
			Assert.Equal((1, 4), (letters.SelectedPageIndex, letters.PageItemCount));
			var endless = new PagedList<int> { isEndlessList = true };
			endless.PreviousPage();
			Assert.Empty(endless.Subset);
		}
	}
}
