/*
 * Runs a licence activation wizard that gates entry to the "Main" scene, driven by one state value
 * that Update advances through checks of the native serial-key library while OnGUI draws the
 * screen for the same state. Awake prepares storage, initialises the native library and shrinks
 * the window. Start then begins at the saved-key check. From there the flow picks a language and
 * loads its strings, takes a serial key, activates it by internet or by a phone access key, and
 * polls for updates. Finally it restores the stored resolution and loads "Main". Most results from
 * the native side are polled once per frame rather than returned directly, so transitions happen
 * over several frames.
 */
using UnityEngine;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using Transcripted.dormefen;



/// <summary>
/// Window size and padding used both to resize the player in Awake and to place every control
/// through tlx and tly, so changing them moves the whole layout.
/// </summary>
public class ActivationManager : MonoBehaviour {
	private const int winWidth = 800;
	private const int winHeight = 600;
	private const int winPad = 40;
#region DLL IMPORTS
	/// <summary>
	/// Native entry points; calls that return int are read by the wrappers and state checks as
	/// success when the value is greater than zero. Calls that fill a StringBuilder write at most
	/// the size passed with it.
	/// </summary>
	[DllImport ("SerialKeyActivation")]
	private static extern void SK_Initialize(int nStorageType, [MarshalAs (UnmanagedType.LPStr)] string pszStorageParam, long qwSerialChecksum, long qwSerialChecksumProfessional, [MarshalAs (UnmanagedType.LPStr)] string pszGraphicCard, int dwGraphicVendorId, int dwGraphicDeviceId, int dwGraphicSubSysId, int dwGraphicRevision, [MarshalAs (UnmanagedType.LPStr)]string pszSoundCard, int bUseCPU, int bUseMemorySize, int bUseGraphicCard, int bUseSoundCard);

	/// <summary>
	/// The second argument, by its parameter name, controls whether the key is persisted; the code
	/// passes 0 while only checking a key and 1 once activation has succeeded.
	/// </summary>
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_EnterSerialKey([MarshalAs (UnmanagedType.LPStr)] string pszSerialKey, int bWriteToStorage);

	[DllImport ("SerialKeyActivation")]
	private static extern int SK_TestSerialKey([MarshalAs (UnmanagedType.LPStr)] string pszSerialKey);

	[DllImport ("SerialKeyActivation")]
	private static extern int SK_IsEnteredSerialKey();

	[DllImport ("SerialKeyActivation")]
	private static extern int SK_IsEnteredNormalSerialKey();
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_IsEnteredProfessionalSerialKey();
	/// <summary>
	/// Receives the stored serial into the buffer; a return of zero or less is turned into an empty
	/// string by ReadSerialKey.
	/// </summary>
	[DllImport ("SerialKeyActivation")]
	private static extern long SK_GetSerialKey();
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_ReadSerialKey(StringBuilder strKey, int nKeySize);
	[DllImport ("SerialKeyActivation")]
	private static extern void SK_CreateAccessKeyForTest(StringBuilder strKey, int nKeySize);
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_IsActivated();
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_IsActivatedNormal();
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_IsActivatedProfessional();
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_IsRegistered();
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_HaveWritenAccessKey();
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_ReadAccessKey(StringBuilder strKey, int nKeySize);
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_EnterAccessKey([MarshalAs (UnmanagedType.LPStr)]string pszKey);
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_CreateActivationKey(StringBuilder strKey, int nKeySize);
	[DllImport ("SerialKeyActivation")]
	private static extern void SK_AddDashToActivationKey(StringBuilder strKey, int nKeySize, [MarshalAs (UnmanagedType.LPStr)] string pszDash);
	[DllImport ("SerialKeyActivation")]
	private static extern void SK_Uninitialize();
	/// <summary>
	/// Polled every frame during activation and during the update check; the int it returns is cast
	/// straight to ActivationResult, so the enum's member order must match the codes it returns.
	/// </summary>
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_GetActivationCallbackResult();
	[DllImport ("SerialKeyActivation")]
	private static extern void BreakActivationByInternet();
	/// <summary>
	/// Starts an internet activation whose outcome arrives later through
	/// SK_GetActivationCallbackResult rather than as a return value.
	/// </summary>
	[DllImport ("SerialKeyActivation")]
	private static extern void SK_ActivateByInternet([MarshalAs (UnmanagedType.LPStr)]string pszLanguageID, int nConnectionType, [MarshalAs (UnmanagedType.LPStr)]string pszProxyServer, [MarshalAs (UnmanagedType.LPStr)]string pszProxyUsername, [MarshalAs (UnmanagedType.LPStr)]string pszProxyPassword, [MarshalAs (UnmanagedType.LPStr)]string pszFirstName, [MarshalAs (UnmanagedType.LPStr)]string pszLastName, [MarshalAs (UnmanagedType.LPStr)]string pszAddress, [MarshalAs (UnmanagedType.LPStr)]string pszAddress2, [MarshalAs (UnmanagedType.LPStr)]string pszZIP, [MarshalAs (UnmanagedType.LPStr)]string pszCity, [MarshalAs (UnmanagedType.LPStr)]string pszCountryState, [MarshalAs (UnmanagedType.LPStr)]string pszCountry, [MarshalAs (UnmanagedType.LPStr)]string pszBirthDate, [MarshalAs (UnmanagedType.LPStr)]string pszGender, [MarshalAs (UnmanagedType.LPStr)]string pszEmail, [MarshalAs (UnmanagedType.LPStr)]string pszPhone, [MarshalAs (UnmanagedType.LPStr)]string pszFax, [MarshalAs (UnmanagedType.LPStr)]string pszCPU, [MarshalAs (UnmanagedType.LPStr)]string pszRAM, [MarshalAs (UnmanagedType.LPStr)]string pszGraphicCard, [MarshalAs (UnmanagedType.LPStr)]string pszSoundCard, [MarshalAs (UnmanagedType.LPStr)]string pszOperatingSystem, [MarshalAs (UnmanagedType.LPStr)]string pszCompany);
	[DllImport ("SerialKeyActivation")]
	private static extern int SK_GetReturnUpdateAddress(StringBuilder strKey, int nKeySize);
	/// <summary>
	/// Starts an update check whose outcome is also read later through
	/// SK_GetActivationCallbackResult.
	/// </summary>
	[DllImport ("SerialKeyActivation")]
	private static extern void SK_CheckForUpdates([MarshalAs (UnmanagedType.LPStr)]string pszLanguageID, int nConnectionType, [MarshalAs (UnmanagedType.LPStr)]string pszProxyServer, [MarshalAs (UnmanagedType.LPStr)]string pszProxyUsername, [MarshalAs (UnmanagedType.LPStr)]string pszProxyPassword, [MarshalAs (UnmanagedType.LPStr)]string pszVersion);
#endregion

#region Private Fields

