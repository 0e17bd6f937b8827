using System;
using System.Threading;
using System.Windows.Threading;

namespace WpfControlLibrary.Data
{
    /// <summary>
    /// One page request. It is run on a pool thread and its outcome is reported on the view's
    /// dispatcher. A query that begins ends with exactly one of: end, error, abort (the provider
    /// saw it superseded before querying) or aborted (the result came after it was superseded).
    /// </summary>
    public class AsyncQueryInfo : IDisposable
    {
        private Dispatcher _dispatcher;
        private Action<AsyncQueryInfo> _onBeginQuery;
        private Action<AsyncQueryInfo> _onAbortQuery;
        private Action<AsyncQueryInfo, object[]> _onEndQuery;
        private Action<AsyncQueryInfo> _onQueryError;
        private Action<AsyncQueryInfo> _onAborted;
        private volatile bool _shouldAbort;

        public AsyncQueryInfo(Dispatcher dispatcher, Action<AsyncQueryInfo> onBeginQuery, Action<AsyncQueryInfo> onAbortQuery,
            Action<AsyncQueryInfo, object[]> onEndQuery, Action<AsyncQueryInfo> onQueryError, Action<AsyncQueryInfo> onAborted,
            int startIndex, int length)
        {
            _dispatcher = dispatcher;
            _onBeginQuery = onBeginQuery;
            _onAbortQuery = onAbortQuery;
            _onEndQuery = onEndQuery;
            _onQueryError = onQueryError;
            _onAborted = onAborted;
            StartIndex = startIndex;
            Length = length;
        }

        public int StartIndex { get; private set; }

        public int Length { get; private set; }

        /// <summary>
        /// True once the query was superseded or its result delivered, so it is no longer live.
        /// </summary>
        public bool ShouldAbort
        {
            get { return _shouldAbort; }
        }

        public void QueueQuery()
        {
            ThreadPool.QueueUserWorkItem(state => Run());
        }

        public void AbortQuery()
        {
            _shouldAbort = true;
        }

        /// <summary>
        /// Called by the provider on the query thread with the page's items.
        /// </summary>
        internal void EndQuery(object[] items)
        {
            Post(() =>
            {
                bool aborted = _shouldAbort;
                _shouldAbort = true;
                if (aborted)
                    _onAborted(this);
                else
                    _onEndQuery(this, items);
            });
        }

        /// <summary>
        /// Called by the provider when it finds the query superseded before running it.
        /// </summary>
        internal void QueryAborted()
        {
            Post(() => _onAbortQuery(this));
        }

        public void Dispose()
        {
            _dispatcher = null;
            _onBeginQuery = null;
            _onAbortQuery = null;
            _onEndQuery = null;
            _onQueryError = null;
            _onAborted = null;
        }

        private void Run()
        {
            // Superseded while still queued: it never began, so nothing is reported.
            if (_shouldAbort)
            {
                Dispose();
                return;
            }
            try
            {
                _onBeginQuery(this);
            }
            catch (Exception)
            {
                Post(() => _onQueryError(this));
            }
        }

        private void Post(Action action)
        {
            var dispatcher = _dispatcher;
            if (dispatcher != null)
            {
                dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
            }
        }
    }
}
