/*
 * Shows a boss's name and HP bar. enemyController fills it through setStatus and pushes HP to it
 * every frame, and the panel destroys itself when HP reaches zero or the tracked boss object is
 * gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class bossStatus : MonoBehaviour {

    public Text bossNameText;
    public Slider bossHpSlider;
    private GameObject bossObject;

    void Start () {
	
	}
    
	void Update () {
        // A destroyed Unity object compares equal to null here.
        if (bossObject == null)
        {
            Destroy(this.gameObject);
        }
	}

    public void setStatus(GameObject obj, string name, int max, int current)
    {
        bossObject = obj;
        bossNameText.text = name;
        bossHpSlider.minValue = 0;
        bossHpSlider.maxValue = max;
        bossHpSlider.value = current;
    }
    public void updateCurrentHp(int current)
    {
        bossHpSlider.value = current;
        if (current <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