	/// <summary>
	/// Localised strings for the chosen language, keyed by ids such as "IDS_CONTINUE"; filled only
	/// by setLanguage, and every display method indexes it directly, so a missing id makes the
	/// Dictionary indexer throw.
	/// </summary>
	private Dictionary<string,string> locale;
	/// <summary>
	/// Full language name such as "English", as matched by the XML "id" attribute and mapped to
	/// short codes by getShortLangStr.
	/// </summary>
	private string selectedLang;

	/// <summary>
	/// Current wizard step read by both Update and OnGUI; _nextState holds where the registration
	/// form continues to once its fields are valid.
	/// </summary>
	private ActivationState _state;
	private ActivationState _nextState;
	private ActivationResult activationResult;
	/// <summary>
	/// Serial read from storage when one was found at start-up; it is then checked again in
	/// check_key_validity.
	/// </summary>
	private string key;
	/// <summary>
	/// Set when a stored serial was found or once an activation succeeded; check_activation_result
	/// uses it to tell a returning user, who goes straight to the update check, from a first
	/// activation, which persists the key and shows the success screen.
	/// </summary>
	private bool _isActivated;
	/// <summary>
	/// Drives the registration toggle on the intro screen; set to true when no serial is stored.
	/// </summary>
	private bool _needToRegister;

	/// <summary>
	/// _currentInputPhoneAccessCode is what the user types on the phone screen;
	/// _phoneActivationCode is the code generated by the native library and shown to them.
	/// </summary>
	private string _currentInputPhoneAccessCode;
	private string _phoneActivationCode;
	/// <summary>
	/// Set only when the update check reports a new update is available.
	/// </summary>
	private string updateAdress;
	private ActivationResult updateResult;

	/// <summary>
	/// Registration fields, cleared by initRegInfos, edited by the form, and passed to
	/// SK_ActivateByInternet by activate().
	/// </summary>
	private string _firstName;
	private string _name;
	private string _email;
	private string _adress1;
	private string _adress2;
	private string _zip;
	private string _city;
	private string _country;
	/// <summary>
	/// True after a Continue press on the registration form with a required field empty; it shows
	/// the red error label.
	/// </summary>
	private bool _regMissingField;

	private bool _isWrongPhoneAccessKey;

	/// <summary>
	/// Both paths are assigned only on the OSXPlayer platform in Awake.
	/// </summary>
	private string fileName; 
	private string dirName;

	private GUISkin defaultSkin;
	private GUISkin titleSkin;

	/// <summary>
	/// Serial text typed on the key entry screen; initialised to empty in Awake because its Length
	/// is read before any input.
	/// </summary>
	private string _currentInputKey;
#endregion

	/// <summary>
	/// Resolution captured in Awake before the window is shrunk, restored full screen when leaving
	/// for "Main".
	/// </summary>
	private Resolution storedResolution;

#region UI elements
	private Texture2D flag_fr;
	private Texture2D flag_en;
	private Texture2D flag_de;
	private Texture2D flag_es;
	private Texture2D flag_it;
	private Texture2D flag_cz;
	private Texture2D flag_pl;
	private Texture2D flag_ru;
	
	/// <summary>
	/// Panel width and height; 720 and 520 equal winWidth and winHeight minus twice winPad (800 -
	/// 80, 600 - 80).
	/// </summary>
	public int pw {
		get{return 720;}
	}
	
	public int ph {
		get{return 520;}
	}
	
	public int cx {
		get{return Screen.width/2;}
	}
	
	public int cy {
		get{return Screen.height/2;}
	}
	
	/// <summary>
	/// Top-left of the padded panel relative to a centred 800 by 600 area; in an 800-wide window
	/// tlx is 400 - 400 + 40 = 40, and tly is 300 - 300 + 40 = 40 in a 600-tall one.
	/// </summary>
	public int tlx {
		get{return Screen.width/2 - winWidth/2 + winPad;}
	}
	
	public int tly {
		get{return Screen.height/2 - winHeight/2 + winPad;}
	}
#endregion

#region DLL functions wraps
	/// <summary>
	/// Each wrapper below uses a 128-character buffer matching the size passed to the native call.
	/// The wrappers that check a return value map any result of zero or less to an empty string.
	/// </summary>
	private string ReadSerialKey()
	{
		StringBuilder strBuffer = new StringBuilder(128);

		if (SK_ReadSerialKey(strBuffer, 128) > 0) return strBuffer.ToString();

		return string.Empty;

	}

	/// <summary>
	/// The return value is not checked here, so whatever the native call leaves in the buffer is
	/// returned.
	/// </summary>
	private string GetAccessKeyForTest()
	{
		StringBuilder strKey = new StringBuilder(128);
		
		SK_CreateAccessKeyForTest(strKey, 128);

		return strKey.ToString();

	}

	private string ReadAccessKey()
	{
		StringBuilder strKey = new StringBuilder(128);

		if (SK_ReadAccessKey(strKey, 128) > 0) return strKey.ToString();
		else return string.Empty;
	}

	private string CreateActivationKey()
	{
		StringBuilder strKey = new StringBuilder(128);
		
		if (SK_CreateActivationKey(strKey, 128) > 0) return strKey.ToString();
		else return string.Empty;
	}

	/// <summary>
	/// The buffer is seeded with the input key and changed in place by the native call, which
	/// inserts the dash text; it runs on every OnGUI pass of the phone screen.
	/// </summary>
	private string AddDashToActivationKey(string strKeyIn, string strDashChar)
	{		
		StringBuilder strKey = new StringBuilder(strKeyIn, 128);

		SK_AddDashToActivationKey(strKey, 128, strDashChar);
		
		return strKey.ToString();
	}

