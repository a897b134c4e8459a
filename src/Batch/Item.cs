using System;
using LitJson;

namespace Batch
{

    /// <summary>
    /// Generic campaign's item
    /// </summary>
    public class Item
    {

        /// <summary>
        /// Initialize class
        /// </summary>
        public Item()
        {}

        /// <summary>
        /// Initialize class
        /// </summary>
        /// <param name="reference">The item's reference</param>
        /// <param name="bundleRef">The item's bundle reference (if item is in a bundle)</param>
        public Item(string reference, string bundleRef)
        {
            // Only this constructor rejects a null reference; the parameterless one leaves it
            // null.
            if (reference == null)
            {
                throw new ArgumentNullException();
            }

            Reference = reference;
            // A null bundleRef is what marks the item as not being in a bundle.
            BundleReference = bundleRef;
        }

        /// <summary>
        /// The reference of the item
        /// </summary>
        public string Reference
        {
            get; protected set;
        }

        /// <summary>
        /// The item's bundle reference (if item is in a bundle)
        /// </summary>
        public string BundleReference
        {
            get; protected set;
        }

        /// <summary>
        /// Indicates whether or not the current item is contained in a bundle.
        /// </summary>
        public bool IsInBundle()
        {
            return BundleReference != null;
        }
    }
}
