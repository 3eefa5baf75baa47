/*
 * Unity component that starts the Steamworks wrapper, keeps it in the static SteamInterface, pumps
 * it every frame and shuts it down on quit or when the owning instance is destroyed. The first
 * instance whose Awake finds no interface initializes it and survives scene loads; later instances
 * remove themselves while an interface exists. A failed start leaves SteamInterface null, so
 * Update does nothing and a later instance can try again.
 */
using UnityEngine;
using System;

using ManagedSteam;
using ManagedSteam.Exceptions;

namespace Transcripted.steam
{
	public class SteamManager : MonoBehaviour
	{
		public static string User_ID = "";
		
		public static ManagedSteam.Steam SteamInterface { get; private set; }

		private static SteamManager activeInstance = null;
		private string status;

		void Awake()
		{
		    if (SteamInterface == null)
		    {
		    
		        bool initFailed = false;

		        // Initialize at original start
		        // This class should be in the first scene loaded
		        try
		        {
		            SteamInterface = ManagedSteam.Steam.Initialize();
		        }
		        catch (AlreadyLoadedException e)
		        {
		            status = "The native dll is already loaded, this should not happen if ReleaseManagedResources is used and Steam.Initialize() is only called once.";
		            Debug.LogError(status, this);
		            Debug.LogError(e.Message, this);
		            initFailed = true;
		        }
		        catch (SteamInitializeFailedException e)
		        {
		            status = "Could not initialize the native Steamworks API. This is usually caused by a missing steam_appid.txt file or if the Steam client is not running.";
		            Debug.LogError(status, this);
		            Debug.LogError(e.Message, this);
		            initFailed = true;
		        }
		        catch (SteamInterfaceInitializeFailedException e)
		        {
		            status = "Could not initialize the wanted versions of the Steamworks API. Make sure that you have the correct Steamworks SDK version. See the documentation for more info.";
		            Debug.LogError(status, this);
		            Debug.LogError(e.Message, this);
		            initFailed = true;
		        }
		        catch (DllNotFoundException e)
		        {
		            status = "Could not load a dll file. Make sure that the steam_api.dll/libsteam_api.dylib file is placed at the correct location. See the documentation for more info.";
		            Debug.LogError(status, this);
		            Debug.LogError(e.Message, this);
		            initFailed = true;
		        }

		        if (initFailed)
		        {
		            // Returning here skips DontDestroyOnLoad and the exception hook, so this
		            // component stays tied to its scene and never becomes the active instance.
		            SteamInterface = null;
		            return;
		        }
		        status = "Steamworks initialized and ready to use.";
		        DontDestroyOnLoad(this);
		        activeInstance = this;
		    
		        SteamInterface.ExceptionThrown += new ManagedSteam.Steam.ExceptionDelegate(ExceptionThrown);
		    }
		    else
		    {
		    	// Destroy(this) removes only this component, not its GameObject.
		    	Destroy(this);
		    }
		}
		
		private void ExceptionThrown(Exception e)
		{
		    Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
		
		void Update()
		{
			if (SteamInterface == null)
				return;
			
			SteamInterface.Update();
		}
		
		void OnDestroy()
		{
			// Only the instance that initialized Steam cleans up, so destroying any other instance
			// leaves the shared interface running.
			if (activeInstance == this)
			{
			    activeInstance = null;
			    Cleanup();
			}
		}

		void OnApplicationQuit()
		{
		    Cleanup();
		}

		private void Cleanup()
		{
		    // The null check and reset make Cleanup safe to call twice, so OnApplicationQuit and
		    // OnDestroy together shut down only once.
		    if (SteamInterface != null)
		    {
		        // In the editor only managed resources are released; the AlreadyLoadedException
		        // message in Awake names this as the way to avoid that error on a later
		        // Initialize. Builds call Shutdown instead.
		        if (Application.isEditor)
		            SteamInterface.ReleaseManagedResources();
		        else
		            SteamInterface.Shutdown();

		        SteamInterface = null;
		        Debug.Log("STEAM CLEANUP DONE!");
		    }
		}
	}
}
