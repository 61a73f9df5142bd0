/*
 * Plays game sound effects through one AudioSource exposed as a singleton, and handles muting:
 * playSound sets the source volume to 0.2 or 0 and syncs the sound flag and UI toggle. Most
 * effects use PlayOneShot so they overlap whatever is already playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class soundPlayer : MonoBehaviour {
	
	//サウンド情報
	public AudioClip swordSound;
	public AudioClip stairSound;
	public AudioClip coinSound;
	public AudioClip boxSound;
	public AudioClip healSound;
	public AudioClip foodSound;
	public AudioClip fireSound;
	public AudioClip iceSound;
	public AudioClip thunderSound;
	public AudioClip bookSound;
	public AudioClip arrowSound;
	public AudioClip powerUpSound;
	
	public bool sound = true; 
	public Toggle soundToggle;
	
	AudioSource audioSource;
	
	//シングルトン設定
	private static soundPlayer instance = null;
	public static soundPlayer Instance{
		get{return instance;}
	}
	
	//Awakeでシングルトン構成
	void Awake(){
		// The first instance to wake becomes the shared one.
		if(instance == null){
			instance = this;
		}else{
			// Removes only this component, not its GameObject.
			Destroy(this);
		}
		
		audioSource = GetComponent<AudioSource>();
	}
	
	// Use this for initialization
	void Start () {
		// Applies the inspector value of sound at startup, so the volume and toggle match it from
		// the first frame.
		playSound(sound);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void playSwordSound(){
		audioSource.PlayOneShot(swordSound);
	}

	public void playStairSound(){
		audioSource.PlayOneShot(stairSound);
	}

	public void playCoinSound(){
		// When idle the coin clip plays at full source volume; while something is playing it is
		// layered at 0.1 scale instead.
		audioSource.clip  = coinSound;
		if(!audioSource.isPlaying){
			audioSource.Play();
		}else{
			// volumeScale multiplies the source volume: with sound on (0.2) this plays at 0.02.
			audioSource.PlayOneShot(coinSound,0.1f);
		}
	}

	public void playBoxSound()
	{
		audioSource.PlayOneShot(boxSound);
	}

	public void playHealSound()
	{
		audioSource.PlayOneShot(healSound);
	}
	
	public void playFoodSound()
	{
		audioSource.PlayOneShot(foodSound);
	}
	
	public void playFireSound()
	{
		audioSource.PlayOneShot(fireSound);
	}
	
	public void playIceSound()
	{
		audioSource.PlayOneShot(iceSound);
	}

	public void playIceHitSound()
	{
		// Same clip as playIceSound at 0.2 scale, so hits sound quieter than the cast.
		audioSource.PlayOneShot(iceSound,0.2f);
	}
	
	public void playThunderSound()
	{
		audioSource.PlayOneShot(thunderSound);
	}

	public void playBookSound()
	{
		audioSource.PlayOneShot(bookSound);
	}

	public void playArrowSound()
	{
		audioSource.PlayOneShot(arrowSound);
	}
	
	public void playPowerUpSound()
	{
		audioSource.PlayOneShot(powerUpSound);
	}

	//サウンドのオンオフ
	public void playSound(bool b){

        // Muting sets volume to 0 rather than stopping the source, so calls keep playing silently.
        if (b == true )
		{
			audioSource.volume = 0.2f;
			sound = true;
			soundToggle.isOn = true;
        }
		else
		{
			audioSource.volume = 0f;
			sound = false;
			soundToggle.isOn = false;
		}

	}
}
