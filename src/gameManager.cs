/*
 * Central singleton for the HUD counters (level, HP, coins, experience, stomach, crystals, current
 * and best floor), saving and loading, the idle reward, message boxes and debug commands. Start
 * caches the other managers, calls initParam and then loadData, so saved values override the
 * restart-floor defaults. It then schedules checkCurrentTime every second. saveData is a
 * coroutine: it waits one frame, collects item data from itemManager and the rest from heroManager
 * plus local fields, writes both through saveDataManager2, and stores the UTC end time in
 * PlayerPrefs. loadData reads that time back to pay the idle reward for time spent away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class gameManager : MonoBehaviour {
	
	public Text lvText;
	public Text hpText;
	public Text coinText;
	public Text expText;
	public Text stomachText;
	public Text stoneText;
	public Text floorText;
	public Text bestFloorText;

	private int lvNum;
	private int hpNum;
	private int maxHpNum;
	private int coinNum;
	private int expNum;
	private int stomachNum;
	public int stoneNum;
	public int floorNum;
	public int bestFloorNum;

	public float gameSpeed=1.0f;

	public heroHpBar hpBar;
	public heroHpBar stomachBar;

	public GameObject fadePanel;

	public GameObject enemySpawner;

	public GameObject activeCanvas;

	public GameObject messageBoxPrefab;
	public GameObject afgMessageBoxPrefab;
	public GameObject iabMessageBoxPrefab;

	public List<itemSaveData> isd;
	public otherSaveData osd;


	public bool doNotLoad;

	private bool reviewFlg; //レビュー依頼表示フラグ。セーブデータに保存・読み込みされる。


	private DateTime oldTime;
	/// <summary>
	/// The threshold is in seconds. Gaps of 300 s or less earn nothing.
	/// </summary>
	private int afgMinTime=300;//放置時間がこれより長ければ報酬
	//インスタンス
	private static gameManager instance = null;
	public static gameManager Instance {
		get {
			return instance;
		}
	}
	
	private itemManager im;
	private equipManager em;
	private heroManager hm;
	private battleManager bm;
	private soundPlayer sp;
	private bgmPlayer bp;
	
	private statusDatabase statusDB;
	
	void Awake () {
		//インスタンス管理
		if (instance == null) {
			instance = this;
		} else {
			Destroy(this);
		}
	}
	
	
	
	
	
	
	
	
	void Start () {
		Time.timeScale=gameSpeed;
		//スリープしないように
		Screen.sleepTimeout = -1;

		im=itemManager.Instance;
		em=equipManager.Instance;
		hm=heroManager.Instance;
		bm=battleManager.Instance;
		sp=soundPlayer.Instance;
		bp = bgmPlayer.Instance;
		
		//初期化
		oldTime = DateTime.UtcNow;
		initParam();
		loadData();
		InvokeRepeating("checkCurrentTime", 1, 1);
		statusDB = Resources.Load ("Data/statusT") as statusDatabase;
	}

	public void doNotLoadMode(bool b){
		doNotLoad=b;
	}

	public void changeGameSpeed(float spd){
		// Only Time.timeScale changes here; the gameSpeed field keeps the value Start used.
		Time.timeScale=spd;
	}

	public void setLv(int num){
		refreshText(lvText,num);
	}
	
	public void setHp(int current,int max){
		refreshHpText(hpText,current,max);
		hpBar.setStatus(max,current);
		
	}
	
	public void setCoin(int num){
		refreshCoinText(coinText,num);
	}
	
	public void setExp(int num){
		refreshText(expText,num);
	}
	
	public void setStomach(int current,int max){
		refreshHpText(stomachText,current,max);
		stomachBar.setStatus(max,current);
	}

	public void setReviewFlg(bool b){
		reviewFlg=b;
	}
	public bool getReviewFlg(){
		return reviewFlg;
	}

	private void setStone(int num){
		stoneNum=num;
		stoneNum=Mathf.Clamp(stoneNum,0,999999999);
		refreshText(stoneText,stoneNum);
	}
	//最大999999999 クリスタル増減 メッセージオプション
	public void addStone(int num,bool msg){
		// While AA[14] is equipped every change is doubled, negative ones too, and the log shows
		// the doubled amount. The result is clamped to 0 to 999999999.
		if (hm.AA [14].isEquiped) {
			num *=2;
			stoneNum += num;
		} else {
			stoneNum+=num;
		}
		stoneNum=Mathf.Clamp(stoneNum,0,999999999);
		refreshText(stoneText,stoneNum);
		if (msg) {
			bm.setLogText("クリスタルを "+num +"個 手に入れた!");
		}
	}

	//クリスタルを使う処理 成功時はtrue
	public bool useStone(int num){
		// No clamp is needed here. A spend larger than the balance, for example 15 from 10,
		// returns false and leaves stoneNum unchanged.
		int tmpStone=stoneNum-num;
		if (tmpStone >= 0) { 
			stoneNum=tmpStone;
			refreshText(stoneText,stoneNum);
			return true;
		} else {
			return false;
		}
	}
	
	
	
	
	
	public void setFloor(int num){
		floorNum=num;
		refreshText(floorText,floorNum,"地下","階");
		checkBestFloor();
	}

	public void setDeepestFloor(){
		
		// floorNum is left unchanged, so checkBestFloor compares against the last numbered floor.
		refreshText(floorText,"最深部");
		checkBestFloor();
	}
	
	public void addFloor(int num){
		floorNum+=num;
		refreshText(floorText,floorNum,"地下","階");
		StartCoroutine(saveData ());
		checkBestFloor();
	}
	
	public int getFloor(){
		return floorNum;
	}
	
	
	
	
	
	
	
	private void initParam(){
		// Resets the current floor to heroManager's restart floor and re-initialises hero status.
		// Both Start and restartGame rely on this.
		setFloor (hm.restartFloorNum);
		hm.initStatus(true);
	}
	
	private void refreshText(Text txt, int num){
		// "N0" adds group separators with no decimals in the current culture, for example 12345 as
		// "12,345".
		txt.text=num.ToString("N0");
	}
	private void refreshText(Text txt, string str){
		txt.text=str;
	}
	private void refreshCoinText(Text txt, int num){
		txt.text=num.ToString("N0")+" G";
	}
	private void refreshText(Text txt, int num,string pre,string suf){
		txt.text=pre+num.ToString("N0")+suf;
	}
	private void refreshHpText(Text txt, int current, int max){
		txt.text=current.ToString()+" / "+max.ToString();
	}
	public void restartGame(){
		initParam();
		hm.reviveHero();
	}
	
	
	public void gotoTitle(){
		// The floor is reset to the restart floor before saving, so that floor becomes the saved
		// current floor.
		initParam();
		// Saves at once: the scene change would destroy this manager before the coroutine's wait ends.
		IEnumerator save = saveData ();
		while (save.MoveNext ()) {}
		Application.LoadLevel("title");
	}

	public void checkBestFloor(){
		bestFloorNum=bestFloorNum<floorNum?floorNum:bestFloorNum;
		// Any floor above 1000 is stored as 1001, which the branch below shows as the deepest
		// level instead of a number. For example, floor 1200 stores 1001.
		bestFloorNum=bestFloorNum>1000?1001:bestFloorNum;
		if (bestFloorNum > 1000) {
			refreshText (bestFloorText, "<color=red>最下到達階 最深部</color>");
		} else {
			refreshText(bestFloorText,bestFloorNum,"<color=red>最下到達階 地下","階</color>");
		}
	}

	public void showMessageBox(string msg){
		GameObject messageBox=Instantiate(messageBoxPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		messageBox.transform.SetParent(activeCanvas.transform,false);
		messageBox.GetComponentInChildren<Text>().text=msg;
	}

	//放置メッセージ用
	public void showAfgMessageBox(string msg){
		GameObject messageBox=Instantiate(afgMessageBoxPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		messageBox.transform.SetParent(activeCanvas.transform,false);
		messageBox.GetComponentInChildren<Text>().text=msg;
	}
	
	//アプリ内課金メッセージ用
	public void showIabMessageBox(string msg){
		// With worldPositionStays false, the spawn position becomes the local position, so this
		// box sits 70 units above the canvas centre.
		GameObject messageBox=Instantiate(iabMessageBoxPrefab, (Vector3.up * 70), Quaternion.identity) as GameObject;
		messageBox.transform.SetParent(activeCanvas.transform,false);
		messageBox.GetComponentInChildren<Text>().text=msg;
	}

	public void saveDataFromOutside(){
		StartCoroutine(saveData ());
	}

	IEnumerator saveData() {
		// The one-frame wait lets changes made earlier in the same frame reach the saved data.
		yield return null;
		isd=im.saveItemData();
		saveDataManager2.saveItemData(isd);
		osd=hm.saveOtherData();
		// The saved floor is capped at 999, so floor 1001 reloads as floor 999.
		osd.currentFloor = floorNum>999?999:floorNum;
		osd.heroStone = stoneNum;
		osd.bestFloor = bestFloorNum;


		osd.bgmFlg = bp.sound;
		osd.soundFlg = sp.sound;
		osd.reviewFlg = reviewFlg;
		saveDataManager2.saveOtherData(osd);
		// ToBinary keeps the UTC kind, and loadData reverses it with FromBinary.
		PlayerPrefs.SetString("endTime",DateTime.UtcNow.ToBinary().ToString());
	}


	private void loadData(){
		
		// The two loads have separate try blocks, so a failed item load does not stop the other
		// data from loading. Inside each block, an exception skips the remaining steps.
		try { 
			isd= saveDataManager2.loadItemData();
			
			
			im.loadItemData(isd);

		} catch (Exception e){
			Debug.Log ("itemSaveData load exception:"+e);
			//初プレイの場合
		}
		try {
			osd = saveDataManager2.loadOtherData();
			// bestFloorNum is set before setFloor, so checkBestFloor compares the loaded floor
			// with the loaded best.
			bestFloorNum=osd.bestFloor;
			setFloor(osd.currentFloor);//大きくなったときに、到達最大階から再開すると逆で詰む
			setStone(osd.heroStone);
			reviewFlg=osd.reviewFlg;
			bp.playBgm(osd.bgmFlg);
			sp.playSound(osd.soundFlg);
			hm.loadOtherData(osd);

		} catch (Exception e){
			Debug.Log ("otherSaveData load exception:"+e);
			//初プレイの場合
			
		}

		//アプリを閉じた時刻があれば放置報酬を呼び出す
		String tmpTime=PlayerPrefs.GetString("endTime");
		int afkTime=0;
		try{
			// This local oldTime is separate from the field that checkCurrentTime uses.
			DateTime oldTime = DateTime.FromBinary(Convert.ToInt64(tmpTime));
			DateTime nowTime = DateTime.UtcNow;
			// Time away is capped at 86400 s (one day), and a clock set backwards gives 0. If the
			// key is absent or unparsable, the catch leaves afkTime at 0 and no reward is paid.
			afkTime=((nowTime - oldTime).TotalSeconds > 86400)?86400:(int)(nowTime - oldTime).TotalSeconds;

			if (afkTime<0) {
				afkTime=0;
			}
		} catch (Exception e){
			Debug.Log ("endTime load exception:"+e);
		}
		getAfgReward(afkTime);

		Debug.Log ("loadData end");

	}
	

	private void getAfgReward(int afgt){
		if (afgt >afgMinTime) {
			// Coins are seconds times best floor times 0.001, rounded down, with a minimum of 2.
			// Crystals are whole hours. For example, 3600 s at best floor 50 gives 180 coins and 1
			// crystal.
			int getCoin=(int)(afgt * bestFloorNum * 0.001);
			if (getCoin <2) {
				getCoin	=2;
			}
			int getStone=(int)(afgt / 3600);
			hm.giveCoin((int)getCoin);
			if(getStone<=0){
				showAfgMessageBox ("【放置報酬】<color=red>"+ getCoin +"</color>Gを入手しました。");
			} else {
				addStone(getStone,false);
				showAfgMessageBox ("【放置報酬】<color=red>"+ getCoin +"</color>Gとクリスタル<color=red>"+ getStone +"</color>個を入手しました。");
			}
			
			
		} else {
		}
	}
	//アプリ起動から1秒置きに呼ばれる放置報酬
	private void checkCurrentTime(){
		DateTime newTime = DateTime.UtcNow;

		// Measures only the time since the previous tick and then moves oldTime forward, so each
		// gap is paid once. Normal one-second ticks stay below afgMinTime; only a gap over 300 s
		// between ticks pays a reward.
		int afkTime = (newTime - oldTime).TotalSeconds>86400?86400:(int)(newTime - oldTime).TotalSeconds;
		
		oldTime=newTime;
		
		if (afkTime < 0) {
			afkTime = 0;
		}
		getAfgReward(afkTime);
	}

	public void howToPlay(){

		Application.LoadLevel("howto");

	}

	public void deletePlayerPrefs(){
		PlayerPrefs.DeleteAll();
		showMessageBox ("PlayerPrefs deleted!");
	}


	//以下Debug用command
	public void lvUpWeapon(int num){
		em.lvUpWeapon(num);
	}
	public void lvUpShield(int num){
		em.lvUpShield(num);

	}
	public void goldenEggReward(){
		// The coin reward grows with depth: best floor 40 gives 2000 coins.
		hm.giveCoin(bestFloorNum*50);
		addStone(25,false);
	}
	
	public void reviewReward(){
		hm.giveCoin(20000);
		addStone(100,false);
	}
	public void zeroGoldStone(){
		hm.giveCoin(-999999999);
		// The crystal balance ends at 0 because addStone clamps it, even when the amount is
		// doubled.
		addStone(-999999999, false);
	}
	public void getEggAndBook(){
		im.getItem(360);
		im.getItem(361);
		
	}
	public void getAllRareItem(){
		for(int i=310;i<=329;i++){
			im.getItem(i);
			
		}
		im.getItem(370);
		
	}
	public void manyStone(){
		addStone(10000,false);
	}
	
	public void resetBestFloor(int num){
		bestFloorNum=num;

	}
	public void descardAllItem(){
		im.discardAllItem();
	}
	public void getFloorLvExp(){
		// statusDB is loaded at the end of Start, and floorNum is used directly as the index into
		// param.
		hm.giveExp (statusDB.param [floorNum].exp);
		hm.healHp (9999);
	}
	public void getMaxMaterial(){
		im.addItemWithNum (200, 1, 9999);
		im.addItemWithNum (230, 1, 9999);
		im.addItemWithNum (270, 1, 9999);
		
	}
	public void messageBoxTest(){
		showMessageBox ("this is for test");
		showAfgMessageBox ("this is for test");
		showIabMessageBox ("this is for test");
	}

}
