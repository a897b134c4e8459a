using System.Collections.Generic;
using Parse;

/// <summary>
/// The game's server's message for players: empty until the server has one, then the message.
/// While no message has come, a call asks the server again once its last question is answered.
/// </summary>
public static class ParseManager {

	private static string batchMessage = string.Empty;
	private static bool asking;

	public static string GetBatchMessage() {
		if (batchMessage == string.Empty && !asking) {
			asking = true;
			ParseCloud.CallFunctionAsync<string>("getbatchmessage", new Dictionary<string, object>()).ContinueWith(t => {
				asking = false;
				if (!t.IsFaulted && t.Result != null) {
					batchMessage = t.Result;
				}
			});
		}
		return batchMessage;
	}
}