	private string GetReturnUpdateAddress()
	{
		StringBuilder strKey = new StringBuilder(128);
		
		if (SK_GetReturnUpdateAddress(strKey, 128) > 0) return strKey.ToString();
		else return string.Empty;
	}
#endregion

#region XML
	/// <summary>
	/// Overwrites fileName with the text of a bundled resource; Awake calls it only when the file
	/// does not yet exist.
	/// </summary>
	void writeXml()
	{
		Debug.Log ("WriteXML START => " + fileName);
		StreamWriter sw = new StreamWriter(fileName); 
		
		sw.Write(Resources.Load("transcripted_unitySerialConf").ToString()); 
		sw.Close(); 
		
		Debug.Log ("WriteXML END");
	}
#endregion

#region MONO METHODS
	/// <summary>
	/// Must run before any other call into the native library, because it calls SK_Initialize;
	/// OnApplicationQuit pairs it with SK_Uninitialize.
	/// </summary>
	void Awake()
	{
		RuntimePlatform platform = Application.platform;
		
		if (platform == RuntimePlatform.OSXPlayer)
		{
			// Builds a folder under the user's personal path and then replaces every "/Documents"
			// segment with "/Library", so a personal path ending in Documents ends up under
			// Library.
			dirName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Application Support/Transcripted";
			dirName = dirName.Replace ("/Documents", "/Library");

			if (!Directory.Exists(dirName)) {
				Directory.CreateDirectory(dirName);
			}
			string dirSaves = dirName+"/Saves";
			
			if (!Directory.Exists(dirSaves))  {
				Directory.CreateDirectory(dirSaves);
			}
			// Check if the file already exists

			fileName = dirName+"/TranscriptedSerialConf.xml";
			
			// Writing only when the file is missing keeps an existing configuration from being
			// replaced on later launches.
			if (!File.Exists(fileName))
			{
				writeXml();
			}
		}

		_currentInputKey = string.Empty;

		// Storage type 1 with the given path as its parameter. By parameter name, the last four
		// flags enable the CPU and memory size and leave out graphic and sound card.
		SK_Initialize(1, 
		              "Software\\Pelbefen\\Transcripted",
		              0 /* SERIAL_CHECKSUM_PLACEHOLDER */, 
		              0,
		              "test", 0, 0, 0, 0, 
		              string.Empty, 
		              1, 1, 0, 0); 

		// Cleared here and set again by check_saved_serial_key when no serial is stored.
		_needToRegister = false;

		flag_fr = Resources.Load ("Textures/flags/FR") as Texture2D;
		flag_en = Resources.Load ("Textures/flags/EN") as Texture2D;
		flag_de = Resources.Load ("Textures/flags/DE") as Texture2D;
		flag_es = Resources.Load ("Textures/flags/ES") as Texture2D;
		flag_it = Resources.Load ("Textures/flags/IT") as Texture2D;
		flag_cz = Resources.Load ("Textures/flags/CZ") as Texture2D;
		flag_pl = Resources.Load ("Textures/flags/PL") as Texture2D;
		flag_ru = Resources.Load ("Textures/flags/RU") as Texture2D;

		// Stored before resizing so the later SetResolution calls can put back the size the player
		// started with.
		storedResolution = Screen.currentResolution;
		Screen.SetResolution(winWidth, winHeight, false);
	}
	

	/// <summary>
	/// Starts the update check; its result is read frame by frame by check_update_result while the
	/// state is UPDATE_CHECKING, so callers set that state right after.
	/// </summary>
	private void initCheckMaj()
	{
		Debug.Log ("SK_CheckForUpdates START ");
		SK_CheckForUpdates(getShortLangStr(), 0, string.Empty, string.Empty, string.Empty, "00.00.00.00");
	}


    /// <summary>
    /// Starting in CHECK_SAVED_SERIAL_KEY means the first Update decides between language
    /// selection, key entry and revalidating a stored key, while OnGUI draws nothing for that
    /// state.
    /// </summary>
    void Start()
    {
		defaultSkin = Resources.Load ("UnityGUIFonts/ActivationDefault") as GUISkin;
		titleSkin = Resources.Load ("UnityGUIFonts/ActivationTitles") as GUISkin;

        _state = ActivationState.CHECK_SAVED_SERIAL_KEY;
    }
#endregion

	/// <summary>
	/// Maps the full language name to the code sent to the native library; for example "English"
	/// gives "ENG" and "German" gives "DE". Any other value, including an unset one, is passed
	/// through unchanged.
	/// </summary>
	private string getShortLangStr()
	{
		string retVal = string.Empty;
		
		switch(selectedLang)
		{
		case "English":
			retVal = "ENG";
			break;

		case "French":
			retVal = "FR";
			break;

		case "German":
			retVal = "DE";
			break;

		case "Spanish":
			retVal = "ES";
			break;
			
		case "Italian":
			retVal = "IT";
			break;
			
		case "Czech":
			retVal = "CZ";
			break;
			
		case "Polish":
			retVal = "PL";
			break;
					
		case "Russian":
			retVal = "RU";
			break;
			
		default:
			retVal = selectedLang;
			break;
		}
		
		return retVal;
		
	}

	/// <summary>
	/// Sends the registration fields with connection type 0 and no proxy; when registration was
	/// skipped the fields hold the empty strings set by initRegInfos.
	/// </summary>
	private void activate()
	{
		SK_ActivateByInternet(getShortLangStr() ,
		                      0, 
		                      null, 
		                      null, 
		                      null,
		                      _firstName,
		                      _name,
		                      _adress1, 
		                      _adress2, 
		                      _zip, 
		                      _city, 
		                      null, 
		                      _country,
		                      null,
		                      null,
		                      _email,
		                      null,//phone
		                      null, //fax
		                      null,
		                      null,
		                      null,
		                      null,
		                      null,
		                      null);
	}

#region CHECK AND UPDATE
	/// <summary>
	/// Runs once from Update in the start-up state. With no stored serial it goes to key entry if a
	/// language was saved in PlayerPrefs, otherwise to language selection. With a stored serial it
	/// reads the key, flags the session as activated and goes on to revalidate it.
	/// </summary>
	private void check_saved_serial_key()
	{
		string lang = PlayerPrefs.GetString("lang");

		int enteredSerial = SK_IsEnteredSerialKey();

		if(enteredSerial < 1) {
			Debug.Log("No SerialKey found...");
			// Guards against overriding a language screen already chosen; from the start-up state
			// this branch is always taken.
			if(_state != ActivationState.SELECT_LANGUAGE) {
				_needToRegister = true;
				if(lang.Length > 0) {
					setLanguage(lang);
					// This assignment repeats the one made inside setLanguage.
					_state = ActivationState.WAITING_KEY_INPUT_VALIDATION;
				} else {
					_state = ActivationState.SELECT_LANGUAGE;
				}

				Debug.Log(_state);
			}
		} else {
			Debug.Log("SerialKey Found!!!");
			// setLanguage sets the state to WAITING_KEY_INPUT_VALIDATION itself, so the
			// CHECK_KEY_VALIDITY assignment below must come after it to take effect.
			if(lang.Length > 0) {
				setLanguage(lang);
			}
			key = ReadSerialKey();
			DormefenManager.key = key;
			Debug.Log("SerialKey found...");
			_isActivated = true;
			_state = ActivationState.CHECK_KEY_VALIDITY;

			Debug.Log(_state);
		}
	}

