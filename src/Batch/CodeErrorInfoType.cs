namespace Batch
{
    /// <summary>
    /// Type of a code error
    /// </summary>
    public enum CodeErrorInfoType
    {
        /// <summary>
        /// A code error of type App
        /// </summary>
        App,

        /// <summary>
        /// The campaign references applications that are missing (see CodeErrorInfo.MissingApplications)
        /// </summary>
        IncompleteApp
    }
}
