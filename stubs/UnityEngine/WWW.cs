// Stand-in for UnityEngine.WWW and WWWForm: requests go over a real HTTP client (which honours the `http_proxy`
// setting); `isDone` waits for the answer (or the error).
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		private static readonly HttpClient _client = new HttpClient();
		private readonly Task _request;

		public string text { get; private set; }
		public string error { get; private set; }

		public WWW( string p_url, WWWForm p_form )
		{
			text = "";
			_request = Send( p_url, new FormUrlEncodedContent( p_form.fields ) );
		}

		private async Task Send( string p_url, HttpContent p_content )
		{
			try
			{
				HttpResponseMessage response = await _client.PostAsync( p_url, p_content );
				text = await response.Content.ReadAsStringAsync();
				if ( !response.IsSuccessStatusCode ) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch ( System.Exception e )
			{
				error = e.Message;
			}
		}

		/// <summary>The answer (or the error) is awaited when first asked for, so a run repeats exactly whatever the
		/// network's speed.</summary>
		public bool isDone
		{
			get
			{
				_request.Wait();
				return true;
			}
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField( string p_name, string p_value )
		{
			fields.Add( new KeyValuePair<string, string>( p_name, p_value ) );
		}

		public void AddField( string p_name, int p_value )
		{
			AddField( p_name, p_value.ToString() );
		}
	}
}
