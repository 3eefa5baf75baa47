// Stand-in for UnityEngine.Material: a shader and the named properties (colours, floats, vectors, textures) set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

		public Shader shader;

		public Material( Shader p_shader )
		{
			shader = p_shader;
			name = p_shader == null ? "" : p_shader.name;
		}

		public Material( Material p_source )
		{
			shader = p_source.shader;
			name = p_source.name;
			foreach ( KeyValuePair<string, object> pair in p_source._properties ) _properties[ pair.Key ] = pair.Value;
		}

		public Color color
		{
			set { SetColor( "_Color", value ); }
		}

		public Texture mainTexture
		{
			get { return GetTexture( "_MainTex" ); }
			set { SetTexture( "_MainTex", value ); }
		}

		/// <summary>The stand-in's shaders declare no property list: the main texture and colour are taken as present,
		/// and so is any property that has been set.</summary>
		public bool HasProperty( string p_name )
		{
			return p_name == "_MainTex" || p_name == "_Color" || _properties.ContainsKey( p_name );
		}

		private T Get<T>( string p_name, T p_default )
		{
			object value;
			return _properties.TryGetValue( p_name, out value ) && value is T ? (T)value : p_default;
		}

		public void SetColor( string p_name, Color p_value ) { _properties[ p_name ] = p_value; }
		public Color GetColor( string p_name ) { return Get( p_name, Color.white ); }
		public void SetFloat( string p_name, float p_value ) { _properties[ p_name ] = p_value; }
		public void SetVector( string p_name, Vector4 p_value ) { _properties[ p_name ] = p_value; }
		public void SetTexture( string p_name, Texture p_value ) { _properties[ p_name ] = p_value; }
		public Texture GetTexture( string p_name ) { return Get<Texture>( p_name, null ); }
		public void SetTextureOffset( string p_name, Vector2 p_value ) { _properties[ p_name + "_ST" ] = p_value; }
	}
}
