/*
 * Subscribes to the Batch plugin's automatic-offer event, starts the plugin with an Android key
 * and registers for remote notifications. Each redeemed offer credits its resources by reference
 * string and starts a coroutine that polls ParseManager for a message to show in a label.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Batch manager.
/// 
/// Starts the Batch services, registers for notifications and redeems
/// the resources of received offers.
/// </summary>
public class BatchManager : MonoBehaviour {
	public GameObject BatchMessageGO;
	public UILabel BatchMessageLabel;
	public Batch.BatchPlugin BatchPluginRef;
	
	void Start(){
		BatchPluginRef.Unlock.RedeemAutomaticOffer += BatchRedeemAutomaticOffer;
		BatchPluginRef.Push.GCMSenderID = "YOUR_GCM_SENDER_ID";
		
		Batch.Config BatchStartConfig = new Batch.Config();
		BatchStartConfig.AndroidAPIKey = "YOUR_BATCH_API_KEY";
		BatchPluginRef.StartPlugin(BatchStartConfig);
		BatchPluginRef.Push.RegisterForRemoteNotifications();
	}
	
	private void BatchRedeemAutomaticOffer(Batch.Offer offer){
		Debug.Log ("Found An Offer With Ref: " + offer.Reference);
		StartCoroutine ( GetBatchMessage ());
		
		// Resources with any reference other than the two handled below are only logged.
		foreach (Batch.Resource resource in offer.Resources) {
			string	reference = resource.Reference;
			int 	quantity = resource.Quantity;
			Debug.Log ("Processing Resource With Ref: " + reference + " With Quantity: " + quantity);
			
			if (reference == "COIN"){
				PlayerManager.GainMoney(quantity);
				
			}else if (reference == "TWEETDRIVER"){
				Singleton<BuyAbi>.Instance.ActivateTweetBuy(quantity);
				
			}
		}
	}
	
	public IEnumerator GetBatchMessage(){
		// Up to 50 polls 0.5 seconds apart, so roughly 25 seconds before giving up.
		int 	tryAmount 		= 50;
		float 	tryInterval 	= 0.5f; //saniye
		string	batchMessage	= string.Empty;
		
		while (tryAmount > 0){
			batchMessage = ParseManager.GetBatchMessage();
			
			if (batchMessage != string.Empty){
				break;
			}
			
			tryAmount--;
			yield return new WaitForSeconds(tryInterval);
		}
		
		// If the message object is already showing, a newly found message is dropped instead of
		// replacing the label text.
		if (BatchMessageGO.activeInHierarchy){
			yield break;
		}
		
		if (batchMessage != string.Empty){
			BatchMessageGO.SetActive(true);
			BatchMessageLabel.text = batchMessage;
			
		}
	}
}
