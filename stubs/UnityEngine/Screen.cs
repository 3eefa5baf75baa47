// Stand-in for UnityEngine.Screen: a 1280x720 window on a 1920x1080 desktop unless the code sets another resolution.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		public static bool showCursor;

		public static Resolution currentResolution
		{
			get { return new Resolution( 1920, 1080 ); }
		}

		public static Resolution[] resolutions
		{
			get
			{
				return new Resolution[] {
					new Resolution( 800, 600 ), new Resolution( 1024, 768 ), new Resolution( 1280, 720 ), new Resolution( 1280, 1024 ),
					new Resolution( 1366, 768 ), new Resolution( 1600, 900 ), new Resolution( 1920, 1080 ) };
			}
		}

		static Screen()
		{
			Reset();
		}

		internal static void Reset()
		{
			width = 1280;
			height = 720;
			fullScreen = false;
		}

		public static void SetResolution( int p_width, int p_height, bool p_fullScreen )
		{
			// The size changes at once here; the engine applies a new resolution at the end of the
			// frame.
			width = p_width;
			height = p_height;
			fullScreen = p_fullScreen;
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;

		internal Resolution( int p_width, int p_height )
		{
			width = p_width;
			height = p_height;
		}
	}
}
