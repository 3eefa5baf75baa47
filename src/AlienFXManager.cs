/*
 * Drives a native lighting plugin from game state. Awake initialises the plugin, creates one
 * colour record per zone and sends the background colour. Update then samples level and avatar
 * state through basicUpdate every 0.3 seconds. Each AlienFXColor.setColor call issues SetLightFX
 * only when its values change or a resend is forced, and ORs that result into the shared
 * needUpdate flag, so UpdateLightFX runs at most once per tick. A failed init or update, or
 * quitting, sets _stop, which ends all later ticks.
 */
using UnityEngine;
using Transcripted;
using Transcripted.puzzle;
using System.Runtime.InteropServices;
using Transcripted.steam;

public class AlienFXManager : MonoBehaviour {
	
	[DllImport("AlienFXPlugin")]
	private static extern int InitLightFX();
	
	[DllImport("AlienFXPlugin")]
	private static extern int SetLightFX(int mask, int r, int g, int b, int a, bool isPulsing);
	
	[DllImport("AlienFXPlugin")]
	private static extern int UpdateLightFX();
	
	[DllImport("AlienFXPlugin")]
	private static extern int StopLightFX();
	
	[DllImport("AlienFXPlugin")]
	private static extern int[] GetDevicesHP();
	
	[DllImport("AlienFXPlugin")]
	private static extern int GetDevices(ref System.IntPtr devices);
	
	[DllImport("AlienFXPlugin")]
	private static extern string GetDeviceName();
	
	private const bool IS_ADVANCED = false;
	
	/// <summary>
	/// Each zone mask is a distinct power of two, so zones combine with bitwise OR.
	/// </summary>
	private const int LFX_FRONT_LOWER_LEFT = 1;
    private const int LFX_FRONT_LOWER_CENTER = 2;
    private const int LFX_FRONT_LOWER_RIGHT = 4;
    private const int LFX_FRONT_MIDDLE_LEFT = 8;
    private const int LFX_FRONT_MIDDLE_CENTER = 16;
    private const int LFX_FRONT_MIDDLE_RIGHT = 32;
    private const int LFX_FRONT_UPPER_LEFT = 64;
    private const int LFX_FRONT_UPPER_CENTER = 128;
    private const int LFX_FRONT_UPPER_RIGHT = 256;
    private const int LFX_MIDDLE_LOWER_LEFT = 512;
    private const int LFX_MIDDLE_LOWER_CENTER = 1024;
    private const int LFX_MIDDLE_LOWER_RIGHT = 2048;
    private const int LFX_MIDDLE_MIDDLE_LEFT = 4096;
    private const int LFX_MIDDLE_MIDDLE_CENTER = 8192;
    private const int LFX_MIDDLE_MIDDLE_RIGHT = 16384;
    private const int LFX_MIDDLE_UPPER_LEFT = 32768;
    private const int LFX_MIDDLE_UPPER_CENTER = 65536;
    private const int LFX_MIDDLE_UPPER_RIGHT = 131072;
	
    private const int LFX_ALL = 134217727;
    private const int LFX_ALL_RIGHT = 76695844;
    private const int LFX_ALL_LEFT = 19173961;
    private const int LFX_ALL_UPPER = 117670336;
    private const int LFX_ALL_LOWER = 1838599;
    private const int LFX_ALL_FRONT = 511;
    private const int LFX_ALL_REAR = 133955584;
	
    private const int LFX_DEVTYPE_UNKNOWN = 0;
    private const int LFX_DEVTYPE_NOTEBOOK = 1;
    private const int LFX_DEVTYPE_DESKTOP = 2;
    private const int LFX_DEVTYPE_SERVER = 3;
    private const int LFX_DEVTYPE_DISPLAY = 4;
    private const int LFX_DEVTYPE_MOUSE = 5;
    private const int LFX_DEVTYPE_KEYBOARD = 6;
    private const int LFX_DEVTYPE_GAMEPAD = 7;
    private const int LFX_DEVTYPE_SPEAKER = 8;
    private const int LFX_DEVTYPE_OTHER = 255;
	
	private const int ADVANCED_LFX_HP = 133955584;
	private const int ADVANCED_LFX_DNA_OR_SHIELD = 37449;
	private const int ADVANCED_LFX_WEAPON = 149796;
	private const int ADVANCED_LFX_BG = 134217727;
	
	/// <summary>
	/// BASIC_LFX_DNA_OR_SHIELD and BASIC_LFX_WEAPON hold the same value, and BASIC_LFX_HP and
	/// BASIC_LFX_BG equal LFX_ALL_REAR and LFX_ALL.
	/// </summary>
	private const int BASIC_LFX_HP = 133955584;
	private const int BASIC_LFX_DNA_OR_SHIELD = 262143;
	private const int BASIC_LFX_WEAPON = 262143;
	private const int BASIC_LFX_BG = 134217727;
	
