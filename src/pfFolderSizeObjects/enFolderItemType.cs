using System;

namespace pfFolderSizeObjects
{
    /// <summary>
    /// The kind of entry in a folder listing. pfFolderItem builds its sort key from these names.
    /// </summary>
    public enum enFolderItemType
    {
        Folder,
        File
    }
}
