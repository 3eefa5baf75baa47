// The scenes the code expects, as the engine would load them: each object with its scripts, named by class.
using UnityEngine;

public static class Scenes
{
	private static GameObject Camera()
	{
		GameObject cam = new GameObject( "Main Camera" );
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	private static void Add( GameObject p_go, string p_script )
	{
		if ( p_go.AddComponent( p_script ) == null ) Debug.LogError( "The script " + p_script + " could not be found" );
	}

	private static GameObject Holder( string p_name, params string[] p_scripts )
	{
		GameObject go = new GameObject( p_name );
		foreach ( string script in p_scripts ) Add( go, script );
		return go;
	}

	public static bool Build( string p_name )
	{
		switch ( p_name )
		{
			case "Launcher":
				Camera();
				Holder( "Launcher", "MySteamPlugin" );
				return true;
			case "Activation":
				Camera();
				Holder( "Activation", "ActivationManager", "ActivationCleaner" );
				return true;
			case "Main":
				// The camera carries the image effects that CameraManager looks up by name.
				GameObject cam = Camera();
				Add( cam, "NoiseEffect" );
				Add( cam, "BloomAndLensFlares" );
				Holder( "Steam", "Transcripted.steam.SteamManager", "Transcripted.steam.SteamStatsAchievements", "Transcripted.steam.SteamLeaderboard" );
				Holder( "AlienFX", "AlienFXManager" );
				Holder( "Main", "Transcripted.Main" );
				return true;
		}
		if ( p_name.StartsWith( "Script:" ) )
		{
			string script = p_name.Substring( "Script:".Length );
			Camera();
			Holder( script, script );
			return true;
		}
		return false;
	}
}
