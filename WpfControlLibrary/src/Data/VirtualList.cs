/*
 * Presents a fixed-length, read-only IList whose items are fetched in 128-item pages through the
 * LoadItems callback and arrive later through FillItems. The indexer serves an item from page 0,
 * the current page or the previous page. Any other index triggers a page request and returns an
 * EmptyDataItem placeholder until the data arrives. The count comes from the constructor or, when
 * that is -1, from CountFunc on first read, which also requests page 0. FillItems shifts the
 * current page into the previous slot, so at most two pages plus page 0 stay cached.
 */
using System;
using System.Collections;
using System.Threading;

namespace WpfControlLibrary.Data
{
    public class VirtualList : IList, IDisposable
    {
        #region [Data members]

        /// <summary>
        /// PageSize, PageSizeShift and PageSizeMask must agree (128 = 1 &lt;&lt; 7, 127 = 128 - 1):
        /// index 300 is on page 300 &gt;&gt; 7 = 2, at slot 300 &amp; 127 = 44.
        /// </summary>
        private const int PageSize = 128;
        private const int PageSizeShift = 7;
        private const int PageSizeMask = 127;

        private bool _isDisposed;
        /// <summary>
        /// -1 means the count is not known yet and is fetched through CountFunc on the next
        /// VirtualCount read.
        /// </summary>
        private int _virtualCount;
        private IDataProvider _dataProvider;
        /// <summary>
        /// Set only when the count is positive: _lastPageIndex is the index of the partial last
        /// page and _lastPageCount is its length, so for 300 items these are 2 and 44.
        /// </summary>
        private int _lastPageIndex;
        private int _lastPageCount;

        private int _currentPageIndex;
        private int _currentPageStart;
        private int _previousPageIndex;
        private int _previousPageStart;
        private object[] _currentPage;
        private object[] _previousPage;

        /// <summary>
        /// Page 0 is kept here apart from the two-page cache, so the first 128 items stay available
        /// however far the list moves on.
        /// </summary>
        private object[] _page0;
        /// <summary>
        /// The page whose request is in flight, or -1. Repeated reads of an unloaded index on that
        /// page do not issue another request.
        /// </summary>
        private int _pendingPageIndex;
        private object _syncRoot;

        #endregion

        #region [Constructor]

        public VirtualList(IDataProvider dataProvider)
            : this(dataProvider, -1)
        {
        }

        /// <summary>
        /// Passing -1, as the single-argument constructor does, defers the count to CountFunc; a
        /// known count avoids that query. The page indexes start at -1 so that no page counts as
        /// cached.
        /// </summary>
        public VirtualList(IDataProvider dataProvider, int virtualCount)
        {
            if (dataProvider == null) throw new ArgumentNullException("dataProvider");

            _dataProvider = dataProvider;
            SetVirtualCount(virtualCount);

            _currentPageIndex = -1;
            _previousPageIndex = -1;
            _pendingPageIndex = -1;
        }

        #endregion

        #region [Properties]

        public int VirtualCount
        {
            get
            {
                if (IsDisposed)
                    return 0;

                // If CountFunc is not set, the count stays -1 and that value is returned.
                if (_virtualCount == -1)
                    QueryAndSetVirtualCount();
                return _virtualCount;
            }
        }

        internal bool IsDisposed
        {
            get { return _isDisposed; }
            private set { _isDisposed = value; }
        }

        public Func<int> CountFunc { get; set; }

        public Action<int, int> LoadItems { get; set; }

        #endregion

        #region IList

        /// <summary>
        /// Because enumeration goes through the indexer, items on pages not yet loaded come back as
        /// placeholders and trigger page requests.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
			//like an Enumerator but using the indexer this.
			//we cannot just call Enumerator because we cannot ensure
			//that the target class is unmodified
			return new VirtualListEnumerator(this);
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get { return this.VirtualCount; }
        }

        public object SyncRoot
        {
            get
            {
                if (this._syncRoot == null)
                {
                    // CompareExchange installs the new object only if none is there yet, so
                    // concurrent first readers all get the same lock object.
                    System.Threading.Interlocked.CompareExchange(ref this._syncRoot, new object(), null);
                }
                return this._syncRoot;
            }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public int Add(object value)
        {
            throw new NotSupportedException();
        }

