using System.Collections.Generic;
using Batch.Internal;
using LitJson;

namespace Batch
{
    /// <summary>
    /// An offer Batch unlocked for the player, with the resources it gives
    /// </summary>
    public class Offer
    {
        /// <summary>
        /// Read an offer from the native SDK's JSON: its reference and the reference, bundle and
        /// quantity of each resource
        /// </summary>
        /// <param name="data">The offer's JSON</param>
        public Offer(JsonData data)
        {
            Reference = data.GetString("reference", null);
            Resources = new List<Resource>();
            if (data.HasKey("resources"))
            {
                foreach (JsonData resource in data["resources"])
                {
                    Resources.Add(new Resource(resource.GetString("reference", null), resource.GetString("bundleReference", null), resource.GetInt("quantity", 0)));
                }
            }
        }

        /// <summary>
        /// The offer's reference
        /// </summary>
        public string Reference
        {
            get; private set;
        }

        /// <summary>
        /// The resources the offer gives
        /// </summary>
        public List<Resource> Resources
        {
            get; private set;
        }
    }
}
