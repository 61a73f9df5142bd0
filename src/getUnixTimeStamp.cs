/*
 * Debug overlay that draws the current UTC time, the start time and the whole seconds elapsed
 * since Start, refreshed every frame.
 */
using UnityEngine;
using System;

public class getUnixTimeStamp : MonoBehaviour {
	public DateTime oldTime;
	public DateTime nowTime;

	public TimeSpan  timeSpan;

	void Start () 
	{
		//必要であれば、DateTimeにタイムゾーンも一緒に載っけて持っておけばいい
		oldTime = DateTime.UtcNow;
	}

	void Update () {

		nowTime = DateTime.UtcNow;
		timeSpan = nowTime - oldTime;
	} 
	
	void OnGUI () {
		GUI.Label(new Rect(0,0,300,50),"nowTime:"+nowTime);
		GUI.Label(new Rect(0,50,300,50),"oldTime:"+oldTime);
		GUI.Label(new Rect(0,100,300,50),"timeSpan:"+(int)timeSpan.TotalSeconds);
    }
}
