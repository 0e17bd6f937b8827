/*
 * Walks a VirtualList by index through its indexer, so each step uses the list's paging and may
 * yield a placeholder.
 */
using System.Collections;

namespace WpfControlLibrary.Data
{
	public class VirtualListEnumerator : IEnumerator
	{
		#region [Data members]

		private VirtualList _virtualList;
		private int _currentIndex;
		private int _virtualCount;

		#endregion

		#region [Constructor]

		public VirtualListEnumerator(VirtualList virtualList)
		{
			_virtualList = virtualList;
			// The count is read once here; MoveNext stops at this snapshot.
			_virtualCount = virtualList.Count;
			_currentIndex = -1;
		}

		#endregion

		#region IEnumerator

		public object Current
		{
			get
			{
				// Before the first MoveNext or after the end, Current is null instead of throwing.
				if (_currentIndex >= 0 && _currentIndex < _virtualCount)
				{
					return _virtualList[_currentIndex];
				}
				else
				{
					return null;
				}
			}
		}

		public bool MoveNext()
		{
			_currentIndex++;
			return (_currentIndex < _virtualCount);
		}

		public void Reset()
		{
			_currentIndex = -1;
		}

        #endregion
	}
}
