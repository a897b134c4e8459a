namespace Batch
{
    /// <summary>
    /// Handles an offer Batch redeemed automatically for the player
    /// </summary>
    /// <param name="offer">The redeemed offer</param>
    public delegate void RedeemAutomaticOfferHandler(Offer offer);
}
