using System;
using System.Collections.Generic;

namespace PFCollectionsObjects
{
    /// <summary>
    /// A generic list that XmlSerializer writes and reads as a sequence of its items.
    /// </summary>
    [Serializable()]
    public class PFList<T> : List<T>
    {
        public PFList()
        {
        }
    }
}
