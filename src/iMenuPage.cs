using System;

namespace EvreRex.iMenu
{
    /// <summary>
    /// One page of an iMenu, holding the items shown on its grid
    /// </summary>
    public class iMenuPage
    {
        private iMenuItemCollection m_Items = new iMenuItemCollection();

        /// <summary>
        /// Gets the items of this page, in grid order
        /// </summary>
        public iMenuItemCollection Items
        {
            get { return m_Items; }
        }
    }
}
