using LitJson;

namespace Batch.Internal
{
    /// <summary>
    /// Unlock module: tells the game about the offers Batch redeems
    /// </summary>
    public class UnlockModule : ModuleBase
    {
        /// <summary>
        /// Raised with each offer Batch redeemed automatically
        /// </summary>
        public event RedeemAutomaticOfferHandler RedeemAutomaticOffer;

        public UnlockModule(Bridge _bridge) : base(_bridge)
        {
        }

        /// <summary>
        /// Native callback: an offer was redeemed
        /// </summary>
        /// <param name="json">The offer, as JSON</param>
        internal void OnRedeemAutomaticOffer(string json)
        {
            Offer offer = new Offer(JsonMapper.ToObject(json));
            if (RedeemAutomaticOffer != null)
            {
                RedeemAutomaticOffer(offer);
            }
        }
    }
}
