/*
 * Unity test component with a nickname field and a send button. Pressing the button starts a
 * coroutine that posts a random score, the nickname and an MD5-based key to a highscore endpoint,
 * then logs the reply or the error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using ZentaLix;
using ZentaLix.Display;

namespace Transcripted
{
	
class TestRemote : MonoBehaviour
{
	string nickname = "";
	
	string highscore_url;
	int score;
	
	// Use this for initialization
	void Start ()
	{
		highscore_url = "http://highscores.example/unityAssets/highscores.php";
		
		// DEBUG : Generates a random score for the sake of example
		score = (int)(UnityEngine.Random.value * 10000);
	}
	
	void OnGUI ()
	{
		// The field holds at most 25 characters. Immediate-mode GUI keeps no state of its own, so
		// the returned text is stored back into nickname on every OnGUI call.
		nickname = UnityEngine.GUI.TextField (new Rect (10, 10, 200, 20), nickname, 25);
		
		if (UnityEngine.GUI.Button (new Rect (10, 40, 100, 30), "send"))
		{
			if (Debug.isDebugBuild)
				Debug.Log("sending score...");
			StartCoroutine(sendScore());
		}
	}
	
	/// <summary>
	/// Returns the MD5 of the UTF-8 bytes as lowercase hex with two digits per byte, so the result
	/// is always 32 characters long.
	/// </summary>
	string HashString (string Value)
	{
     	System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider ();
     	byte[] data = System.Text.Encoding.UTF8.GetBytes (Value);
     	data = x.ComputeHash (data);
     	string ret = "";
     	for (int i = 0; i < data.Length; i++)
        		ret += data [i].ToString ("x2").ToLower ();
     	return ret;
 	}
 	
	IEnumerator sendScore ()
	{
		// Create a download object
		
		WWWForm form = new WWWForm();
		form.AddField( "req", "newhs" );
		form.AddField( "score", score );
		form.AddField( "nickname", nickname );
	    form.AddField( "cookie", "todo" );
	 	form.AddField( "key", HashString(nickname+"SCORE_SALT_PLACEHOLDER"+score) );
       
		WWW download = new WWW(highscore_url, form);
	
		// Wait for download to complete
		yield return download;
	
		if (download.error != null)
		{
			print("Error downloading: " + download.error);
		}
		else
		{
			if (Debug.isDebugBuild)
				Debug.Log(download.text);
		}
	}
}

}