	/// <summary>
	/// Handles two cases in one pass: a newly typed key, which leads to the activation method
	/// screen or back to entry with an invalid-key error; and a stored key, which goes straight to
	/// ACTIVATION_RESULT as a success. When both apply, the stored-key branch runs second and its
	/// state wins.
	/// </summary>
	private void check_key_validity()
	{
		Debug.Log("check_key_validity BP1");
		if(_currentInputKey.Length > 0)
		{
			// Passing 0 checks the key without persisting it; persistence happens only in
			// check_activation_result after activation succeeds.
			int testkey = SK_EnterSerialKey(_currentInputKey, 0);
			Debug.Log("Test Key result: "+testkey);
			if(testkey > 0) {
				DormefenManager.key = key;
				_state = ActivationState.ACTIVATION_INTRO;
			}else{
				activationResult = ActivationResult.ActivationFailedInvalidSerialKey;

				_state = ActivationState.WAITING_KEY_INPUT_VALIDATION;
				Debug.Log("activationResult : "+ ActivationResult.ActivationFailedInvalidSerialKey);
				Debug.Log(_state);
			}
		}
		if(_isActivated) {
			if(SK_EnterSerialKey(key, 0) > 0) {
				activationResult = ActivationResult.ActivationSuccess;
				_state = ActivationState.ACTIVATION_RESULT;

				Debug.Log(_state);
			} else {
				activationResult = ActivationResult.ActivationFailedInvalidSerialKey;

				_state = ActivationState.WAITING_KEY_INPUT_VALIDATION;

				Debug.Log(_state);
			}
		}
	}

	/// <summary>
	/// Nothing and CheckRestoreWindow mean the native activation is still pending, so the state
	/// stays put and the poll repeats next frame. Any other code, success or failure, moves on to
	/// ACTIVATION_RESULT.
	/// </summary>
	private void check_activation_progress()
	{

		activationResult = (ActivationResult)SK_GetActivationCallbackResult();
		
		if(activationResult != ActivationResult.Nothing &&
		   activationResult != ActivationResult.CheckRestoreWindow) {
			
			_state = ActivationState.ACTIVATION_RESULT;
			
			Debug.Log(_state);
		}
	}

	/// <summary>
	/// On failure the code left in activationResult is kept, so the key entry screen can show the
	/// matching error via getErrorIDs.
	/// </summary>
	private void check_activation_result()
	{

		if(activationResult == ActivationResult.ActivationSuccess) {

			if(_isActivated == true) {
				initCheckMaj();
				_state = ActivationState.UPDATE_CHECKING;
			} else {
				_isActivated = true;
				// Writes the typed key to storage (1) only now that activation has succeeded.
				SK_EnterSerialKey(_currentInputKey, 1);
				_state = ActivationState.ACTIVATION_SUCCESS_CONTINUE;
			}
		} else {
			Debug.Log("activationResult : "+activationResult);

			_state = ActivationState.WAITING_KEY_INPUT_VALIDATION;

			Debug.Log(_state);
		}
	}

	/// <summary>
	/// A new update stores its address and shows the update screen. No update, or any final code
	/// other than these two, goes to UPDATE_NOT_FOUND, which leaves for "Main". Nothing and
	/// CheckRestoreWindow keep waiting.
	/// </summary>
	private void check_update_result()
	{
		updateResult = (ActivationResult)SK_GetActivationCallbackResult();

		if(updateResult == ActivationResult.UpdatesNewAvailable) {
			updateAdress = GetReturnUpdateAddress();
			_state = ActivationState.UPDATE_FOUND;

			Debug.Log(updateAdress);
		} else if (updateResult == ActivationResult.UpdatesNotAvailable) {
			_state = ActivationState.UPDATE_NOT_FOUND;

			Debug.Log(_state);
		}else if (updateResult != ActivationResult.Nothing &&
		          updateResult != ActivationResult.CheckRestoreWindow)
		{
			//Manage other state such as no connection...
			_state = ActivationState.UPDATE_NOT_FOUND;
		}
	}
	#endregion

#region UPADTE
	/// <summary>
	/// Advances only the states that need no user input; states with an empty case are waiting on a
	/// button in OnGUI.
	/// </summary>
	void Update () {
		switch (_state) {
		case ActivationState.SELECT_LANGUAGE:
			break;
		case ActivationState.CHECK_SAVED_SERIAL_KEY:
			check_saved_serial_key();
			break;
		case ActivationState.ACTIVATION_INTRO:
			break;
		case ActivationState.REGISTRATION:
			break;
		case ActivationState.WAITING_KEY_INPUT_VALIDATION:
			break;
		case ActivationState.WAITING_PHONE_ACCESS_KEY:
			break;
		case ActivationState.CHECK_KEY_VALIDITY:
			check_key_validity();
			break;
		case ActivationState.ACTIVATION_IN_PROGRESS:
			check_activation_progress();
			break;
		case ActivationState.ACTIVATION_RESULT:
			check_activation_result();
			break;
		case ActivationState.UPDATE_CHECKING:
			check_update_result();
			break;
		case ActivationState.UPDATE_FOUND:
			break;
		case ActivationState.UPDATE_NOT_FOUND:
			break;
		case ActivationState.ACTIVATION_SUCCESS_CONTINUE:
			break;
		case ActivationState.GO_TO_MAIN:
			break;
		default:
			Debug.LogError("unknow state : " + _state);
			break;
		}
	}
#endregion
#region GUI
	/// <summary>
	/// Draws the screen for the current state. CHECK_SAVED_SERIAL_KEY and CHECK_KEY_VALIDITY draw
	/// nothing because Update leaves them within a frame.
	/// </summary>
	void OnGUI () {
		switch (_state) {
		case ActivationState.SELECT_LANGUAGE:
			displaySelectLanguage ();
			break;
		case ActivationState.CHECK_SAVED_SERIAL_KEY:
			break;
		case ActivationState.ACTIVATION_INTRO:
			displayActivationIntro ();
			break;
		case ActivationState.REGISTRATION:
			displayRegistrationForm ();
			break;
		case ActivationState.WAITING_KEY_INPUT_VALIDATION:
			displayEnterSerialKey ();
			break;
		case ActivationState.WAITING_PHONE_ACCESS_KEY:
			displayPhoneActivationForm ();
			break;
		case ActivationState.CHECK_KEY_VALIDITY:
			break;

		case ActivationState.ACTIVATION_IN_PROGRESS:	
			// Reads locale directly, so a language must have been set before this state is
			// reached.
			GUI.Label (new Rect (cx-50, cy-winPad, 300, 40), locale["IDS_INPROGRESS"], defaultSkin.label);

			break;

		case ActivationState.ACTIVATION_RESULT:
			GUI.Label (new Rect (cx-50, cy-winPad, 300, 40), locale["IDS_ACTIVATATION_SUCCESS_CAP"], defaultSkin.label);

			break;

		case ActivationState.ACTIVATION_SUCCESS_CONTINUE:
			displayActivationSuccessful();
			break;

		case ActivationState.UPDATE_CHECKING:
			displayUpdateChecking();
			break;

		case ActivationState.UPDATE_FOUND:
			displayUpdateFound();
			break;

		case ActivationState.UPDATE_NOT_FOUND:
			displayUpdateNotFound();
			break;

		case ActivationState.GO_TO_MAIN:
			break;

		default:
			Debug.LogError("unknow state : " + _state);
			break;
		}
	}

