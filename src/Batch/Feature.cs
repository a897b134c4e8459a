using LitJson;

namespace Batch
{
    /// <summary>
    /// Feature from a campaign's payload
    /// </summary>
    public class Feature : Item
    {

        /// <summary>
        /// Initialize class
        /// </summary>
        public Feature()
        {}

        /// <summary>
        /// Initialize class
        /// </summary>
        /// <param name="reference">The feature's reference</param>
        /// <param name="bundleRef">The feature's parent bundle reference</param>
        /// <param name="value">The feature's value</param>
        /// <param name="ttl">The feature's TTL</param>
        public Feature(string reference, string bundleRef, string value, long ttl) : base(reference, bundleRef)
        {
            Value = value;
            Ttl = ttl;
        }

        /// <summary>
        /// The feature's value
        /// </summary>
        public string Value
        {
            get; protected set;
        }


        /// <summary>
        /// The Feature's TTL
        /// </summary>
        public long Ttl
        {
            get; protected set;
        }

        /// <summary>
        /// Indicates if the feature has a value
        /// </summary>
        /// <returns>True if value is set</returns>
        public bool HasValue()
        {
            // An empty string still counts as a value; only null does not.
            return Value != null;
        }

        /// <summary>
        /// Indicates if the feature's TTL is 0 and therefore valid forever
        /// </summary>
        /// <returns>True if the TTL is = 0</returns>
        public bool IsLifetime()
        {
            // A negative TTL also counts as lifetime, not only zero.
            return Ttl <= 0;
        }
    }
}
