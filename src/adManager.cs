/*
 * Initializes Unity Ads in Awake when the platform supports ads. On request it shows a video ad,
 * and it credits coin and stone through itemMaterializer.adDone only when the ad plays to the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class adManager : MonoBehaviour {

    public itemMaterializer imt;

	// Use this for initialization
	void Awake () {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_GAME_ID", false);
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }
	
    //動画広告の表示
    public bool showAd(int coin,int stone) {
        bool successFlg = true;
        // The returned flag reports only whether an ad was ready: false when none was, true once
        // Show has been called.
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions();
            options.resultCallback = result =>
            {
                Debug.Log(result.ToString());
                // Only a watched ad pays; skipped or failed ones don't.
                if (result == ShowResult.Finished) imt.adDone(coin, stone);
                successFlg = true;
            };
            Advertisement.Show(null,options);
        }
        else {
            Debug.Log("ad failed");
            successFlg = false;
        }
        return successFlg;
    }
}