	/// <summary>
	/// Steps back one screen: key entry returns to language selection, and registration and phone
	/// entry return to the intro. Any other state also lands on language selection.
	/// </summary>
	private void back()
	{
		switch(_state) {

		case ActivationState.WAITING_KEY_INPUT_VALIDATION:
			_state = ActivationState.SELECT_LANGUAGE;
			break;

		case ActivationState.REGISTRATION:
			_state = ActivationState.ACTIVATION_INTRO;
			break;

		case ActivationState.WAITING_PHONE_ACCESS_KEY:
			_state = ActivationState.ACTIVATION_INTRO;
			break;

		default:
			_state = ActivationState.SELECT_LANGUAGE;
			break;
		}
	}
#endregion

	/// <summary>
	/// Releases the native library initialised in Awake.
	/// </summary>
	void OnApplicationQuit() {
		Debug.Log("QUIT!");
		SK_Uninitialize();
	}
#region DISPLAY
	/// <summary>
	/// Each flag button calls setLanguage, which loads the strings and moves to key entry; the two
	/// rows of four sit at tly + 170 and tly + 350, 160 pixels apart horizontally.
	/// </summary>
	void displaySelectLanguage() {
		//-----------------------------------------------------------------------------------
		//								   	EN
		//-----------------------------------------------------------------------------------
		if(GUI.Button(new Rect (tlx+70, tly+170, 114, 84), flag_en, defaultSkin.label)) {
			setLanguage("English");
		}
		
		//-----------------------------------------------------------------------------------
		//									GE
		//-----------------------------------------------------------------------------------
		if(GUI.Button(new Rect (tlx+230, tly+170, 114, 84), flag_de, defaultSkin.label)) {
			setLanguage("German");
		}
		
		//-----------------------------------------------------------------------------------
		//									FR
		//-----------------------------------------------------------------------------------
		if(GUI.Button(new Rect (tlx+390, tly+170, 114, 84), flag_fr, defaultSkin.label)) {
			setLanguage("French");
		}
		
		//-----------------------------------------------------------------------------------
		//									SP
		//-----------------------------------------------------------------------------------
		if(GUI.Button(new Rect (tlx+550, tly+170, 114, 84), flag_es, defaultSkin.label)) {
			setLanguage("Spanish");
		}
		
		//-----------------------------------------------------------------------------------
		//									IT
		//-----------------------------------------------------------------------------------
		if(GUI.Button(new Rect (tlx+70, tly+350, 114, 84), flag_it, defaultSkin.label)) {
			setLanguage("Italian");
		}
		
		//-----------------------------------------------------------------------------------
		//									CZ
		//-----------------------------------------------------------------------------------
		if(GUI.Button(new Rect (tlx+230, tly+350, 114, 84), flag_cz, defaultSkin.label)) {
			setLanguage("Czech");
		}
		
		//-----------------------------------------------------------------------------------
		//									PL
		//-----------------------------------------------------------------------------------
		if(GUI.Button(new Rect (tlx+390, tly+350, 114, 84), flag_pl, defaultSkin.label)) {
			setLanguage("Polish");
		}
		
		//-----------------------------------------------------------------------------------
		//									RU
		//-----------------------------------------------------------------------------------
		if(GUI.Button(new Rect (tlx+550, tly+350, 114, 84), flag_ru, defaultSkin.label)) {
			setLanguage("Russian");
		}
	}
	
	void displayEnterSerialKey() {
		// Nothing is 0, so any result left from a failed check shows here; results with no mapped
		// id return an empty string and show no label.
		if(activationResult > 0) {
			string errorIDs = getErrorIDs(activationResult);
			
			if(errorIDs.Length > 0) {
				// The content colour is reset straight after the label so later controls in this
				// pass are not drawn red.
				GUI.contentColor = Color.red;
				GUI.Label (new Rect (tlx+20, tly+340, pw, 40), locale[errorIDs], defaultSkin.label);
				GUI.contentColor = Color.white;
			}
		}
		
		//-----------------------------------------------------------------------------------
		//									BODY
		//-----------------------------------------------------------------------------------
		GUI.Label (new Rect (tlx + 80, tly + 200, pw, 40), locale["IDS_ENTER_SERIAL"], titleSkin.label);
		_currentInputKey = GUI.TextField (new Rect (tlx+80, tly+240, 260, 35), _currentInputKey, titleSkin.textField);
		if(GUI.Button (new Rect (tlx+80, tly+290, 170, 40), locale["IDS_CONTINUE"], defaultSkin.button)) {
			// An empty field does nothing; activationResult is then cleared so the old error
			// disappears while the key is checked.
			if(_currentInputKey.Length < 1) return;

			activationResult = ActivationResult.Nothing;
			_state = ActivationState.CHECK_KEY_VALIDITY;
			
			Debug.Log(_state);
		}
		
		
		
		//-----------------------------------------------------------------------------------
		//                                   BACK/CLOSE
		//-----------------------------------------------------------------------------------
		if(GUI.Button (new Rect (tlx, tly + ph - winPad, 140, 40), locale["IDS_BACK"], defaultSkin.button)) {
			back();
		}
		
		// Close sits at tlx + pw - 100; with tlx 40 that is 660, and its 140 width reaches 800,
		// the right edge of the window.
		if(GUI.Button (new Rect (tlx + pw - 100, tly + ph - winPad, 140, 40), locale["IDS_CLOSE"], defaultSkin.button)) {
			Application.Quit();
		}
	}

