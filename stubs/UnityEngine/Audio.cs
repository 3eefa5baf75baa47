// Stand-in for the engine's sound (AudioClip, AudioSource): nothing is heard, but a source plays for its clip's
// length (read from the WAV header of the placeholder file) and each start, and each stop of a started source, is
// printed as an `audio:` line.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }

		internal static AudioClip FromFile( string p_file )
		{
			AudioClip clip = new AudioClip();
			byte[] data = File.ReadAllBytes( p_file );
			if ( data.Length >= 44 )
			{
				int byteRate = BitConverter.ToInt32( data, 28 );
				int dataSize = BitConverter.ToInt32( data, 40 );
				clip.length = byteRate > 0 ? (float)dataSize / byteRate : 0f;
			}
			return clip;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		private float _startTime = -1f;
		private float _pausedAt = -1f;

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;

		public bool isPlaying
		{
			get { return _startTime >= 0f && clip != null && ( loop || Time.time - _startTime < clip.length ); }
		}

		/// <summary>Starts the clip, or goes on from where Pause left it.</summary>
		public void Play()
		{
			_startTime = Time.time - ( _pausedAt >= 0f ? _pausedAt : 0f );
			_pausedAt = -1f;
			LogPlay( clip, volume );
		}

		public void Pause()
		{
			if ( !isPlaying ) return;
			_pausedAt = Time.time - _startTime;
			_startTime = -1f;
		}

		public void Stop()
		{
			if ( _startTime >= 0f || _pausedAt >= 0f ) Engine.Log( "audio: stop " + ( clip == null ? "nothing" : clip.name ) );
			_startTime = -1f;
			_pausedAt = -1f;
		}

		public void PlayOneShot( AudioClip p_clip )
		{
			PlayOneShot( p_clip, 1f );
		}

		public void PlayOneShot( AudioClip p_clip, float p_volume )
		{
			LogPlay( p_clip, volume * p_volume );
		}

		private static void LogPlay( AudioClip p_clip, float p_volume )
		{
			Engine.Log( "audio: play " + ( p_clip == null ? "nothing" : p_clip.name ) + " volume " + Engine.Format( p_volume ) );
		}
	}

	/// <summary>Stand-in for UnityEngine.MovieTexture: a video placeholder, a blank picture that plays for the number
	/// of seconds its file holds as text (none: zero), of the frame size given beside them (none: 1280x720).</summary>
	public sealed class MovieTexture : Texture
	{
		private float _startTime = -1f;
		private AudioClip _audioClip;

		public float duration { get; private set; }
		public bool loop;

		internal static MovieTexture FromFile( string p_file )
		{
			MovieTexture movie = new MovieTexture();
			// "113.4 1280x720": the length, then the frame size the game lays the picture out against.
			string[] fields = ( File.ReadAllText( p_file ).Trim() + " 1280x720" ).Split( ' ' );
			float seconds;
			movie.duration = float.TryParse( fields[ 0 ], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds ) ? seconds : 0f;
			string[] size = fields[ 1 ].Split( 'x' );
			movie._width = int.Parse( size[ 0 ] );
			movie._height = int.Parse( size[ 1 ] );
			return movie;
		}

		public bool isPlaying
		{
			get { return _startTime >= 0f && ( loop || Time.time - _startTime < duration ); }
		}

		/// <summary>The video's sound track: a clip of the video's name and length.</summary>
		public AudioClip audioClip
		{
			get
			{
				if ( _audioClip == null )
				{
					_audioClip = new AudioClip();
					_audioClip.name = name;
					_audioClip.length = duration;
				}
				return _audioClip;
			}
		}

		public void Play()
		{
			_startTime = Time.time;
			Engine.Log( "video: play " + name );
		}

		public void Stop()
		{
			_startTime = -1f;
		}
	}
}
