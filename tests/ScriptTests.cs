using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Transcripted.dormefen;
using UnityEngine;
using Xunit;

/// <summary>The loose engine scripts (activation, keyboard lights, test and benchmark scripts) and the game's
/// tool scripts, each started as the engine starts it: in its scene, or alone with `--script`.</summary>
public class ScriptTests
{
	// The activation screens lay out an 800x600 window from its top left; the mouse counts from the bottom left.
	private static string ActivationClick( int p_frame, int p_x, int p_y )
	{
		return p_frame + " mouse " + p_x + " " + ( 600 - p_y ) + "\n" + ( p_frame + 1 ) + " click\n";
	}

	[Fact]
	public void ActivationStoresTheLanguageRefusesEveryKeyAndCloseQuits()
	{
		string home = Player.NewHome();
		// French flag; Continue with the field empty; the field, a key, Continue; Close.
		string input = "3 dump\n" + ActivationClick( 4, 487, 252 ) + ActivationClick( 8, 205, 350 ) + ActivationClick( 11, 250, 297 )
			+ "14 type ABCD-1234-EFGH\n" + ActivationClick( 16, 205, 350 ) + "19 dump\n" + ActivationClick( 20, 730, 540 ) + "40 dump\n";
		string output = Player.Run( "--scene Activation", input, home );
		Assert.Equal( 8, Player.Dump( output, 3 ).Split( "gui Button" ).Length - 1 );
		Assert.Contains( "gui Button \"FR\" (x:430.00, y:210.00, width:114.00, height:84.00)", Player.Dump( output, 3 ) );
		Assert.Contains( "lang\tFrench", File.ReadAllText( Path.Combine( home, ".unity_stub", "PlayerPrefs.txt" ) ) );
		// Continue with the field empty (9) does nothing; the typed key (17) goes to the library, which refuses it.
		Assert.Contains( "[5] Invariant Language (Invariant Country)\n[17] CHECK_KEY_VALIDITY\n[18] check_key_validity BP1\n"
			+ "[18] Test Key result: 0\n[18] activationResult : ActivationFailedInvalidSerialKey\n", output );
		Assert.Contains( "gui Label \"This serial key is not valid.\"", Player.Dump( output, 19 ) );
		Assert.Contains( "gui TextField \"ABCD-1234-EFGH\"", Player.Dump( output, 19 ) );
		Assert.Contains( "[21] QUIT!\nSerialKeyActivation: SK_Uninitialize\n", output );
		Assert.DoesNotContain( "[40] dump", output );
		Assert.DoesNotContain( "Go Main", output );
		// A later start finds the language and no key: straight to the key entry.
		Assert.StartsWith( "[1] No SerialKey found...\n[1] setLanguage\n", Player.Run( "--scene Activation", "2 quit\n", home ) );
	}