	/// <summary>
	/// Clears the registration fields and error flag; called each time an activation button on the
	/// intro screen is pressed, so earlier input does not carry over.
	/// </summary>
	private void initRegInfos()
	{
		_regMissingField = false;
		_firstName = string.Empty;
		_name = string.Empty;
		_email = string.Empty;
		_adress1 = string.Empty;
		_adress2 = string.Empty;
		_zip = string.Empty;
		_city = string.Empty;
		_country = string.Empty;
	}


	void displayActivationIntro() {
		
		//-----------------------------------------------------------------------------------
		//									BODY
		//-----------------------------------------------------------------------------------
		GUI.Label (new Rect (tlx + 50, tly + 50, 790, 40), locale["IDS_ACTIVATION_METHOD_CAP"], titleSkin.label);
		GUI.Label (new Rect (tlx + 50, tly + 90, 550, 300), locale["IDS_ACTIVATION_METHOD_DESC"], defaultSkin.label);
		
		string _regMessage;
		_regMessage = locale["IDS_REGISTER_CHECKBOX"];
		// The toggle both shows and updates _needToRegister each frame.
		_needToRegister = GUI.Toggle (new Rect (tlx + 50, tly + 350, 150, 20), _needToRegister, _regMessage, defaultSkin.toggle);

		if(GUI.Button (new Rect (tlx + 50, tly + 400, 290, 40), locale["IDS_ACTIVATE_INTERNET_TITLE"], defaultSkin.button)) {
			initRegInfos();
			
			// With registration the form runs first and activate() is deferred until its fields
			// are valid; without it, activation starts immediately and the progress poll begins.
			if(_needToRegister) {
				_state = ActivationState.REGISTRATION;
				_nextState = ActivationState.ACTIVATION_IN_PROGRESS;
			} else {
				activate ();
				_state = ActivationState.ACTIVATION_IN_PROGRESS;
			}
			
		}
		
		if(GUI.Button (new Rect (tlx + 340, tly + 400, 290, 40), locale["IDS_ACTIVATE_PHONE_CAP"], defaultSkin.button)) {
			
			initRegInfos();
			
			_isWrongPhoneAccessKey = false;
			
			_currentInputPhoneAccessCode = string.Empty;

			// The phone code is generated once here, not per frame, so the same code stays on
			// screen while the user calls.
			_phoneActivationCode = CreateActivationKey();
			
			if(_needToRegister) {
				_state = ActivationState.REGISTRATION;
				_nextState = ActivationState.WAITING_PHONE_ACCESS_KEY;
			} else {
				activate ();
				_state = ActivationState.WAITING_PHONE_ACCESS_KEY;
			}
		}
		
		//-----------------------------------------------------------------------------------
		//										BACK/CLOSE
		//-----------------------------------------------------------------------------------
		if(GUI.Button (new Rect (tlx, tly + ph - winPad, 140, 40), locale["IDS_BACK"], defaultSkin.button)) {
			back();
		}
		
		if(GUI.Button (new Rect (tlx + pw - 100, tly + ph - winPad, 140, 40), locale["IDS_CLOSE"], defaultSkin.button)) {
			Application.Quit();
		}
	}
	
	/// <summary>
	/// The ref parameter lets one helper write the returned TextField text back into whichever
	/// registration field was passed.
	/// </summary>
	void displayRegField(int y, string locale_id, ref string fieldStr) {
		GUI.Label (new Rect (tlx + 50, tly + y, 200, 40), locale[locale_id], defaultSkin.label);
		fieldStr = GUI.TextField (new Rect (tlx + 240, tly + y, 200, 30), fieldStr, defaultSkin.textField);
	}
	
	void displayRegistrationForm() {
		
		//-----------------------------------------------------------------------------------
		//									BODY
		//-----------------------------------------------------------------------------------
		GUI.Label (new Rect (tlx + 50, tly + 30, pw, 40), locale["IDS_REGISTRATION_CAP"], titleSkin.label);
		GUI.Label (new Rect (tlx + 50, tly + 55, pw, 40), locale["IDS_REGISTRATION_DESC"], defaultSkin.label);
		
		if(_regMissingField) {
			GUI.contentColor = Color.red;
			GUI.Label (new Rect (tlx + 50, tly + 100, 790, 40), locale["IDS_REG_ERROR"], defaultSkin.label);
			GUI.contentColor = Color.white;
		}
		
		// Rows are 40 pixels apart from 130: the eight fields sit at 130, 170, ... 410, and l
		// reaches 8, so Continue sits at 130 + 320 - 20 = 430, offset up by 20 pixels.
		int l = 0;
		int y_start = 130;
		int y_indent = winPad;
		
		displayRegField(y_start + l++*y_indent, "IDS_REG_FIRST", ref _firstName);
		displayRegField(y_start + l++*y_indent, "IDS_REG_LAST", ref _name);
		displayRegField(y_start + l++*y_indent, "IDS_REG_EMAIL", ref _email);
		displayRegField(y_start + l++*y_indent, "IDS_REG_ADDR", ref _adress1);
		displayRegField(y_start + l++*y_indent, "IDS_REG_ADDR2", ref _adress2);
		displayRegField(y_start + l++*y_indent, "IDS_REG_ZIP", ref _zip);
		displayRegField(y_start + l++*y_indent, "IDS_REG_CITY", ref _city);
		displayRegField(y_start + l++*y_indent, "IDS_REG_COUNTRY", ref _country);
		
		if(GUI.Button (new Rect (tlx + 290, tly + y_start + l++*y_indent - 20, 170, 40), locale["IDS_CONTINUE"], defaultSkin.button)) {
			//Data validation
			if(_firstName.Length > 0 
			   && _name.Length > 0 
			   && _name.Length > 0 
			   && _adress1.Length > 0 
			   && _zip.Length > 0 
			   && _city.Length > 0 
			   && _country.Length > 0) {
				
				// Only the internet path needs activate() here; the phone path goes straight to
				// the access key screen.
				if(_nextState == ActivationState.ACTIVATION_IN_PROGRESS) {
					activate();
				}
				
				_state = _nextState;
			} else {
				_regMissingField = true;
			}
		}
		
		//-----------------------------------------------------------------------------------
		//									BACK/CLOSE
		//-----------------------------------------------------------------------------------
		if(GUI.Button (new Rect (tlx, tly + ph - winPad, 140, 40), locale["IDS_BACK"], defaultSkin.button)) {
			back();
		}
		
		if(GUI.Button (new Rect (tlx + pw - 100, tly + ph - winPad, 140, 40), locale["IDS_CLOSE"], defaultSkin.button)) {
			Application.Quit();
		}
	}


