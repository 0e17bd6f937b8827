/*
 * Tests VirtualList, which loads items in pages of 128. Count is read once through CountFunc. A
 * missing item returns a new EmptyDataItem placeholder and asks LoadItems for its page once, and
 * FillItems stores a loaded page. Page zero and the two most recently filled pages are kept. The
 * provider must never be called directly, and _requests records each page request as
 * "start+length".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WpfControlLibrary.Data;
using Xunit;

namespace WpfControlLibraryTests
{
   public class VirtualListTests
   {
      // VirtualList only holds its provider; pages are asked for through LoadItems.
      private class NoCallsProvider : IDataProvider
      {
         public void OnQueryData(object group, AsyncQueryInfo queryInfo)
         {
            throw new InvalidOperationException("VirtualList called its provider");
         }
      }

      private readonly List<string> _requests = new List<string>();

      /// <summary>
      /// With the default virtualCount of -1, reading Count triggers the load of page zero; tests
      /// that pass the count up front see only their own requests.
      /// </summary>
      private VirtualList Create(int count, int virtualCount = -1)
      {
         return new VirtualList(new NoCallsProvider(), virtualCount)
         {
            CountFunc = () => count,
            LoadItems = (start, length) => _requests.Add(start + "+" + length)
         };
      }

      private static object[] Page(int start, int length)
      {
         return Enumerable.Range(start, length).Select(i => (object)("item" + i)).ToArray();
      }

      [Fact]
      public void Count_IsQueriedOnce_AndStartsLoadingPageZero()
      {
         var list = Create(300);
         Assert.Equal(300, list.Count);
         Assert.Equal(300, list.Count);
         Assert.Equal(new[] { "0+128" }, _requests);
         list.Dispose();
         // After Dispose the list enumerates as empty.
         Assert.Empty(list);
      }

      [Theory]
      [InlineData(300, 130, "128+128")]
      [InlineData(300, 299, "256+44")]
      [InlineData(256, 200, "128+128")]
      public void MissingItem_RequestsItsPage_FullExceptTheLast(int count, int index, string expected)
      {
         var list = Create(count, count);
         Assert.IsType<EmptyDataItem>(list[index]);
         Assert.Equal(new[] { expected }, _requests);
      }

      [Fact]
      public void Placeholders_UntilFillItems_PendingPageNotRequestedAgain()
      {
         var list = Create(300, 300);
         var first = list[130];
         Assert.IsType<EmptyDataItem>(first);
         // Each index gets its own placeholder object, yet the pending page is requested only
         // once.
         Assert.NotSame(first, list[131]);
         Assert.Single(_requests);

         // An empty fill leaves the page unloaded, so the next access requests it again.
         list.FillItems(128, new object[0]);
         Assert.IsType<EmptyDataItem>(list[130]);
         Assert.Equal(2, _requests.Count);

         list.FillItems(128, Page(128, 128));
         Assert.Equal("item130", list[130]);
         // IndexOf finds a loaded item at its absolute position.
         Assert.Equal(130, list.IndexOf(list[130]));
         Assert.Equal(2, _requests.Count);
      }

      [Fact]
      public void KeepsPageZeroAndTheTwoLatestPages()
      {
         var list = Create(1000, 1000);
         foreach (int page in new[] { 0, 1, 2, 3 })
         {
            list.FillItems(page * 128, Page(page * 128, 128));
         }
         // Reads from filled pages issue no requests.
         Assert.Equal("item5", list[5]);
         Assert.Equal("item300", list[300]);
         Assert.Equal("item400", list[400]);
         Assert.Empty(_requests);

         // Page 1 was dropped once pages 2 and 3 arrived, so it is a placeholder again and is
         // requested anew.
         Assert.IsType<EmptyDataItem>(list[200]);
         Assert.Equal(new[] { "128+128" }, _requests);
         Assert.Equal(-1, list.IndexOf("item5"));
      }
   }
}
