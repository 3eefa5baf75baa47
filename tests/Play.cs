using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

/// <summary>Runs scenes as the player does: a camera tagged MainCamera and scripts, then frames with input.</summary>
public static class Play
{
	public static StringWriter log;

	public static void Scene( params Type[] p_scripts )
	{
		Engine.Reset();
		log = new StringWriter();
		Engine.output = log;
		GameObject cam = new GameObject( "Main Camera" );
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		foreach ( Type script in p_scripts ) new GameObject( script.Name ).AddComponent( script );
	}

	public static void Frame( Action p_input = null )
	{
		InputFeed.BeginFrame();
		if ( p_input != null ) p_input();
		Engine.Frame();
	}
}
