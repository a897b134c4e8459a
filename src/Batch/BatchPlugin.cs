using Batch.Internal;
using LitJson;
using UnityEngine;

namespace Batch
{
    /// <summary>
    /// Entry point of the Batch plugin: it opens the bridge to the native SDK, holds the modules
    /// and receives the SDK's callbacks, as messages to this object
    /// </summary>
    public class BatchPlugin : MonoBehaviour
    {
        private Bridge bridge;

        /// <summary>
        /// Offers unlocked for the player
        /// </summary>
        public UnlockModule Unlock
        {
            get; private set;
        }

        /// <summary>
        /// Push notifications
        /// </summary>
        public PushModule Push
        {
            get; private set;
        }

        void Awake()
        {
            bridge = new Bridge();
            Unlock = new UnlockModule(bridge);
            Push = new PushModule(bridge);
        }

        /// <summary>
        /// Start the SDK with the API key; callbacks come to this object
        /// </summary>
        /// <param name="config">The SDK configuration</param>
        public void StartPlugin(Config config)
        {
            JsonData parameters = new JsonData();
            parameters["apiKey"] = config.AndroidAPIKey;
            parameters["callbackObject"] = gameObject.name;
            bridge.Call("start", parameters.ToJson());
        }

        /// <summary>
        /// Native callback: an offer was redeemed
        /// </summary>
        /// <param name="json">The offer, as JSON</param>
        void onRedeemAutomaticOffer(string json)
        {
            Unlock.OnRedeemAutomaticOffer(json);
        }
    }
}
