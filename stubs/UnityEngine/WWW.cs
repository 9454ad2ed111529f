// Unity engine stand-in: WWW and WWWForm, a real HTTP GET/POST through HttpClient in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		volatile bool done;
		string text_ = "";
		string error_;
		byte[] bytes_ = new byte[0];

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			Task.Run(() => Fetch(url, form));
		}

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null
					? await client.GetAsync(url)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				bytes_ = await response.Content.ReadAsByteArrayAsync();
				text_ = System.Text.Encoding.UTF8.GetString(bytes_);
				if (!response.IsSuccessStatusCode)
					error_ = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error_ = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public string text { get { return done ? text_ : ""; } }
		public string error { get { return done ? error_ : null; } }
		public byte[] bytes { get { return done ? bytes_ : new byte[0]; } }
		public override bool keepWaiting { get { return !done; } }

		public void Dispose() { }
	}
}
