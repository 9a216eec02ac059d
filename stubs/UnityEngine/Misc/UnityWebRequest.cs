// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity is not available here): Get is a real HTTP GET through
// HttpClient, which honours http_proxy. SendWebRequest starts it; the operation completes in the next frame, which
// waits for the answer (up to the 10 s timeout), so a coroutine that yields it resumes with the result.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public string text { get; internal set; }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation { }

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly string url;

		UnityWebRequest(string url) { this.url = url; }

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

		public DownloadHandler downloadHandler { get; } = new DownloadHandler();
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError => responseCode >= 400;

		/// <summary>The answer is read whole when it arrives, so nothing is left to release.</summary>
		public void Dispose() { }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var op = new UnityWebRequestAsyncOperation();
			var task = client.GetAsync(url);
			Action tick = null;
			tick = () =>
			{
				Engine.BeforeUpdate -= tick;
				try
				{
					var res = task.GetAwaiter().GetResult();
					responseCode = (long)res.StatusCode;
					downloadHandler.text = res.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + res.ReasonPhrase;
				}
				catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
				{
					isNetworkError = true;
					error = e.Message;
				}
				op.Complete();
			};
			Engine.BeforeUpdate += tick;
			return op;
		}
	}
}
