/*
 * Turns item use into game effects. materializeToUtilize dispatches on item type to healing, food,
 * stat books, damage books, wands, arrows, an ad or the review reward. It then plays the hero's
 * use action and returns a successFlg value as an int for itemManager.useItem. materializeToThrow
 * spawns a sprite from the itemCollider prefab. Singletons are cached in Start, and ad rewards
 * arrive later through adDone.
 */
using UnityEngine;

public class itemMaterializer : MonoBehaviour {

	public GameObject itemCollider;
	public GameObject hero;
	public GameObject wandFx;
	public GameObject arrowFx;
	//属性杖のエフェクト
	public GameObject wandFireFx;
	public GameObject wandThunderFx;
	public GameObject wandIceFx;
	private battleManager bm;
	private equipManager em;
	private gameManager gm;
	private heroManager hm;
	private soundPlayer sp;

	public adManager am;

	// Use this for initialization
	void Start () {
		bm = battleManager.Instance;
		em = equipManager.Instance;
		gm = gameManager.Instance;
		hm = heroManager.Instance;
		sp = soundPlayer.Instance;
	}

	//アイテムの力を実体化する
	public int materializeToUtilize(Item item){
		//アイテムの成功失敗フラグ
		itemManager.successFlg sf=itemManager.successFlg.success;
		// Only stat books and ads can change sf; every other effect reports success.
		bool checkFlg = true;
		switch (item.Type) {
		case Item.ItemType.potion:
			healHp(item.Hp);
			break;
		case Item.ItemType.food:
			giveFood(item.Food);
			break;
		case Item.ItemType.book:
			// For books, Exp picks the kind: 1 raises the weapon level, 2 raises the shield level,
			// and any other value damages all enemies by AtkHigh.
			if(item.Exp==1){
				checkFlg = readAtkUpBook(item.AtkLow,item.AtkHigh);
				if(!checkFlg){
					sf = itemManager.successFlg.weaponBookFailed;
				}
			}else if(item.Exp==2){
				checkFlg = readDefUpBook(item.DefLow,item.DefHigh);
				if(!checkFlg){
					sf = itemManager.successFlg.shieldBookFailed;
				}
			}else{
				readDmgBook(item.AtkHigh,item.Name);
			}
			break;
		case Item.ItemType.wand:
			swingWand(item.AtkLow,item.AtkHigh,item.Exp,item.Name,item.Fx1);
			break;
		case Item.ItemType.arrow:
			shootArrow(item.AtkLow,item.AtkHigh);
			break;
		case Item.ItemType.ad:
			checkFlg = showAd(item.Lv);
			if(!checkFlg){
				sf = itemManager.successFlg.adFailed;
			}
			break;
		case Item.ItemType.review:
			jumpToReviewSite ();
			break;
		default:
			break;
		}
		// Runs for every type, failures included.
		hero.GetComponent<heroController> ().useItem ();
		//失敗したフラグが返る
		return (int)sf;
	}

	//アイテムを投げる
	public void materializeToThrow(Item item){
		GameObject collider = Instantiate(itemCollider,hero.transform.position+(Vector3.up*0.2f),Quaternion.identity)as GameObject;
		// Loads all sprites from the icons/icon sheet on each throw and picks the one named
		// item.Image; with no match, Array.Find returns null.
		Sprite[] sp = Resources.LoadAll<Sprite>("icons/icon");
		//アイテムのImage(画像の名前)と一致するスプライトを抽出して表示させる。
		collider.GetComponent<SpriteRenderer> ().sprite = System.Array.Find (sp, sprite => sprite.name.Equals (item.Image));  
		//アイテムが小さくて投げているのが分かりやすくなるように。
		collider.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
	}

	public void healHp(int num){
		sp.playHealSound();
		bm.setLogText ("体力が " + num + " 回復した。");
		hero.GetComponent<heroController> ().healHp (num);
	}

	public void giveFood(int num){
		sp.playFoodSound();
		bm.setLogText ("おなかが " + num + " 回復した。");
		hero.GetComponent<heroController> ().giveFood(num);
	}

	public void readDmgBook(int atkh,string name){
		sp.playBookSound();
		bm.setLogText (name+" を読んだ。");
		bm.damageAllEnemies (atkh);
	}

	public bool readAtkUpBook(int l,int h){
		sp.playPowerUpSound();
		// h+1 makes h reachable, because the int overload excludes the upper bound: l 1, h 3 gives
		// 1 to 3. A false result becomes weaponBookFailed.
		return em.lvUpWeapon(Random.Range(l,h+1));
	}

	public bool readDefUpBook(int l,int h){
		sp.playPowerUpSound();
		return em.lvUpShield(Random.Range(l,h+1));
	}


