// Unity engine stand-in: WWW and WWWForm, a real HTTP POST through HttpClient in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public sealed class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW : CustomYieldInstruction {
		static readonly HttpClient client = new HttpClient();

		volatile bool done;
		string text_ = "";
		string error_;

		public WWW(string url, WWWForm form) { Task.Run(() => Fetch(url, form)); }

		async Task Fetch(string url, WWWForm form) {
			try {
				HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text_ = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode)
					error_ = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error_ = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			done = true;
		}

		public string text { get { return done ? text_ : ""; } }
		public string error { get { return done ? error_ : null; } }
		public override bool keepWaiting { get { return !done; } }
	}
}