        public bool Contains(object value)
        {
            return !(this.IndexOf(value) == -1);
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Searches only the current and previous pages by reference equality and maps a hit back
        /// with that page's start offset. An item on any other page, including a cached page 0 that
        /// is in neither slot, yields -1, so Contains returns false for it.
        /// </summary>
        public int IndexOf(object value)
        {
			int i;
			if (_currentPage != null)
			{
				for (i = 0; i < _currentPage.Length; i++)
				{
					if (_currentPage[i] == value)
					{
						return i + this._currentPageStart;
					}
				}
			}
			if (_previousPage != null)
			{
				for (i = 0; i < _previousPage.Length; i++)
				{
					if (_previousPage[i] == value)
					{
						return i + this._previousPageStart;
					}
				}
			}
			return -1;
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        public void Remove(object value)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public object this[int index]
        {
            get
            {
                return this.GetItemAt(index);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool IsReadOnly
        {
            get { throw new NotSupportedException(); }
        }

        public bool IsFixedSize
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        /// <summary>
        /// After disposal VirtualCount reports 0, and no count or page requests can be made because
        /// both callbacks are cleared.
        /// </summary>
        public void Dispose()
        {
            _dataProvider = null;
            CountFunc = null;
            LoadItems = null;
            _isDisposed = true; 
        }

        #region  [Internal Implememnetation]

        /// <summary>
        /// Page 0 is requested as soon as the count is known, so the start of the list is already
        /// loading before any item is read.
        /// </summary>
        private void QueryAndSetVirtualCount()
        {
            if (CountFunc != null)
            {
                var count = CountFunc();
                SetVirtualCount(count);
                LoadPage(0);
            }
        }

        private void SetVirtualCount(int count)
        {
            _virtualCount = count;
            if (count > 0)
            {
                _lastPageIndex = count >> PageSizeShift;
                _lastPageCount = count & PageSizeMask;
            }
        }

        private object GetItemAt(int index)
        {
            // Page 0 is checked first because _page0 survives after the two-page cache has moved
            // on.
            int pageIndex = index >> PageSizeShift;
            if (pageIndex == 0 && _page0 != null)
            {
                int localIndex = index & PageSizeMask;
                return _page0[localIndex];
            }
            else if (pageIndex == _currentPageIndex)
            {
                int localIndex = index & PageSizeMask;
                return _currentPage[localIndex];
            }
            else if (pageIndex == _previousPageIndex)
            {
                int localIndex = index & PageSizeMask;
                return _previousPage[localIndex];
            }
            else
            {
                // Important at the beginning...
                if (_currentPageIndex == -1 && _virtualCount == 0)
                {
                    // Nothing has loaded and the count is still zero, so the count is asked for
                    // again; QueryAndSetVirtualCount does nothing when CountFunc is missing.
                    QueryAndSetVirtualCount();
                }

                // A page that is already pending is not requested again. Any other miss replaces
                // the pending page, since _pendingPageIndex holds only one page.
                if (_pendingPageIndex != pageIndex)
                {
                    LoadPage(pageIndex);
                }
                // The placeholder is returned at once; the real item only shows on a later read,
                // after FillItems has stored the page.
                return new EmptyDataItem();
            }
        }

        private void LoadPage(int pageIndex)
        {
            if (LoadItems != null)
            {
                _pendingPageIndex = pageIndex;
                // Every page but the last is full, and the last is _lastPageCount long. With 300
                // items, page 1 asks for (128, 128) and page 2 asks for (256, 44).
                var length = (pageIndex < _lastPageIndex) ?
                    PageSize : _lastPageCount;
                var pageStart = pageIndex << PageSizeShift;
                LoadItems(pageStart, length);
            }
        }

        /// <summary>
        /// Receives a loaded page for pageStart, which must be a multiple of PageSize because the
        /// page index is derived from it by shifting. An empty or null result only clears the
        /// pending mark and leaves the caches untouched.
        /// </summary>
        internal void FillItems(int pageStart, object[] items)
        {
            if (items == null || items.Length == 0)
            {
                _pendingPageIndex = -1;
            }
            else
            {
                if (pageStart == 0)
                {
                    _page0 = items;
                }

                // The old current page becomes the previous page and replaces whatever was there.
                // On the first fill there is no current page to move.
                if (_currentPageIndex > -1)
                {
                    _previousPageIndex = _currentPageIndex;
                    _previousPageStart = _currentPageStart;
                    _previousPage = _currentPage;
                }

                _currentPage = items;
                _currentPageIndex = pageStart >> PageSizeShift;
                _currentPageStart = pageStart;
                _pendingPageIndex = -1;
            }
        }

        #endregion
    }
}