	[Fact]
	public void EachFlagStoresItsLanguageAndGivesTheGameItsCode()
	{
		string prefs = Path.Combine( Player.NewHome(), "PlayerPrefs.txt" ), lang = DormefenLanguage.lang;
		Environment.SetEnvironmentVariable( "UNITY_PLAYERPREFS", prefs );
		try
		{
			string[] names = { "English", "German", "French", "Spanish", "Italian", "Czech", "Polish", "Russian" };
			string[] codes = { "EN", "GE", "FR", "SP", "IT", "CZ", "PL", "RU" };
			for ( int i = 0; i < 8; i++ )
			{
				File.Delete( prefs );
				PlayerPrefs.Reload();
				Play.Scene( typeof( ActivationManager ) );
				Play.Frame();
				// Flags stand four to a row, 160 px apart, from (110, 210) and (110, 390) at the window's top left.
				Play.Frame( () => { InputFeed.Mouse( 167 + i % 4 * 160, 600 - 252 - i / 4 * 180 ); InputFeed.Click( 0 ); } );
				Play.Frame();
				Assert.Equal( names[ i ], PlayerPrefs.GetString( "lang" ) );
				Assert.Equal( codes[ i ], DormefenLanguage.lang );
				Assert.DoesNotContain( "Exception", Play.log.ToString() );
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable( "UNITY_PLAYERPREFS", null );
			PlayerPrefs.Reload();
			DormefenLanguage.lang = lang;
		}
	}

	[Fact]
	public void KeyboardLightsFollowTheAvatarsHPAndCarriedCubeInALevelAndStopOnQuit()
	{
		// Challenge 1 on a pad (main menu CHALLENGES, then START): fire with the aim turning while zigzagging, to the death.
		string home = Player.NewHome( "Controller\tPAD\n" );
		StringBuilder input = new StringBuilder( "1 joystick Xbox 360 Controller\n900 mouse 1040 560\n902 click\n1000 mouse 960 340\n1002 click\n1040 axis Fire 1\n" );
		for ( int f = 1040; f < 12000; f += 10 )
		{
			input.AppendFormat( System.Globalization.CultureInfo.InvariantCulture, "{0} axis AimingHorizontal {1:0.###}\n{0} axis AimingVertical {2:0.###}\n", f, Math.Cos( f / 20.0 ), Math.Sin( f / 20.0 ) );
			if ( f % 40 == 0 ) input.Append( f + " axis GPadHorizontal " + ( f / 40 % 2 == 1 ? "1" : "-1" ) + "\n" );
			if ( ( f - 1040 ) % 100 == 0 ) input.Append( f + " axis GPadVertical " + ( f / 100 % 2 == 1 ? "1" : "-1" ) + "\n" );
		}
		string output = Player.Run( "", input + "12000 quit\n", home );
		string background = "AlienFX: SetLightFX mask=134217727 rgba=0,114,242,255 pulse=0\nAlienFX: UpdateLightFX\n";
		int start = output.IndexOf( "] startGame Level : 1\n" ), end = output.IndexOf( "] End Level : Challenge1\n" );
		Assert.True( 0 < start && start < end );
		Assert.Contains( "init success : 1\n" + background, output.Substring( 0, start ) );
		// The HP zone (the rear lights) goes from green to red as the HP fall, pulsing below a third.
		string[] hp = output.Substring( start, end - start ).Split( '\n' ).Where( l => l.StartsWith( "AlienFX: SetLightFX mask=133955584 " ) ).ToArray();
		Assert.Equal( "AlienFX: SetLightFX mask=133955584 rgba=0,255,0,255 pulse=0", hp[ 0 ] );
		int[] red = hp.Select( l => int.Parse( l.Split( '=' )[ 2 ].Split( ',' )[ 0 ] ) ).ToArray();
		Assert.True( red.Zip( red.Skip( 1 ), ( a, b ) => a < b ).All( up => up ) && red[ red.Length - 1 ] > 240 );
		Assert.EndsWith( "pulse=1", hp[ hp.Length - 1 ] );
		// A grabbed cube lights the front zone in its colour.
		int grab = output.IndexOf( "audio: play ZumaGrab" );
		Assert.True( start < grab && grab < end );
		string dna = output.Substring( grab ).Split( '\n' ).First( l => l.StartsWith( "AlienFX: SetLightFX mask=262143 " ) );
		Assert.Contains( dna.Split( ' ' )[ 3 ], Enum.GetValues<Transcripted.puzzle.DNA_Color>().Select( c => CubeLight( Transcripted.puzzle.DNA_Puzzle.getDNAColor( c ) ) ) );
		// The level's end gives the background colour back; the quit stops the lights.
		Assert.StartsWith( background, output.Substring( output.IndexOf( '\n', end ) + 1 ) );
		Assert.EndsWith( "AlienFX: StopLightFX\n", output );
	}

	private static string CubeLight( Color p_color )
	{
		return "rgba=" + (int)( p_color.r * 255 ) + "," + (int)( p_color.g * 255 ) + "," + (int)( p_color.b * 255 ) + ",255";
	}

	[Fact]
	public void BenchmarksLogTheirFigures()
	{
		Assert.Matches( @"^\[1\] ListForeach : [0-9.E-]+\n\[1\] ListAddRange : [0-9.E-]+\n$", Player.Run( "--script AddRangeBench", "1 quit\n" ) );
		Assert.Matches( @"^\[1\] MAX TIME : [0-9.E-]+\n\[1\] MUL TIME : [0-9.E-]+\n$", Player.Run( "--script BenchRandom", "1 quit\n" ) );
		Assert.Matches( @"^\[1\] TOTAL TIME : [0-9.E-]+\n$", Player.Run( "--script TestVector2MemoryAllocation", "1 quit\n" ) );
	}

	[Fact]
	public void TheSoundTestButtonsPlayFadeAndStopItsClip()
	{
		// Buttons 100x50 at (0, 0), (0, 100) and (0, 200) from the top left of the 1280x720 screen: play, fade, play, stop.
		string input = "2 mouse 50 695\n3 click\n10 mouse 50 595\n11 click\n70 mouse 50 695\n71 click\n80 mouse 50 495\n81 click\n";
		string output = Player.Run( "--script SoundManager", input );
		// The fade takes 0.8 s (48 frames), then stops the clip.
		Assert.Equal( "[3] audio: play testMusic volume 1\n[60] audio: stop testMusic\n[71] audio: play testMusic volume 1\n"
			+ "[81] audio: stop testMusic\n", output );
	}

	[Fact]
	public void ScriptsGetBlankObjectsForTheirSceneFields()
	{
		string output = Player.Run( "--script TentacleAnimation", "3 dump\n" );
		Assert.Contains( "  myTentacle 0,0,0", output );
		Assert.Contains( "                  Bone08 0,0,0", output );
		Assert.DoesNotContain( "Exception", output );
		// One 1/30 s step every other frame: 100 cos(count / 50) on x and y.
		output = Player.Run( "--script TestFixedTimeStep", "100 dump\n" );
		Assert.Contains( "  myCube 54.03,54.03,0", output );
	}

	[Fact]
	public void PhysXScriptCastsItsRayThroughTheCubesOnAClick()
	{
		Play.Scene( typeof( physXScript ) );
		// At 1000x600 the 50 columns and rows stand 20 px apart: cube 775 lies on the camera's axis, where the ray goes.
		Screen.SetResolution( 1000, 600, false );
		Play.Frame();
		Assert.Equal( 10000, GameObject.FindObjectsOfType( typeof( BoxCollider ) ).Length );
		Play.Frame( () => InputFeed.Click( 0 ) );
		Engine.Dump();
		Assert.Contains( "[2] hit\n", Play.log.ToString() );
		Assert.Matches( "gui Label \"processed in : [0-9.]+ seconds\"", Play.log.ToString() );
	}

	[Fact]
	public void MeshScriptsWorkOnTheMeshOfTheirObject()
	{
		Play.Scene();
		GameObject cube = GameObject.CreatePrimitive( PrimitiveType.Cube );
		cube.AddComponent<TestVisible>();
		cube.AddComponent<debugTangents>();
		cube.AddComponent<BG_deformation>();
		GameObject screen = GameObject.CreatePrimitive( PrimitiveType.Cube );
		screen.renderer.material.mainTexture = Resources.Load( "Videos_Voices/Hints/Hint_Challenge2" ) as MovieTexture;
		screen.AddComponent<TestVideo>();
		// Decor panels under one object: the back one is pushed 1600 deep, the middle one kept at 0.
		GameObject panels = new GameObject( "Panels" );
		foreach ( string name in new[] { "Back", "Middle" } )
		{
			GameObject panel = GameObject.CreatePrimitive( PrimitiveType.Cube );
			panel.name = name;
			panel.transform.parent = panels.transform;
		}
		panels.AddComponent<testAlignScript>();
		Play.Frame();
		string log = Play.log.ToString();
		Assert.Contains( "[1] Panels // Back bounds : (0.0, 0.0, 1600.0)\n", log );
		Assert.Contains( "[1] Panels // Middle bounds : (0.0, 0.0, 0.0)\n", log );
		Assert.Equal( new Vector3( 5000, 5000, 0 ), panels.transform.Find( "Back" ).GetComponent<MeshFilter>().mesh.bounds.size );
		// The stand-in's cube has 8 corners, each with the mean of its three faces' normals.
		Assert.Contains( "[1] (-0.6, -0.6, -0.6)\n", log );
		Assert.Equal( 8, log.Split( "[1] (" ).Length - 1 );
		Assert.Contains( "[1] True\n", log );
		Assert.Contains( "[1] video: play Hint_Challenge2\n", log );
		Vector4[] tangents = cube.GetComponent<MeshFilter>().mesh.tangents;
		Assert.Equal( 8, tangents.Length );
		Assert.All( tangents, t => Assert.InRange( t.x, 4f, 6f ) );
	}

	[Fact]
	public void MakeLocCSVWritesTheTablesUnderTheDataFolder()
	{
		string data = Path.Combine( Player.NewHome(), "Assets" );
		CopyFolder( Application.dataPath, data );
		Player.Run( "--script Transcripted.MakeLocCSV", "1 quit\n", null, new Dictionary<string, string> { { "UNITY_DATA_PATH", data } } );
		foreach ( string table in new[] { "skills", "briefs", "coms", "hints", "menus", "replays", "popups", "goals" } )
		{
			Assert.StartsWith( "ID,EN,FR,IT,GE,SP", File.ReadAllText( Path.Combine( data, "Localisation", table + ".csv" ) ) );
		}
		Assert.Contains( "\nMENU_LABEL_BACK_0,Back,", File.ReadAllText( Path.Combine( data, "Localisation", "menus.csv" ) ) );
		Assert.Contains( ",3,BRIEF_LEVEL_01_STEP_01_SENTENCE_01,IA_hexa", File.ReadAllText( Path.Combine( data, "Localisation", "briefs.csv" ) ) );
	}

	private static void CopyFolder( string p_from, string p_to )
	{
		Directory.CreateDirectory( p_to );
		foreach ( string file in Directory.GetFiles( p_from ) ) File.Copy( file, Path.Combine( p_to, Path.GetFileName( file ) ) );
		foreach ( string folder in Directory.GetDirectories( p_from ) ) CopyFolder( folder, Path.Combine( p_to, Path.GetFileName( folder ) ) );
	}

	[Fact]
	public void TestTextScriptShowsItsTextFieldAndLogsTheCharacterCodes()
	{
		string output = Player.Run( "--script Transcripted.TestTextScript", "2 dump\n" );
		Assert.StartsWith( "[1] a : 97\n[1] a : 97\n[1] a : 97\n[1] a : 97\n[1] … : 8230\n", output );
		Assert.Contains( "[1] ’ : 8217\n", output );
		Assert.Contains( "    myTF 200,-50,0 renderer:on", output );
	}

	[Fact]
	public async Task TestRemotePostsTheNicknameAndScoreThroughTheProxySetting()
	{
		// The address in the code is reached only through this machine: the HTTP client honours http_proxy.
		TcpListener listener = new TcpListener( IPAddress.Loopback, 0 );
		listener.Start();
		Task<string> server = Task.Run( () => AnswerOnce( listener, "stored" ) );
		string proxy = "http://127.0.0.1:" + ( (IPEndPoint)listener.LocalEndpoint ).Port;
		// The field at (10, 10, 200, 20) and the send button at (10, 40, 100, 30) from the top left.
		string output = Player.Run( "--script Transcripted.TestRemote", "2 mouse 50 700\n3 click\n4 type Ada\n6 mouse 50 665\n7 click\n10 quit\n",
			null, new Dictionary<string, string> { { "http_proxy", proxy } } );
		string request = await server.WaitAsync( TimeSpan.FromSeconds( 10 ) );
		listener.Stop();
		Assert.StartsWith( "POST http://highscores.example/unityAssets/highscores.php ", request );
		Assert.Matches( "req=newhs&score=[0-9]+&nickname=Ada&cookie=todo&key=[0-9a-f]{32}$", request );
		Assert.Equal( "[7] sending score...\n[8] stored\n", output );
	}

	private static string AnswerOnce( TcpListener p_listener, string p_body )
	{
		using ( TcpClient client = p_listener.AcceptTcpClient() )
		{
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader( stream, Encoding.ASCII );
			string request = reader.ReadLine(), line;
			int length = 0;
			while ( ( line = reader.ReadLine() ) != "" )
			{
				if ( line.StartsWith( "Content-Length:", StringComparison.OrdinalIgnoreCase ) ) length = int.Parse( line.Substring( 15 ).Trim() );
			}
			char[] body = new char[ length ];
			for ( int read = 0; read < length; ) read += reader.Read( body, read, length - read );
			byte[] answer = Encoding.ASCII.GetBytes( "HTTP/1.1 200 OK\r\nContent-Length: " + p_body.Length + "\r\nConnection: close\r\n\r\n" + p_body );
			stream.Write( answer, 0, answer.Length );
			return request + "\n" + new string( body );
		}
	}
}
