namespace PelreTec.Annotations {

    /// <summary>
    /// Specify how the method/property/class affects collection content flow.
    /// </summary>
    [System.Flags]
    public enum CollectionAccessType {
        /// <summary>
        /// Zero means the member does not touch collection content at all.
        /// </summary>
        None = 0,

        /// <summary>
        /// Method does not allow modifying the passed collection content.
        /// </summary>
        Read = 1,

        /// <summary>
        /// Modification can be true only in case of collection content is not empty.
        /// </summary>
        ModifyExistingContent = 2,

        /// <summary>
        /// Method can add/modify the passed collection.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4, // 0x00000006
    }
}
