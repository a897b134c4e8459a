using LitJson;


namespace Batch
{
    /// <summary>
    /// Campaign's resource
    /// </summary>
	public class Resource : Item
	{

        /// <summary>
        /// Initialize class
        /// </summary>
        public Resource()
        {}

        /// <summary>
        /// Initialize class
        /// </summary>
        /// <param name="reference">The resource's reference</param>
        /// <param name="bundleRef">The resource's parent bundle reference</param>
        /// <param name="quantity">The resource's quantity</param>
        public Resource(string reference, string bundleRef, int quantity) : base(reference, bundleRef)
        {
            // Not range-checked, so zero or negative quantities are kept as given.
            Quantity = quantity;
        }

        /// <summary>
        /// The resource quantity
        /// </summary>
        public int Quantity
        {
            get; protected set;
        }
    }
}
