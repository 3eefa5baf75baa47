/*
 * Startup script. Awake switches to full screen at the display's current resolution. Start
 * initialises the Steam wrapper, maps the reported language to a two-letter code in
 * SteamLanguage.lang, clears SteamLanguage.isWaitingResponse and loads the Main scene. Failure or
 * any exception still clears the flag and loads Main.
 */
using UnityEngine;
using System.Runtime.InteropServices;

using Transcripted.steam;
using Transcripted;

public class MySteamPlugin : MonoBehaviour {

	[DllImport("SteamWrapperPlugin")]
	private static extern int InitSteam();
	
	[DllImport("SteamWrapperPlugin")]
	private static extern void ShutdownSteam();
	
	[DllImport("SteamWrapperPlugin")]
	private static extern string CurrentLanguage();
	
	[DllImport("SteamWrapperPlugin")]
	private static extern string AvailableGameLanguages();
	
	void Awake()
	{
		Resolution currentRes = Screen.currentResolution;
		// Passing true as the last argument requests full screen at the desktop resolution.
		Screen.SetResolution(currentRes.width, Screen.currentResolution.height, true);
	}
	// Use this for initialization
	void Start () 
	{
		try
		{
			Debug.Log("InitSteam() : ");
			int result = InitSteam();
			Debug.Log(result);
			// A result of 4 or less counts as failure and is routed to the catch block by the
			// throw below.
			if(result > 4)
			{
				Debug.Log("CurrentLanguage()");
				string lang = CurrentLanguage();
				Debug.Log(lang);
				
				
				Debug.Log("AvailableGameLanguages()");
				Debug.Log(AvailableGameLanguages());
				Debug.Log("ShutdownSteam() done");
				// Any unlisted name falls back to "EN", the same as "english"; "german" maps to
				// "GE".
				switch(lang)
				{
				case "english":
					{
						SteamLanguage.lang = "EN";
						break;
					}
					
				case "german":
					{
						SteamLanguage.lang = "GE";
						break;
					}
					
				case "french":
					{
						SteamLanguage.lang = "FR";
						break;
					}
					
				case "spanish":
					{
						SteamLanguage.lang = "SP";
						break;
					}
					
				case "italian":
					{
						SteamLanguage.lang = "IT";
						break;
					}
					
				case "czech":
					{
						SteamLanguage.lang = "CZ";
						break;
					}
					
				case "polish":
					{
						SteamLanguage.lang = "PL";
						break;
					}
					
				case "russian":
					{
						SteamLanguage.lang = "RU";
						break;
					}
					
				default:
					{
						SteamLanguage.lang = "EN";
						break;
					}
				}
				
				SteamLanguage.isWaitingResponse = false;
				Application.LoadLevel("Main");
			}
			else
			{
				throw new System.Exception("Can't initialize steam API");
			}
			
		}
		catch (System.Exception e)
		{
			// Mirrors the success path, but lang is not assigned, so SteamLanguage.lang keeps
			// whatever value it already held.
			SteamLanguage.isWaitingResponse = false;
			Application.LoadLevel("Main");
			Debug.LogError(e.Message);
		}
	}
}
