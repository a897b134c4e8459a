// Stand-in for UnityEngine.WWW: a GET in the background. A host name that Host.RouteWeb routes to
// a stand-in is answered by it in-process; a host under a name reserved never to resolve
// (.example, .invalid, .test) fails as an unknown host does; any other address is fetched over
// HTTP for real. A coroutine that yields it waits until it is done. text is "" and error is set on a failure;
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
			Uri address = new Uri(url.Contains("://") ? url : "http://" + url);
			Func<string, byte[]> route = Host.Route(address);
			if (route != null)
				download = Task.FromResult(route(url));
			else if (address.Host.EndsWith(".example") || address.Host.EndsWith(".invalid") || address.Host.EndsWith(".test"))
				download = Task.FromException<byte[]>(new HttpRequestException("Cannot resolve destination host: " + address.Host));
			else
				download = client.GetByteArrayAsync(address);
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
