// Stand-in for UnityEngine.WWW: a GET in the background. A host name that Host.RouteWeb routes to
// a stand-in is answered by it in-process; any other address is fetched over HTTP for real. A
// coroutine that yields it waits until it is done. text is "" and error is set on a failure;
// texture is a blank Texture2D of the answered image's size (PNG), 8 x 8 for anything else.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> download;

		public WWW(string url)
		{
			this.url = url;
			Func<string, byte[]> route = Host.Route(url);
			download = route != null ? Task.FromResult(route(url)) : client.GetByteArrayAsync(url.Contains("://") ? url : "http://" + url);
		}

		public string url { get; private set; }
		public bool isDone { get { return download.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }

		public string error
		{
			get
			{
				if (!isDone)
					return null;
				if (download.IsFaulted)
					return download.Exception.GetBaseException().Message;
				return download.Result == null ? "404 Not Found" : null;
			}
		}

		byte[] bytes { get { return isDone && error == null ? download.Result : new byte[0]; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				byte[] data = bytes;
				// A PNG gives its size in its header chunk: width and height, big-endian, at 16 and 20.
				if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
					return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
				return new Texture2D(8, 8);
			}
		}

		static int BigEndian(byte[] data, int at)
		{
			return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
		}

		public void Dispose()
		{
		}
	}
}