	/// <summary>
	/// Shows the generated code with dashes and accepts the access key. A key the native call
	/// accepts is treated as an activation success and joins the common result path; any other key
	/// sets the invalid-key message.
	/// </summary>
	void displayPhoneActivationForm() {

		GUI.Label (new Rect (tlx + 50, tly + 20, pw, 40), locale["IDS_ACTIVATE_PHONE_CAP"], titleSkin.label);
		GUI.Label (new Rect (tlx + 50, tly + 80, pw, 40), locale["IDS_ACTIVATE_PHONE_DESC"], defaultSkin.label);
		GUI.Label (new Rect (tlx + 50, tly + 130, pw, 40), locale["IDS_ACTIVATE_PHONE_KEY"], defaultSkin.label);
		GUI.Label (new Rect (tlx + 50, tly + 160, pw, 40), AddDashToActivationKey(_phoneActivationCode, "-"), titleSkin.label);
		GUI.Label (new Rect (tlx + 50, tly + 190, pw, 40), locale["IDS_ACTIVATE_PHONE_KEY2"], defaultSkin.label);
		
		_currentInputPhoneAccessCode = GUI.TextField (new Rect (tlx + 50, tly + 230, 260, 35), _currentInputPhoneAccessCode, titleSkin.textField);
		
		if(_isWrongPhoneAccessKey) {
			GUI.contentColor = Color.red;
			GUI.Label (new Rect (tlx + 50, tly + 335, pw, 40), locale["IDS_ACTIVATE_PHONE_INVALID_KEY"], defaultSkin.label);
			GUI.contentColor = Color.white;
		}
		
		if(GUI.Button (new Rect (tlx + 50, tly + 290, 170, 40), locale["IDS_CONTINUE"], defaultSkin.button)) {
			// An empty entry is ignored without touching the error flag.
			if(_currentInputPhoneAccessCode.Length < 1) return;
			
			if(SK_EnterAccessKey (_currentInputPhoneAccessCode) > 0) {
				activationResult = ActivationResult.ActivationSuccess;
				_state = ActivationState.ACTIVATION_RESULT;
			} else {
				_isWrongPhoneAccessKey = true;
			}
		}
		
		//-----------------------------------------------------------------------------------
		//									BACK/CLOSE
		//-----------------------------------------------------------------------------------
		if(GUI.Button (new Rect (tlx, tly + ph - winPad, 120, 40), locale["IDS_BACK"], defaultSkin.button)) {
			back();
		}
		
		if(GUI.Button (new Rect (tlx + pw - 100, tly + ph - winPad, 120, 40), locale["IDS_CLOSE"], defaultSkin.button)) {
			Application.Quit();
		}
	}

	/// <summary>
	/// Reached only after a first activation succeeds; Continue starts the update check and
	/// switches to its polling state together.
	/// </summary>
	void displayActivationSuccessful () {
		GUI.Label (new Rect (tlx + 80, tly + 200, pw, 40), locale["IDS_ACTIVATATION_SUCCESS_CAP"], titleSkin.label);
		GUI.Label (new Rect (tlx + 80, tly + 240, pw, 40), locale["IDS_ACTIVATION_SUCCESS"], defaultSkin.label);
		if(GUI.Button (new Rect (cx - 75, tly + 290, 150, 40), locale["IDS_CONTINUE"], defaultSkin.button)) {

			initCheckMaj();
			_state = ActivationState.UPDATE_CHECKING;
		}
	}

	private void displayUpdateChecking()
	{
		GUI.Label (new Rect (tlx + 80, tly + 240, pw, 40), "Checking for update", defaultSkin.label);
	}

	/// <summary>
	/// Later restores the stored resolution in full screen and loads "Main"; setting GO_TO_MAIN
	/// first keeps Update and OnGUI idle until the scene changes.
	/// </summary>
	private void displayUpdateFound()
	{
		GUI.Label (new Rect (cx - 140, tly + 250, pw, 40), "New update available!", titleSkin.label);
		if(GUI.Button (new Rect (cx - 160, tly + 290, 150, 40), "Update Now", defaultSkin.button)) {
			Debug.Log ("Go Update adress");
		}
		if(GUI.Button (new Rect (cx + 10, tly + 290, 150, 40), "Later", defaultSkin.button)) {
			_state = ActivationState.GO_TO_MAIN;
			Screen.SetResolution(storedResolution.width, storedResolution.height, true);
			Application.LoadLevel("Main");
			Debug.Log ("Go Main");
		}
	}

	/// <summary>
	/// Called from OnGUI, so it leaves for "Main" on the first draw of UPDATE_NOT_FOUND without any
	/// user input.
	/// </summary>
	private void displayUpdateNotFound()
	{
		_state = ActivationState.GO_TO_MAIN;
		Screen.SetResolution(storedResolution.width, storedResolution.height, true);
		Application.LoadLevel("Main");
		Debug.Log ("Go Main");
	}
#endregion
#region ACTIVATION
	/// <summary>
	/// Saves the choice in PlayerPrefs so check_saved_serial_key can skip selection next launch,
	/// sets the language code for DormefenLanguage, rebuilds locale, and moves to key entry.
	/// </summary>
	private void setLanguage(string p_selectedLang) {
		Debug.Log ("setLanguage");
		selectedLang = p_selectedLang;
		PlayerPrefs.SetString("lang", selectedLang);

		// These codes are for DormefenLanguage and differ from the codes sent to the activation
		// library by getShortLangStr. For example, German gives "GE" here but "DE" there, and
		// English gives "EN" here but "ENG" there.
		switch (p_selectedLang)
		{
		case "English":
			DormefenLanguage.lang = "EN";
			break;
		case "German":
			DormefenLanguage.lang = "GE";
			break;
		case "French":
			DormefenLanguage.lang = "FR";
			break;
		case "Spanish" :
			DormefenLanguage.lang = "SP";
			break;
		case "Italian" :
			DormefenLanguage.lang = "IT";
			break;
		case "Czech" :
			DormefenLanguage.lang = "CZ";
			break;
		case "Polish" :
			DormefenLanguage.lang = "PL";
			break;
		case "Russian" :
			DormefenLanguage.lang = "RU";
			break;
		default:
			DormefenLanguage.lang = "EN";
			break;
		}

		// The dictionary is replaced, not cleared, so strings from a previously chosen language
		// never remain.
		locale = new Dictionary<string, string>();

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(Resources.Load("XML/activation_languages_Transcripted").ToString());
		XmlNodeList languges = doc.GetElementsByTagName("language");

		System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
		Debug.Log (cultureInfo.DisplayName);
		// Only language elements whose id equals the full name are read; Dictionary.Add throws if
		// one language repeats a "k" key. An unmatched name leaves locale empty.
		foreach(XmlNode lang in languges)
		{
			string id = lang.Attributes["id"].Value;
			if (id == selectedLang)
			{
				XmlNodeList strings = lang.SelectNodes("str");
				foreach(XmlNode locale_node in strings)
				{
					// add string to current locale
					locale.Add(locale_node.Attributes["k"].Value, locale_node.Attributes["v"].Value);
				}
			}
		}
		_state = ActivationState.WAITING_KEY_INPUT_VALIDATION;
	}

