/*
 * A player attack projectile that moves along dir every frame, can fade out over lifetime, and
 * hurts enemies it touches. setDamage must run before a hit, because it supplies the damage range
 * and the sound kind. The kind also picks the damage type: kinds 1 to 3 deal damage that ignores
 * defence, scaled by the current floor, and any other kind deals normal damage.
 */
using UnityEngine;

public class damageItemFx : MonoBehaviour {

    public Vector3 dir = Vector3.right;
    public int sound;
    public float speed = 2;
    public float lifetime;
    int damageLow;
    int damageHigh;
    soundPlayer sp;
    gameManager gm;
    heroManager hm;

    // Use this for initialization
    void Start () {
        sp = soundPlayer.Instance;
        gm = gameManager.Instance;
        hm = heroManager.Instance;

        // A lifetime of zero or less skips the fade timer.
        if (lifetime > 0) {
            destroyAfterLifetime();
        }
    }
	
	// Update is called once per frame
	void Update () {
        this.transform.Translate(dir * speed * Time.deltaTime);
    }

    /// <summary>
    /// atkl and atkh are inclusive bounds, and s selects both the sound and the damage branch
    /// below.
    /// </summary>
    public void setDamage(int atkl, int atkh, int s)
    {
        damageLow = atkl;
        damageHigh = atkh;
        this.sound = s;
    }

    public void OnTriggerEnter2D(Collider2D obj)
    {
        if (obj.gameObject.tag == "enemy")
        {
            enemyController ec = obj.GetComponent<enemyController>();
            int currentFloor = gm.getFloor();

            // Random.Range with ints excludes its upper bound, so the +1 makes the high end
            // reachable. With atkl 2, atkh 4 on floor 3, each roll falls between 6 and 12.
            switch (this.sound) {
                case 1:
                    sp.playFireSound();
                    // While this equipped flag is set, two extra reduced hits land before the main
                    // hit.
                    if (hm.AA[10].isEquiped) {
                        ec.decreaseHpMulitHit(0, Random.Range(damageLow * currentFloor,(damageHigh * currentFloor) + 1));
                        ec.decreaseHpMulitHit(0, Random.Range(damageLow * currentFloor, (damageHigh * currentFloor) + 1));
                    }
                    obj.gameObject.GetComponent<enemyController>().decreaseHp(0, Random.Range(damageLow * currentFloor, (damageHigh * currentFloor) + 1));
                    Destroy(this.gameObject);
                    break;
                // Kind 2 plays no sound and is not destroyed, so it can go on to hit further
                // enemies.
                case 2:
                    if (hm.AA[10].isEquiped) {
                        ec.decreaseHpMulitHit(0, Random.Range(damageLow * currentFloor, (damageHigh * currentFloor) + 1));
                        ec.decreaseHpMulitHit(0, Random.Range(damageLow * currentFloor, (damageHigh * currentFloor) + 1));
                    }
                    ec.decreaseHp(0, Random.Range(damageLow * currentFloor, (damageHigh * currentFloor) + 1));
                    break;
                case 3:
                    sp.playIceHitSound();
                    if (hm.AA[10].isEquiped) {
                        ec.decreaseHpMulitHit(0, Random.Range(damageLow * currentFloor, (damageHigh * currentFloor) + 1));
                        ec.decreaseHpMulitHit(0, Random.Range(damageLow * currentFloor, (damageHigh * currentFloor) + 1));
                    }
                    ec.decreaseHp(0, Random.Range(damageLow * currentFloor, (damageHigh * currentFloor) + 1));
                    Destroy(this.gameObject);
                    break;
                default:
                    sp.playSwordSound();
                    if (hm.AA[10].isEquiped) {
                        // Normal damage is not scaled by floor and goes through the enemy's
                        // defence formula.
                        ec.decreaseHpMulitHit(Random.Range(damageLow, damageHigh + 1), 0);
                        ec.decreaseHpMulitHit(Random.Range(damageLow, damageHigh + 1), 0);
                    }
                    ec.decreaseHp(Random.Range(damageLow, damageHigh + 1), 0);
                    Destroy(this.gameObject);
                    break;
            }
        }
    }

    public void destroyAfterLifetime()
    {
        // iTween moves a value from 1 to 0 over lifetime, calling fadeOut at each step and
        // fadeOutDone at the end.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", this.lifetime,
                    "onupdate", "fadeOut", "oncomplete", "fadeOutDone"));
    }

    void fadeOut(float value)
    {
        Color newColor = Color.white;
        newColor.a = value;
        // Only alpha changes, and the tint is reset to white.
        this.GetComponentInChildren<SpriteRenderer>().color = newColor;
    }

    void fadeOutDone()
    {
        Destroy(this.gameObject);
    }

    }
