// The scenes the code expects, as the engine would load them: each object with its scripts, named by class.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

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

	/// <summary>Gives each public field of the script that wants a scene object (a GameObject, a component or another
	/// engine object) and holds none a blank one of that kind, named after the field.</summary>
	private static void GiveBlanks( Component p_script )
	{
		foreach ( FieldInfo field in p_script.GetType().GetFields( BindingFlags.Instance | BindingFlags.Public ) )
		{
			Type kind = field.FieldType;
			if ( field.GetValue( p_script ) != null || kind.IsAbstract || !typeof( Object ).IsAssignableFrom( kind ) ) continue;
			if ( kind == typeof( GameObject ) ) field.SetValue( p_script, Engine.Placeholder( field.Name ) );
			else if ( typeof( Component ).IsAssignableFrom( kind ) ) field.SetValue( p_script, Engine.Placeholder( field.Name ).GetComponent( kind ) );
			else if ( kind.GetConstructor( Type.EmptyTypes ) != null )
			{
				Object blank = (Object)Activator.CreateInstance( kind );
				blank.name = field.Name;
				field.SetValue( p_script, blank );
			}
		}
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
			// As a scene would, the script gets its public fields set before it wakes.
			GameObject go = new GameObject( script );
			go.SetActive( false );
			Component c = go.AddComponent( script );
			if ( c == null ) Debug.LogError( "The script " + script + " could not be found" );
			else GiveBlanks( c );
			go.SetActive( true );
			return true;
		}
		return false;
	}
}
