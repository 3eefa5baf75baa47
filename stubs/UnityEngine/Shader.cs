// Stand-in for UnityEngine.Shader: a named shader; nothing is compiled or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

		public static int globalMaximumLOD;

		public static Shader Find( string p_name )
		{
			Shader shader;
			if ( !_shaders.TryGetValue( p_name, out shader ) )
			{
				shader = new Shader();
				shader.name = p_name;
				_shaders[ p_name ] = shader;
			}
			return shader;
		}
	}
}
