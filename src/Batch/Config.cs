namespace Batch
{
    /// <summary>
    /// Batch SDK configuration
    /// </summary>
    public class Config
    {

        public bool? CanUseIDFA;

        public bool? CanUseAndroidID;

        /// <summary>
        /// Android API Key
        /// </summary>
        public string AndroidAPIKey;

        /// <summary>
        /// IOS API Key
        /// </summary>
        public string IOSAPIKey;
    }
}
