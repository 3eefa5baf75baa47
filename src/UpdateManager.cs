/*
 * Language and address handling for an activation flow. setLanguage stores the chosen language in
 * PlayerPrefs, loads its strings from a bundled XML resource into locale, and moves _state to
 * WAITING_KEY_INPUT_VALIDATION. getShortLangStr maps the chosen name to a short code.
 * GetReturnUpdateAddress reads a string from the native SerialKeyActivation library, which also
 * declares SK_CheckForUpdates taking language, connection, proxy and version arguments.
 */
using UnityEngine;

using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Runtime.InteropServices;

public class UpdateManager : MonoBehaviour {
	
	enum ActivationState
	{ 
	    SELECT_LANGUAGE,
	    ACTIVATION_INTRO,
		REGISTRATION,
		CHECK_SAVED_SERIAL_KEY,
		WAITING_KEY_INPUT_VALIDATION,
		WAITING_PHONE_ACCESS_KEY,
		CHECK_KEY_VALIDITY,
		ACTIVATION_IN_PROGRESS,
		ACTIVATION_RESULT,
		ACTIVATION_SUCCESS_CONTINUE
	}
	
	/// <summary>
	/// Key-to-text table for the selected language; every setLanguage call rebuilds it from
	/// scratch.
	/// </summary>
	private Dictionary<string, string> locale;
	private string selectedLang;
	
	[DllImport("SerialKeyActivation")]
	private static extern int SK_GetReturnUpdateAddress(StringBuilder strKey, int nKeySize);
	
	[DllImport("SerialKeyActivation")]
	private static extern void SK_CheckForUpdates ([MarshalAs(UnmanagedType.LPStr)] string pszLanguageID,
	int nConnectionType, [MarshalAs(UnmanagedType.LPStr)] string pszProxyServer,
	[MarshalAs(UnmanagedType.LPStr)] string pszProxyUsername, [MarshalAs(UnmanagedType.LPStr)] string pszProxyPassword,
	[MarshalAs(UnmanagedType.LPStr)] string pszVersion);
	
	private string GetReturnUpdateAddress()
	{
		// Buffer capacity and the size argument are both 128. A non-positive result yields an
		// empty string instead.
		StringBuilder url = new StringBuilder(128);
		if (SK_GetReturnUpdateAddress(url, 128) > 0) 
		{
			return url.ToString();
		}
		
		return string.Empty;
	}
	
	private ActivationState _state;
	
	private void setLanguage(string p_selectedLang)
	{
		selectedLang = p_selectedLang;
		PlayerPrefs.SetString("lang", selectedLang);
		locale = new Dictionary<string, string>();
		
			
		XmlDocument xmlDoc = new XmlDocument();
		// With a null resolver, the parser does not fetch external DTDs or entities.
		xmlDoc.XmlResolver = null;
		// Expects the loaded resource's ToString to return the XML text. If the resource is
		// missing, Load returns null and this line throws.
		xmlDoc.LoadXml(Resources.Load("XML/activation_languages_Transcripted").ToString()); 
		
		XmlNodeList langNode = xmlDoc.GetElementsByTagName("language");
		
		// The current culture is only logged and does not affect which strings load.
		CultureInfo ci = CultureInfo.CurrentCulture;
		
		UnityEngine.Debug.Log(ci.DisplayName);
			
		foreach (XmlNode node in langNode) 
		{
			string id = node.Attributes["id"].Value;
			// Only language elements whose id equals selectedLang contribute, so with no match
			// locale stays empty. A repeated k value makes Dictionary.Add throw before _state
			// changes.
			if (id == selectedLang)
			{
				XmlNodeList childrenNodes = node.SelectNodes("str");
				foreach (XmlNode child in childrenNodes)
				{
					locale.Add(child.Attributes["k"].Value, child.Attributes["v"].Value);
				}
			}
		}
		// The state advances even if no strings were found.
		_state = ActivationState.WAITING_KEY_INPUT_VALIDATION;
	}
	
	string getShortLangStr()
	{
		string shortLangStr = string.Empty;
		// Known full names become codes, such as English to ENG. Any other value, including one
		// that is already a code, passes through unchanged, and a null selectedLang returns null.
		switch(selectedLang)
		{
		case "English":
			{
				shortLangStr = "ENG";
				break;
			}
			
		case "French":
			{
				shortLangStr = "FR";
				break;
			}
			
		case "German":
			{
				shortLangStr = "DE";
				break;
			}
			
		case "Spanish":
			{
				shortLangStr = "ES";
				break;
			}
			
		case "Italian":
			{
				shortLangStr = "IT";
				break;
			}
			
		default:
			{
				shortLangStr = selectedLang;
				break;
			}
		}
		return shortLangStr;
	}
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
