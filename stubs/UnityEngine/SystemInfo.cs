// Stand-in for UnityEngine.SystemInfo: the graphics card's memory in megabytes, from the UNITY_GRAPHICS_MEMORY
// setting (1024 when unset), since nothing here has a graphics device.
using System;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static int graphicsMemorySize
		{
			get
			{
				int size;
				return int.TryParse( Environment.GetEnvironmentVariable( "UNITY_GRAPHICS_MEMORY" ), out size ) ? size : 1024;
			}
		}
	}
}
