/*
 * Sets up Google Play in-app billing for one product id: Awake attaches the event listener, Start
 * initializes billing and queries that product, and button clicks buy or consume it.
 */
using UnityEngine;
using Prime31;

public class PurchaseController : MonoBehaviour {
	
	private const string key = @"YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

	private const string removeAdsId = "com.melvifen.driftingpenguins.inapp.001";

	void Awake(){
		gameObject.AddComponent<GoogleIABEventListener>();
	}

	// Use this for initialization
	void Start () {
		GoogleIAB.init(key);
		string[] skus = {removeAdsId};
		GoogleIAB.queryInventory(skus);
		GoogleIAB.enableLogging(true);
	}

	void BuyAdRemover(){
		GoogleIAB.purchaseProduct(removeAdsId, "subscription payload");
	}

	/// <summary>
	/// The host object's name picks the action, so one component serves buttons named ADRemover,
	/// Restore or Consumer.
	/// </summary>
	void OnClick(){
		Debug.Log("Click");
		if(gameObject.name.Equals("ADRemover")){
			BuyAdRemover();
		}
		if(gameObject.name.Equals("Restore")){
			Restore();
		}
		if(gameObject.name.Equals("Consumer")){
			GoogleIAB.consumeProduct(removeAdsId);
		}
	}

	void BuyIteamById(string id){
		GoogleIAB.purchaseProduct(id, "subscription payload");
	}

	void Restore(){
	}
}