	//剣を振る。魔法杖によって名前とエフェクトを変える
	public void swingWand(int atkl,int atkh,int type,string name,string fx){
		GameObject swordfx;
		Sprite sprite;
		// type is the item's Exp: 1, 2 and 3 select the fire, thunder and ice effects, and fx
		// names a sprite under fxs.
		switch(type){
		case 1:
			sp.playFireSound();
			swordfx = Instantiate(wandFireFx,hero.transform.position+(Vector3.up*0.2f),Quaternion.identity)as GameObject;
			sprite = Resources.Load<Sprite>("fxs/"+fx);
			//子スプライトのスプライトを変更する
			swordfx.GetComponentInChildren<SpriteRenderer>().sprite = sprite;
			swordfx.GetComponent<damageItemFx> ().setDamage(atkl, atkh,1);
			break;
		case 2:
			sp.playThunderSound();
			//雷は出現位置を少し右にする
			swordfx = Instantiate(wandThunderFx,hero.transform.position+(Vector3.up*0.2f)+(Vector3.right)
			                      ,Quaternion.identity)as GameObject;
			// Apart from the sprite named wandThunderFx3, thunder is flipped vertically half the
			// time by a y scale of -1.
			sprite = Resources.Load<Sprite>("fxs/"+fx);
			//雷の一番最後以外は向きを2種類に
			if(fx != "wandThunderFx3"){
				//子スプライトのフリップY
				swordfx.transform.localScale = new Vector3(1f,(Random.value>0.5f?1f:-1f),1f);
			}
			//子スプライトのスプライトを変更する
			swordfx.GetComponentInChildren<SpriteRenderer>().sprite = sprite;
			swordfx.GetComponent<damageItemFx> ().setDamage(atkl, atkh,2);
			break;
		case 3:
			sp.playIceSound();
			// Ice spawns seven effects, each offset randomly 0.1 to 0.3 up and 0 to 0.3 right, and
			// each given the same damage range.
			for(int i=0;i<7;i++){
				swordfx = Instantiate(wandIceFx,hero.transform.position
				                      +(Vector3.up*Random.Range(0.1f,0.3f))+(Vector3.right*Random.Range(0f,0.3f))
				                      ,Quaternion.identity)as GameObject;
				sprite = Resources.Load<Sprite>("fxs/"+fx);
				//子スプライトのスプライトを変更する
				swordfx.GetComponentInChildren<SpriteRenderer>().sprite = sprite;
				swordfx.GetComponent<damageItemFx> ().setDamage(atkl, atkh,3);
			}
			break;
		default:
			// Unknown types spawn the plain wand effect without setting any damage.
			swordfx = Instantiate(wandFx,hero.transform.position+(Vector3.up*0.2f),Quaternion.identity)as GameObject;
			Debug.Log ("something is wrong in itemMaterializer swingWand method");
			break;
		}
		bm.setLogText (name+" を振った。");
	}

	//矢を放つ
	public void shootArrow(int atkl,int atkh){
		sp.playArrowSound();
		GameObject arrow = Instantiate(arrowFx,hero.transform.position+(Vector3.up*Random.Range(0.1f,0.3f)),Quaternion.identity)as GameObject;
		arrow.GetComponent<damageItemFx> ().setDamage(atkl,atkh,0);
	}

	public void throwItem(int num){

	}

	//広告を見せる
	public bool showAd(int size){
		// Rewards scale with bestFloorNum. Size 1 gives 50 coins per floor and 25 stones, size 2
		// gives 75 and 50, size 3 gives 100 and 100, and other sizes keep the size-1 values. For
		// example, best floor 10 with size 2 gives 750 coins and 50 stones.
		int coin = gm.bestFloorNum * 50;
		int stone = 25;
		if (size == 1) {
			coin = gm.bestFloorNum * 50;
			stone = 25;
		} else if (size == 2) {
			coin = gm.bestFloorNum * 75;
			stone = 50;
		} else if (size == 3) {
			coin = gm.bestFloorNum * 100;
			stone = 100;
		}
		// adManager's bool decides success; false becomes adFailed in materializeToUtilize.
		return am.showAd (coin, stone);
	}

	//広告試聴完了時にadManagerから呼ばれるメソッド
	//お金と石を配布する。
	public void adDone(int coin,int stone){
		// Grants the amounts chosen in showAd and shows them in a message.
		hm.giveCoin (coin);
		gm.addStone (stone,false);
		gm.showMessageBox (coin + "Gとクリスタル" + stone + "個を入手しました。");		
	}

	//レビューを取りにジャンプ。感想の催促を記述する場が無いため仕方ない。
	public void jumpToReviewSite(){
		// The reward is granted before the store page opens.
		hm.giveCoin (20000);
		gm.addStone (100,false);
		gm.setReviewFlg (true);
		Application.OpenURL("https://play.google.com/store/apps/details?id=jp.blogspot.torveria.quickrogue");
		// Invoke finds reviewDone by its name string, so renaming the method breaks this delayed
		// message.
		Invoke ("reviewDone",2f);
	}

	public void reviewDone(){
		gm.showMessageBox ("20000Gとクリスタル100個を入手しました。");
	}
}
