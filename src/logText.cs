/*
 * Keeps a log in a UI Text. In typewriter mode targetText holds the full log and textIndex how
 * many characters are shown, and each physics step reveals textSpeed more; otherwise addText
 * writes straight to the Text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class logText : MonoBehaviour
{
	private Text thisText;
	
	private int textIndex;
	private string targetText;
	
	public int textSpeed = 1;
	public int maxTextLength = 100;
	public bool typewriterMode;
	
	// Use this for initialization
	void Start ()
	{
		thisText = GetComponent<Text>();
		targetText= thisText.text;
		textIndex = thisText.text.Length;
	}
	
	void FixedUpdate ()
	{
		if(typewriterMode){
		for (int i = 0; i<textSpeed; i++) {
			checkTextUpdate();
		}
		}
	}
	
	void checkTextUpdate(){
		if(targetText.Length>textIndex){
			textIndex++;
			thisText.text =targetText.Substring(0,textIndex);
		}
		
		// Over maxTextLength the oldest characters are dropped and the rest shown at once; with
		// 100, a 130-character log loses its first 30.
		if (targetText.Length > maxTextLength) {
			targetText = targetText.Remove(0, targetText.Length-maxTextLength);
			thisText.text = targetText;
			textIndex = targetText.Length;
		}
	}
	
	public void addText(string str){
		if (typewriterMode) {
			// Everything queued so far is shown at once, so only the new line types out.
			textIndex = targetText.Length;
			targetText = targetText + "\n" + str;
		} else {
			thisText.text = thisText.text + "\n" + str;
		}
	}
	
	public void resetText(){
		thisText.text = string.Empty;
		targetText= thisText.text;
		textIndex = thisText.text.Length;
	}
}
