/*
 * Keeps a single background-music player alive and starts it at zero volume. Start applies the
 * saved sound flag, and the clip begins half a second later. playBgm keeps the volume, the sound
 * flag and the on-screen toggle in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class bgmPlayer : MonoBehaviour {

    private static bgmPlayer instance = null;
    public static bgmPlayer Instance
    {
        get
        {
            return instance;
        }
    }

    public Toggle soundToggle;
    private AudioSource audioSource;

    public bool sound = true;
    public bool dontDestroyEnabled = true;

    void Awake()
    {
        // Any later copy destroys itself, so only the first registered instance plays music.
        if (instance != null && instance != this) {
            Destroy(this.gameObject);
            return;
        } else {
            instance = this;
        }

        audioSource = GetComponent<AudioSource>();
        audioSource.volume = 0;

    }

    void Start () {
        playBgm(sound);
        Invoke("startBgm", 0.5f);
    }

    public void playBgm(bool b)
    {
        if(b) {
            audioSource.volume = 0.2f;
            sound = true;
            soundToggle.isOn = true;
        } else {
            audioSource.volume = 0;
            sound = false;
            soundToggle.isOn = false;
        }
    }

    public void startBgm()
    {
        audioSource.Play();
    }
}
