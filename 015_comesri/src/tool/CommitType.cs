namespace com.esri.tool
{
    internal enum CommitType
    {
        /// <summary>
        /// A commit can be permanent or transient.
        /// </summary>
        COMMIT,
        TRANSIENT,
        /// <summary>
        /// Some tools like extrude have custom undo/redo logic. With this command
        /// the commit isn't post processes by the transformation operator. 
        /// i.e. the content manager is jumping to the asked history entry.
        /// -> TRANSIENT_IGNORE_TRANS_OP is added, this flag disables the transformation operator handling, because this is already handled by the tool.
        /// </summary>
        TRANSIENT_IGNORE_TRANS_OP
    }
}
