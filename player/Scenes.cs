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

	public static bool Build( string p_name )
	{
		if ( p_name.StartsWith( "Script:" ) )
		{
			string script = p_name.Substring( "Script:".Length );
			Camera();
			Add( new GameObject( script ), script );
			return true;
		}
		return false;
	}
}
