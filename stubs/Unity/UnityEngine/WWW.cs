// Stand-in for the Unity engine's WWW: a real HTTP GET, or POST of a WWWForm, and file:// reads.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] data = new byte[0];
		string failure;
		Texture2D tex;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				task = Fetch(form?.Content());
				return;
			}
			task = Task.CompletedTask;
			string path = url.Substring(7);
			if (!File.Exists(path)) path = Uri.UnescapeDataString(path);
			try { data = File.ReadAllBytes(path); }
			catch (Exception e) { failure = e.Message; }
		}

		async Task Fetch(HttpContent post)
		{
			try
			{
				using HttpResponseMessage r = post == null ? await client.GetAsync(url) : await client.PostAsync(url, post);
				data = await r.Content.ReadAsByteArrayAsync();
				if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { failure = e.Message; }
		}

		public string url { get; }
		public bool isDone { get { return task.IsCompleted; } }

		// Reading before the download is done waits for it.
		public string error { get { task.Wait(); return failure; } }
		public byte[] bytes { get { task.Wait(); return data; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		// Releases the request; a texture already read from it stays.
		public void Dispose() { }

		// The picture's size; data that is no PNG or JPEG gives an 8x8 texture as in Unity; null on error.
		public Texture2D texture
		{
			get
			{
				if (error != null) return null;
				if (tex is null)
				{
					tex = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(url) };
					tex.LoadImage(data);
				}
				return tex;
			}
		}
	}
}