	public bool isInGame = false;
	
	/// <summary>
	/// Time accumulated toward the next 0.3-second tick; Update keeps only the remainder.
	/// </summary>
	private float _count = 0f;
	
	/// <summary>
	/// Once true, Update returns at once; nothing in this class sets it back to false.
	/// </summary>
	public bool _stop = false;
	
	/// <summary>
	/// Last values sent for one zone, compared on each call so the plugin is not called when
	/// nothing changed.
	/// </summary>
	private class AlienFXColor
	{
		public AlienFXZone zone;
		public int rValue;
		public int gValue;
		public int bValue;
		public int aValue;
		public bool isPulsing;
		
		public AlienFXColor(AlienFXZone p_zone)
		{
			zone = p_zone;
			rValue = 0;
			gValue = 0;
			bValue = 0;
			aValue = 0;
			isPulsing = false;
		}
		
		/// <summary>
		/// Channels go from 0–1 floats to 0–255 ints by truncation; for example, 0.45 × 255 =
		/// 114.75 becomes 114. Any changed channel, a changed pulse flag, or forceUpdate sends the
		/// zone's mask and returns true, and that is what feeds needUpdate.
		/// </summary>
		public bool setColor(Color p_color, bool p_isPulsing, bool forceUpdate)
		{
			// Seeding with forceUpdate makes the call send even when every value matches the
			// cache.
			bool ret = forceUpdate;
			
			int r = (int)(p_color.r * 255);
			int g = (int)(p_color.g * 255);
			int b = (int)(p_color.b * 255);
			int a = (int)(p_color.a * 255);
			
			if(rValue != r)
			{
				rValue = r;
				ret = true;
			}
			
			
			if(gValue != g)
			{
				gValue = g;
				ret = true;
			}
			
			if(bValue != b)
			{
				bValue = b;
				ret = true;
			}
			
			if(aValue != a)
			{
				aValue = a;
				ret = true;
			}
			
			if(isPulsing != p_isPulsing)
			{
				isPulsing = p_isPulsing;
				ret = true;
			}
			
			if(ret == true)
			{
				// A zone that matches none of the cases below keeps mask 0.
				int mask = 0;
				
				switch(zone)
				{
				case AlienFXZone.HP:
					{
						mask = AlienFXManager.BASIC_LFX_HP;
						break;
					}
					
				case AlienFXZone.DNA_OR_SHIELD:
					{
						mask = AlienFXManager.BASIC_LFX_DNA_OR_SHIELD;
						break;
					}
					
				case AlienFXZone.BG:
					{
						mask = AlienFXManager.BASIC_LFX_BG;
						break;
					}
					
				case AlienFXZone.WEAPON:
					{
						mask = AlienFXManager.BASIC_LFX_WEAPON;
						break;
					}
				}
				// In Awake and Update, updateColor's UpdateLightFX call follows these SetLightFX
				// calls.
				AlienFXManager.SetLightFX(mask, rValue, gValue, bValue, aValue, isPulsing);
			}
			return ret;
		}
	}
	
	private AlienFXColor _hp_color;
	private AlienFXColor _dna_or_shield_color;
	private AlienFXColor _weapon_color;
	private AlienFXColor _bg_color;
	
	public static AlienFXManager instance;
	
	/// <summary>
	/// Used in Awake and on every tick while the player is not in game.
	/// </summary>
	public static Color bgColor = new Color(0f, 0.45f, 0.95f, 1f);
	
	void Awake()
	{
		AlienFXManager.instance = this;
		isInGame = false;
		_hp_color = new AlienFXColor(AlienFXZone.HP);
		_dna_or_shield_color = new AlienFXColor(AlienFXZone.DNA_OR_SHIELD);
		_weapon_color = new AlienFXColor(AlienFXZone.WEAPON);
		_bg_color = new AlienFXColor(AlienFXZone.BG);
		
		// A result below 1 counts as failure: _stop is set and no colour is ever sent.
		int result = InitLightFX();
		Debug.Log("init success : " + result);
		if(result < 1)
		{
			_stop = true;
			return;
		}
		// Forced so the background goes out at startup whatever the record holds.
		_bg_color.setColor(bgColor, false, true);
		updateColor();
	}
	
	/// <summary>
	/// Update clears it before each tick, and any setColor that sent a command during that tick
	/// sets it.
	/// </summary>
	bool needUpdate;
	
