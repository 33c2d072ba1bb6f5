// Stand-in for the Unity engine's WWWForm: fields posted form-urlencoded.
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		/// <summary>
		/// Always form-urlencoded; Unity's WWWForm turns to multipart form data once binary data is
		/// added, which this stub cannot hold.
		/// </summary>
		internal HttpContent Content() { return new FormUrlEncodedContent(fields); }
	}
}
