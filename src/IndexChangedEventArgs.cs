using System;

namespace EvreRex.iMenu
{
    /// <summary>
    /// Holds the index of the previous active page and of the current active page
    /// for the ActivePageIndexChanged event
    /// </summary>
    public class IndexChangedEventArgs : EventArgs
    {
        private int m_PreviousIndex;
        private int m_CurrentIndex;

        /// <summary>
        /// Initializes a new instance of the IndexChangedEventArgs class
        /// </summary>
        /// <param name="previous">The index of the page which was active before the change</param>
        /// <param name="current">The index of the page which is active now</param>
        public IndexChangedEventArgs(int previous, int current)
        {
            m_PreviousIndex = previous;
            m_CurrentIndex = current;
        }
        /// <summary>
        /// Gets the index of the page which was active before the change
        /// </summary>
        public int PreviousIndex
        {
            get { return m_PreviousIndex; }
        }
        /// <summary>
        /// Gets the index of the page which is active now
        /// </summary>
        public int CurrentIndex
        {
            get { return m_CurrentIndex; }
        }
    }
}