	void advancedUpdate()
	{
		bool wasInGame = isInGame;
		isInGame = Main.ROOT.levelManager != null && Main.ROOT.levelManager.isPlaying && !Main.ROOT.levelManager.isEnding && Main.ROOT.menu.currentPage == null;
		if(isInGame)
		{
			Color hpColor = Color.Lerp(Color.red, Color.green, (Main.ROOT.avatar.HP / Main.ROOT.avatar.maxHP));
			needUpdate |= _hp_color.setColor(hpColor, Main.ROOT.avatar.HP < 333f, wasInGame != isInGame);
			
			if(Main.ROOT.avatar.hasDNA)
			{
				Color dnaColor = DNA_Puzzle.getDNAColor(Main.ROOT.avatar.dnaColor);
				needUpdate |= _dna_or_shield_color.setColor(dnaColor, (Main.ROOT.avatar.currentEnergy / Main.ROOT.avatar.maxEnergy) < 0.2f, wasInGame != isInGame);
			}
			else if(Main.ROOT.avatar.hasDNA && !Main.ROOT.avatar.isShieldOnCooldown)
			{
				if(Main.ROOT.avatar.isShieldReloading)
				{
					Color reloadShieldColor = new Color(1f, 1f, 1f, 1f);
					needUpdate |= _dna_or_shield_color.setColor(reloadShieldColor, true, wasInGame != isInGame);
				}
				else
				{
					Color shieldColor = new Color(1f, 1f, 1f, (Main.ROOT.avatar.currentShield / Main.ROOT.avatar.maxShield));
					needUpdate |= _dna_or_shield_color.setColor(shieldColor, false, wasInGame != isInGame);
				}
			}
			
			
			Color weaponColor = Main.ROOT.avatar.currentPrimaryWeapon.neonColor;
			needUpdate |= _dna_or_shield_color.setColor(weaponColor, (Main.ROOT.avatar.currentEnergy / Main.ROOT.avatar.maxEnergy) < 0.2f, wasInGame != isInGame);
		}
		else
		{
			needUpdate |= _bg_color.setColor(bgColor, false, wasInGame != isInGame);
		}

	}
	
	void basicUpdate()
	{
		// wasInGame holds the previous tick's state. When it differs from the new value, every
		// setColor this tick is forced, so moving between menu and play resends the colours.
		bool wasInGame = isInGame;
		// In game means a level manager exists, is playing and not ending, and no menu page is
		// open.
		isInGame = Main.ROOT.levelManager != null && Main.ROOT.levelManager.isPlaying && !Main.ROOT.levelManager.isEnding && Main.ROOT.menu.currentPage == null;
		if(isInGame)
		{
			// Lerp clamps the HP ratio, giving red at 0 and green at 1. The zone pulses while HP
			// is below 333.
			Color hpColor = Color.Lerp(Color.red, Color.green, (Main.ROOT.avatar.HP / Main.ROOT.avatar.maxHP));
			needUpdate |= _hp_color.setColor(hpColor, Main.ROOT.avatar.HP < 333f, wasInGame != isInGame);
			
			// With DNA, the zone shows the DNA colour and pulses below 20% energy. Without DNA, it
			// shows a pale blue-white whose alpha is the energy fraction.
			if(Main.ROOT.avatar.hasDNA)
			{
				Color dnaColor = DNA_Puzzle.getDNAColor(Main.ROOT.avatar.dnaColor);
				needUpdate |= _dna_or_shield_color.setColor(dnaColor, (Main.ROOT.avatar.currentEnergy / Main.ROOT.avatar.maxEnergy) < 0.2f, wasInGame != isInGame);
			}
			else
			{
				float rate = (Main.ROOT.avatar.currentEnergy / Main.ROOT.avatar.maxEnergy);
				// Alpha 1 becomes 255 in setColor, and 0.5 becomes 127 after truncation.
				Color shieldColor = new Color(0.9f, 0.9f, 1, rate);
				needUpdate |= _dna_or_shield_color.setColor(shieldColor, false, wasInGame != isInGame);
			}
		}
		else
		{
			// Outside play, only the background zone is refreshed. The HP and DNA records keep
			// their last values until the forced resend on re-entering play.
			needUpdate |= _bg_color.setColor(bgColor, false, wasInGame != isInGame);
		}

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_stop)
		{
			return;
		}
		// Until the game root exists, no time accumulates and no tick runs.
		if(Transcripted.Main.ROOT == null)
		{
			return;
		}
		// At most one tick runs per frame. For example, with _count at 0.25 and a 0.1 s frame,
		// _count reaches 0.35, a tick runs, and 0.05 is kept.
		_count += Time.deltaTime;
		if(_count > 0.3f)
		{
			_count %= 0.3f;
			needUpdate = false;
			basicUpdate();
			if(needUpdate)
			{
				updateColor();
			}
		}
	}
	
	
	/// <summary>
	/// Commits the staged colours. On a result below 1, it stops the plugin and sets _stop so
	/// nothing reaches it again. Returns whether the commit succeeded.
	/// </summary>
	bool updateColor()
	{
		int result = UpdateLightFX();
		if(result < 1)
		{
			Debug.Log("Result < 1");
			StopLightFX();
			_stop = true;
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Stops the plugin on exit and keeps any later Update from calling it.
	/// </summary>
	void OnApplicationQuit()
	{
		StopLightFX();
		_stop = true;
	}
}
