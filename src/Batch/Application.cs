namespace Batch
{
    /// <summary>
    /// Application data class
    /// </summary>
    public class Application
    {

        /// <summary>
        /// Initialize class
        /// </summary>
        public Application()
        {
        }

        /// <summary>
        /// Initalize class
        /// </summary>
        /// <param name="value">The scheme or bundleId of an application</param>
        /// <param name="isScheme">Wether or not the value is a scheme (as opposed to a bundleId)</param>
        public Application(string value, bool isScheme)
        {
            // Only one of Scheme and BundleId is set; the other stays null.
            if (isScheme)
            {
                Scheme = value;
            }
            else
            {
                BundleId = value;
            }
        }

        /// <summary>
        /// The BundleId of the application
        /// </summary>
        public string BundleId
        {
            get; protected set;
        }

        /// <summary>
        /// The Scheme of the application
        /// </summary>
        public string Scheme
        {
            get; protected set;
        }

        /// <summary>
        /// Indicates if this application has a Scheme
        /// </summary>
        /// <returns>True if the scheme is set</returns>
        public bool HasScheme()
        {
            // A null value passed with isScheme true still leaves this false.
            return Scheme != null;
        }

        /// <summary>
        /// Indicates if this application has a BundleId
        /// </summary>
        /// <returns>True if the bundleId is set</returns>
        public bool HasBundleId()
        {
            return BundleId != null;
        }
    }
}