	/// <summary>
	/// Maps a failure result to a locale id. The two connection failures share one id,
	/// ActivationBreak shares the internal-error id, and results with no case, plus
	/// HardwareChangesForcesRegistration, give an empty string.
	/// </summary>
	private string getErrorIDs(ActivationResult activationResult) {
		
		string retVal = string.Empty;
		
		switch (activationResult)
		{
		case ActivationResult.NoServerRegistryKey: 			retVal = "IDS_FAIL_SERVER_NOT_SPECIFIED"; 	break;
		case ActivationResult.InternetAttemptFailed: 			retVal = "IDS_FAIL_FAILED_TO_CONNECT"; 	break;
		case ActivationResult.ConnectionFailed: 				retVal = "IDS_FAIL_FAILED_TO_CONNECT"; 	break;
		case ActivationResult.ActivationFailedInvalidSerialKey: 		retVal = "IDS_FAIL_INVALID_SERIAL"; 	break;
		case ActivationResult.ActivationFailedInvalidActivationKey:	retVal = "IDS_FAIL_INVALID_ACTIVATION_KEY"; break;
		case ActivationResult.ActivationFailedBlockedSerialKey: 		retVal = "IDS_FAIL_BLOCKED_SERIAL"; 	break;
		case ActivationResult.ActivationFailedServerInternalErrorConnection: retVal = "IDS_FAIL_INTERNAL_ERROR"; break;
		case ActivationResult.ActivationFailedServerInternalErrorDatabase: 	retVal = "IDS_FAIL_DATABASE_ERROR"; 	break;
		case ActivationResult.ActivationFailedHardwareChangesForcesRegistration: retVal = ""; 	break;
		case ActivationResult.ActivationFailedHardwareChangesExceeded: retVal = "IDS_FAIL_ACTIVATED_DIFFERENT";	break;
		case ActivationResult.ActivationBreak:				retVal = "IDS_FAIL_INTERNAL_ERROR";	break;
		}
		return retVal;
	}
#endregion

#region DATA STRUCT
	/// <summary>
	/// States with a CHECK_ or _PROGRESS or _RESULT or UPDATE_CHECKING role are advanced in Update;
	/// the rest wait on buttons drawn in OnGUI.
	/// </summary>
	enum ActivationState {
		SELECT_LANGUAGE,
		ACTIVATION_INTRO,
		REGISTRATION,
		CHECK_SAVED_SERIAL_KEY,
		WAITING_KEY_INPUT_VALIDATION,
		WAITING_PHONE_ACCESS_KEY,
		CHECK_KEY_VALIDITY,
		ACTIVATION_IN_PROGRESS,
		ACTIVATION_RESULT,
		ACTIVATION_SUCCESS_CONTINUE,
		UPDATE_CHECKING,
		UPDATE_FOUND,
		UPDATE_NOT_FOUND,
		GO_TO_MAIN
	} // end ActivationState

    // Sequence of result codes returned by Function [GetActivationCallbackResult]
	enum ActivationResult
	{
		/// <summary>
		/// Positional values from 0 to 15 cast from native ints: Nothing must stay 0 for the
		/// greater-than-zero test in displayEnterSerialKey, and reordering members would change how
		/// every native code is read.
		/// </summary>
		Nothing,// SER_RESULT_NOTHING	
		NoServerRegistryKey, //SER_RESULT_NO_SERVER_REGISTRY_KEY
		InternetAttemptFailed, //SER_RESULT_INTERNET_ATTEMPT_FAILED,
		CheckRestoreWindow, //SER_RESULT_CHECK_RESTORE_WINDOW,
		ConnectionFailed, //SER_RESULT_CONNECTION_FAILED,
		ActivationFailedInvalidSerialKey, //SER_RESULT_ACTIVATION_FAILED_INVALID_SERIAL_KEY,
		ActivationFailedInvalidActivationKey, //SER_RESULT_ACTIVATION_FAILED_INVALID_ACTIVATION_KEY,
		ActivationFailedBlockedSerialKey, //SER_RESULT_ACTIVATION_FAILED_BLOCKED_SERIAL_KEY,
		ActivationFailedServerInternalErrorConnection, //SER_RESULT_ACTIVATION_FAILED_SERVER_INTERNAL_ERROR_CONNECTION,
		ActivationFailedServerInternalErrorDatabase, //SER_RESULT_ACTIVATION_FAILED_SERVER_INTERNAL_ERROR_DATABASE,
		ActivationFailedHardwareChangesForcesRegistration, //SER_RESULT_ACTIVATION_FAILED_HARDWARE_CHANGES_FORCES_REGISTRATION,
		ActivationFailedHardwareChangesExceeded, //SER_RESULT_ACTIVATION_FAILED_HARDWARE_CHANGES_EXCEEDED,
		ActivationSuccess, //SER_RESULT_ACTIVATION_SUCCESS,
		ActivationBreak, //SER_RESULT_ACTIVATION_BREAK,
		UpdatesNotAvailable, //SER_RESULT_UPDATES_NOT_AVAILABLE,
		UpdatesNewAvailable //SER_RESULT_UPDATES_NEW_AVAILABLE
	} // end ActivationResult
#endregion
}
