/*
 * Sells gold-and-crystal packs through the GoogleIAB plug-in. Start initialises the plug-in and
 * caches the hero and game managers. Each purchaseItem method asks the plug-in to buy one product.
 * When the plug-in reports success, purchaseSucceeded maps the product id to the matching
 * Succeeded method, which closes the purchase canvas, adds coins and crystals and shows a message
 * with both amounts. The billing service is unbound when the application quits.
 */
using UnityEngine;
using Prime31;

public class kakinManager : MonoBehaviour
{
	public GameObject iabCanvas;
	
	heroManager hm;
	gameManager gm;
	
	// Use this for initialization
	void Start ()
	{
		string key="YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		GoogleIAB.init (key);
		
		hm = heroManager.Instance;
		gm = gameManager.Instance;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	// The plug-in reports each paid purchase; subscribed only while enabled, so a main scene
	// loaded again is not paid twice.
	void OnEnable ()
	{
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceeded;
	}

	void OnDisable ()
	{
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceeded;
	}

	void purchaseSucceeded (GooglePurchase purchase)
	{
		// Ids must match the strings sent by the purchaseItem methods exactly, and an id with no
		// case grants nothing.
		switch (purchase.productId) {
		case "10000gold_50crystal":
			SucceededItem120 ();
			break;
		case "100000gold_500crystal":
			SucceededItem1140 ();
			break;
		case "500000gold_2500crystal":
			SucceededItem5400 ();
			break;
		case "1000000gold_5000crystal":
			SucceededItem10200 ();
			break;
		}
	}
	
	public void purchaseItem120(){
		Debug.Log("purchaseItem120 called");
		GoogleIAB.purchaseProduct ("10000gold_50crystal");
	}
	
	public void purchaseItem1140(){
		Debug.Log("purchaseItem1140 called");
		GoogleIAB.purchaseProduct ("100000gold_500crystal");
	}
	
	public void purchaseItem5400(){
		Debug.Log("purchaseItem5400 called");
		GoogleIAB.purchaseProduct("500000gold_2500crystal");
	}

	public void purchaseItem10200()
	{
		Debug.Log("purchaseItem10200 called");
		GoogleIAB.purchaseProduct("1000000gold_5000crystal");
	}

	/// <summary>
	/// The grants go through hm and gm, which are only set in Start, and the message is built from
	/// the same two amounts that are granted.
	/// </summary>
	public void SucceededItem120(){
		hideIabCanvas();
		int coinNum = 10000;
		int gemuNum = 50;

		hm.giveCoin(coinNum);
		gm.addStone(gemuNum,false);
		gm.showIabMessageBox("お買い上げいただきありがとうございます！\n"+coinNum+"Gとクリスタル" + gemuNum + "個を入手しました。");
	}
	
	public void SucceededItem1140(){
		hideIabCanvas();
		int coinNum = 100000;
		int gemuNum = 500;
		
		hm.giveCoin(coinNum);
		gm.addStone(gemuNum,false);
		gm.showIabMessageBox("お買い上げいただきありがとうございます！\n"+coinNum+"Gとクリスタル" + gemuNum + "個を入手しました。");
	}
	
	public void SucceededItem5400(){
		hideIabCanvas();
		int coinNum = 500000;
		int gemuNum = 2500;
		
		hm.giveCoin(coinNum);
		gm.addStone(gemuNum,false);
		gm.showIabMessageBox("お買い上げいただきありがとうございます！\n"+coinNum+"Gとクリスタル" + gemuNum + "個を入手しました。");
	}

	public void SucceededItem10200()
	{
		hideIabCanvas();
		int coinNum = 1000000;
		int gemuNum = 5000;
		
		hm.giveCoin(coinNum);
		gm.addStone(gemuNum,false);
		gm.showIabMessageBox("お買い上げいただきありがとうございます！\n"+coinNum+"Gとクリスタル" + gemuNum + "個を入手しました。");
	}

	public void showIabCanvas(){
		iabCanvas.SetActive(true);
	}
	
	public void hideIabCanvas(){
		iabCanvas.SetActive(false);
	}
	
	void OnApplicationQuit()
	{
		GoogleIAB.unbindService();
	}
}
