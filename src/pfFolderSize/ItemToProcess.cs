using System;
using pfFolderSizeObjects;

namespace pfFolderSize
{
    /// <summary>
    /// One grid entry handed to DeleteMultipleItems.
    /// </summary>
    public struct ItemToProcess
    {
        public enFolderItemType itemType;
        public string itemPath;
    }
}
