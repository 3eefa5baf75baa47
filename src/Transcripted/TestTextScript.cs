/*
 * Unity test component that loads a bitmap font and shows a string with non-ASCII punctuation in a
 * positioned text field. It logs each character's code point and advances the MovieClip manager
 * every frame.
 */
using UnityEngine;

using ZentaLix;
using ZentaLix.Display;

using ZentaLix.Display.GUI;

namespace Transcripted
{
class TestTextScript : MonoBehaviour
{
	FontData orathorFont;
	TextField myTF;

    // Use this for initialization
	void Start ()
	{
		orathorFont = new FontData();
		orathorFont.load("orathor_unicode_22");
		string str = "aaaa…aaaa’";
		
		myTF = new TextField();
		myTF.init("myTF",200,50,Vector2.zero);
		myTF.setFont(orathorFont);
		myTF.text = str;
	
		char c;
	
		// Logs the numeric code of every character, so the values the font has to map can be
		// checked.
		foreach(char chunk in str)
		{
			c = chunk;
			Debug.Log(c+" : "+(int) c);
		}
		
		UIDisplayList.addChild(myTF);
		
		myTF.x = 200;
		myTF.y = 50;
	
	}
	
    // Update is called once per frame
	void Update ()
	{
		MCManager.update(Time.deltaTime);
	}
}
}
