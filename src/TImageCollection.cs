using System;
using System.Collections.ObjectModel;

namespace EvreRex.iMenu
{
    /// <summary>
    /// The images of an iMenuImageList
    /// </summary>
    public class TImageCollection : Collection<TImage>
    {
        /// <summary>
        /// Gets or sets the image at the index; an index outside the list gets null
        /// </summary>
        /// <param name="index">The index of the image</param>
        public new TImage this[int index]
        {
            get { return (index >= 0 && index < Count) ? base[index] : null; }
            set { base[index] = value; }
        }
    }
}
