/*
 * Runs each floor's battle field. Enemies, coins, boxes and stones are all created as children of
 * this object. fadeOutIn starts an iTween fade to black, and its completion callback, fadeOutDone
 * or restart, clears the children, refreshes the store, spawns the next enemies and fades back in.
 * Floors 100, 1000 and beyond 1000 get fixed event encounters instead of table-driven spawns.
 * Enemy and floor tables are loaded from Resources in Start, and the other managers are taken from
 * their singletons there.
 */
using UnityEngine;
using UnityEngine.UI;
using CielaSpike;

public class battleManager : MonoBehaviour {

    private static battleManager instance = null;
    public static battleManager Instance
    {
        get { return instance; }
    }

    soundPlayer sp;

    gameManager gm;

    storeManager sm;

    itemManager im;

    heroManager hm;

    enemyDatabase enemyDB;

    floorDatabase floorDB;

    public int floorLv = 10;

    public GameObject fadePanel;

    //ボックス
    public GameObject boxPrefab;

    //コイン
    public GameObject coinPrefab;

    //クリスタル
    public GameObject stonePrefab;

    //ログテキスト
    public Text logText;

    //敵
    public GameObject enemyPrefab;

    // Use this for initialization
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else {
            // Only this component is destroyed, not its GameObject, and Instance keeps pointing at
            // the first battleManager.
            Destroy(this);
        }
    }

    // Use this for initialization
    void Start () {
        gm = gameManager.Instance;
        sp = soundPlayer.Instance;
        sm = storeManager.Instance;
        im = itemManager.Instance;
        hm = heroManager.Instance;
        enemyDB = Resources.Load("Data/enemyT") as enemyDatabase;
        floorDB = Resources.Load("Data/floorT") as floorDatabase;
        // The int overload of Random.Range excludes the maximum, so between 1 and 10 regular
        // enemies spawn.
        spawnEnemies(Random.Range(1, 11));
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    //敵の出現
    void spawnEnemies(int num)
    {
        int lv = gm.getFloor();
        // With the default floorLv of 10, lv picks a floorDB row per ten floors: floor 35 gives
        // row 3. The row is capped at 100.
        lv = (lv / floorLv);
        if (lv >= 100) {
            lv = 100;
        }
        // On a boss floor the division is exact, so lv - 1 is used: floor 40 gives lv 4 and row 3,
        // the same row as floors 30 to 39. This branch needs a floor of at least floorLv, or the
        // row index is -1.
        if (gm.getFloor() % floorLv == 0)
        {
            spawnBossEnemy(floorDB.param[lv - 1].boss1, floorDB.param[lv - 1].boss2, 2.3f);
            for (int i = 0; i < num; i++)
            {
                // Adding 1 to high makes the table's upper enemy id reachable, because the int
                // Random.Range excludes its maximum.
                spawnEnemy(Random.Range(floorDB.param[lv - 1].low, floorDB.param[lv - 1].high + 1), Random.Range(-1.4f, 2.2f));
            }
        }
        else {
            for (int i = 0; i < num; i++)
            {
                spawnEnemy(Random.Range(floorDB.param[lv].low, floorDB.param[lv].high + 1), Random.Range(-1.4f, 2.2f));
            }
        }

        //ジャスバーの出現
        if (Random.value < 0.01f) {
            int itemCount = im.checkItemExist(360);
            itemCount += im.checkItemExist(362);
            itemCount += im.checkItemExist(363);
            if (itemCount < 3)
            {
                spawnChicken();
            }
            else {
                if (Random.value < 0.05f)
                {
                    spawnChicken();
                }
            }
        }
    }

    //敵の出現
    void spawnEnemy(int enemyId, float posX)
    {
        GameObject enemy = getEnemy(enemyId, false);
        enemy.transform.SetParent(transform);
        enemy.transform.position = new Vector3(posX, Random.Range(2.0f, 3.5f), Random.value);
    }

    //ボスキャラの出現
    void spawnBossEnemy(int id1, int id2, float posX)
    {
        int id;
        // id1 is chosen 70% of the time and id2 30%.
        if (Random.value < 0.7f)
        {
            id = id1;
        }
        else {
            id = id2;
        }
        GameObject enemy = getEnemy(id, true);
        enemy.transform.SetParent(transform);
        enemy.transform.position = new Vector3(posX, Random.Range(2.0f, 3.5f), 1.5f);
        // These size and attack values are applied after getEnemy has already set the table stats.
        enemy.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
        enemyController en = enemy.GetComponent<enemyController>();
        en.attackRange = 1.5f;
        en.attackLifetime = 0.5f;
    }

    //ジャスバーの出現
    public void spawnChicken()
    {
        int id = 405;
        // The id depends on the floor band: up to 300, 301 to 600, and above 600.
        if (gm.getFloor() <= 300)
        {
            id = 405;
        }
        else if (gm.getFloor() <= 600)
        {
            id = 408;
        }
        else {
            id = 409;
        }
        GameObject enemy = getEnemy(id, false);
        enemy.transform.SetParent(transform);
        enemy.transform.position = new Vector3(2.3f, Random.Range(2.0f, 3.5f), -0.1f);
    }

    //コインを出現させる
    public void spawnCoins(Vector2 pos,int num) {
        GameObject obj;

        for (int i = 0; i < num; i++)
        {
            obj = (GameObject)Instantiate(coinPrefab, pos, Quaternion.identity);
            obj.transform.SetParent(transform);
        }
    }

    //ボックスを出現させる
    public void spawnBox(Vector2 pos,int id)
    {
        GameObject obj = (GameObject)Instantiate(boxPrefab, pos, Quaternion.identity);
        obj.transform.SetParent(transform);
        obj.GetComponent<boxController>().Id = id;
    }
    //クリスタルを出現させる
    public void spawnStone(Vector2 pos, int num)
    {
        GameObject obj;

        for (int i = 0; i < num; i++)
        {
            obj = (GameObject)Instantiate(stonePrefab, pos, Quaternion.identity);
            obj.transform.SetParent(transform);
        }
    }

    //ログテキストの表示
    public void setLogText(string str)
    {
        // logText is declared as a Text, but its GameObject must also carry a logText component,
        // or GetComponent returns null here.
        logText.GetComponent<logText>().addText(str);
    }
    //ログテキストのリセット
    public void resetLogText()
    {
        logText.GetComponent<logText>().resetText();
    }


    //敵を生成する
    GameObject getEnemy(int id, bool boss)
    {
        GameObject enemy =
            (GameObject)Instantiate(enemyPrefab, Vector3.zero, Quaternion.identity);

        // The HP multiplier is half the floor's last digit: floor 23 gives 1.5 and floor 29 gives
        // 4.5. Floors ending in 0 use 5.0, and bosses always use 1.0. HP is rounded up, so a base
        // of 7 at 1.5 becomes 11.
        float num = (gm.getFloor() % 10) * 0.5f;
        if (num == 0)
        {
            num = 5.0f;
        }
        if (boss)
        {
            num = 1.0f;
        }
        // A bad id or a failed load is only logged. The enemy object is still returned and placed,
        // possibly without its status set.
        try
        {
            enemy.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("animator/" + enemyDB.param[id].img) as RuntimeAnimatorController;
            enemy.GetComponent<enemyController>().setStatus(enemyDB.param[id].id, enemyDB.param[id].name, enemyDB.param[id].img, enemyDB.param[id].lv, Mathf.CeilToInt(enemyDB.param[id].hp * num), enemyDB.param[id].exp, enemyDB.param[id].coin, enemyDB.param[id].pow, enemyDB.param[id].atk, enemyDB.param[id].def, enemyDB.param[id].atkf, enemyDB.param[id].drop, enemyDB.param[id].item1, enemyDB.param[id].item2, enemyDB.param[id].item3, boss);
            if (boss)
            {
                enemy.GetComponent<enemyController>().spawnStatus();
            }
        }
        catch
        {
            Debug.Log("getEnemy error:" + id);
        }

        return enemy;
    }

    //敵を全て消す
    void destroyEnemies() {
        // Every child is destroyed, including coins, boxes and stones, because they share this
        // parent. Destroy takes effect at the end of the frame, so the loop still visits every
        // child.
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
    }

    //全ての敵にダメージを与える
    public void damageAllEnemies(int atkh) {
        int floor = gm.getFloor();
        foreach (Transform child in transform)
        {
            // Only children with an enemyController take damage, so drops are skipped.
            if (child.GetComponent<enemyController>())
            {
                enemyController ec = child.GetComponent<enemyController>();
                // Damage is atkh times the floor number: atkh 3 at floor 20 gives 60. When
                // hm.AA[10].isEquiped is set, two multi-hit calls of the same amount come before
                // the normal hit.
                if (hm.AA[10].isEquiped)
                {//アクセサリー効果
                    ec.decreaseHpMulitHit(0, (atkh * floor));
                    ec.decreaseHpMulitHit(0, (atkh * floor));
                }
                ec.decreaseHp(0, (atkh * floor));
            }
        }
    }

    //視界のフェードイン＆アウト
    public void fadeOutIn(bool b) {
        // Both branches fade to black over 0.5 seconds and differ only in the completion callback.
        // iTween finds fadeOut, fadeOutDone and restart by name, so these methods must keep their
        // names.
        if (b){//次の階層へ
            sp.playStairSound();
            iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.5f,
                "onupdate", "fadeOut",
            "oncomplete", "fadeOutDone"));
        }
        else {//リスポーン
            iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.5f,
                "onupdate", "fadeOut",
            "oncomplete", "restart"));
        }
    }

    //視界のフェードアウト
    void fadeOut(float value)
    {
        Color col = Color.black;
        col.a = value;
        fadePanel.GetComponent<Image>().color = col;
    }

    //視界のフェードアウト終了
    void fadeOutDone() {
        // The floor 100 event runs only while the review flag is unset. Moving on from floor 101
        // sets the flag, and later arrivals at 100 take the normal path.
        if (gm.floorNum == 100 && !gm.getReviewFlg())
        {
            eventFloor100();
        }
        else if (gm.floorNum == 1000)
        {
            // Floor 1000 advances to 1001 before the event. From then on, every descent from above
            // 1000 records the depth and replays the 1001 encounter without adding a floor.
            gm.addFloor(1);
            gm.setDeepestFloor();
            eventFloor1000();//1001階に行こうとする
        }
        else if (gm.floorNum > 1000)
        {
            gm.setDeepestFloor();
            eventFloor1001();//強制的に1001階に戻す
        }
        else {

            if (gm.floorNum >= 101 && !gm.getReviewFlg()) {
                gm.setReviewFlg(true);
            }
            // The floor is incremented before spawning, so spawnEnemies and getEnemy read the new
            // floor.
            gm.addFloor(1);

            //視点の変化
            destroyEnemies();
            setStoreItem();
            spawnEnemies(Random.Range(1, 11));

            //フェードイン
            iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f,
                "onupdate", "fadeIn"));
        }
    }

    //リスポーン
    void restart() {
        // Respawning does not change the floor here. restartGame runs first, then the same clear,
        // store refresh, spawn and fade-in sequence as a normal descent.
        gm.restartGame();
        resetLogText();
        destroyEnemies();
        setStoreItem();
        spawnEnemies(Random.Range(1, 11));
        //フェードイン
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f,
            "onupdate", "fadeIn"));
    }

    //視界のフェードイン
    void fadeIn(float value)
    {
        // This sets the same black panel alpha as fadeOut; iTween drives the value from 1 down to
        // 0.
        Color col = Color.black;
        col.a = value;
        fadePanel.GetComponent<Image>().color = col;
    }

    //お店用アイテムの入れ替え
    void setStoreItem() {
        sm.setStoreItem();
    }

    //100階に行こうとした時のイベント
    void eventFloor100() {
        destroyEnemies();
        spawnEnemy(410, -1.0f);
        spawnEnemy(411, 0.0f);
        spawnEnemy(412, 1.0f);
        spawnEnemy(413, 2.0f);
        // addFloor runs after spawning, so getEnemy still sees floor 100 and gives these enemies
        // the 5.0 HP multiplier.
        gm.addFloor(1);
        //フェードイン
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f,
            "onupdate", "fadeIn"));
    }

    //1000階に行こうとした時のイベント
    void eventFloor1000() {
        // This runs after addFloor, so the floor is 1001 and these enemies get the 0.5 HP
        // multiplier.
        destroyEnemies();
        spawnEnemy(414, -1.4f);
        spawnEnemy(416, 0.0f);
        spawnEnemy(417, 0.0f);
        spawnEnemy(418, 1.0f);
        spawnEnemy(419, 2.0f);
        //フェードイン
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f,
            "onupdate", "fadeIn"));
    }

    //1001階以降のイベント
    void eventFloor1001()
    {
        destroyEnemies();
        spawnEnemy(418, -1.0f);
        spawnEnemy(406, -0.5f);
        spawnEnemy(406, 0.0f);
        spawnEnemy(406, 0.5f);
        spawnEnemy(406, 1.0f);
        spawnEnemy(406, 1.5f);
        // Passing 407 twice makes the 70/30 boss choice always pick the same enemy.
        spawnBossEnemy(407, 407, 2.0f);

        //フェードイン
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f,
            "onupdate", "fadeIn"));
    }
}
