using LitJson;

namespace Batch.Internal
{
    /// <summary>
    /// Push module: push notifications through the native SDK
    /// </summary>
    public class PushModule : ModuleBase
    {
        private string gcmSenderID;

        public PushModule(Bridge _bridge) : base(_bridge)
        {
        }

        /// <summary>
        /// The GCM sender id that enables push on Android
        /// </summary>
        public string GCMSenderID
        {
            get { return gcmSenderID; }
            set
            {
                gcmSenderID = value;
                JsonData parameters = new JsonData();
                parameters["senderID"] = value;
                bridge.Call("push.setGCMSenderID", parameters.ToJson());
            }
        }

        /// <summary>
        /// Ask the device for push notifications
        /// </summary>
        public void RegisterForRemoteNotifications()
        {
            bridge.Call("push.register", "{}");
        }
    }
}
