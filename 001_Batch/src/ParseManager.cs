using System.Collections.Generic;
using Parse;

/// <summary>
/// The game's server's message for players: empty until the server has one, then the message.
/// Each call asks the server while no message has come.
/// </summary>
public static class ParseManager {

	private static string batchMessage = string.Empty;

	public static string GetBatchMessage() {
		if (batchMessage == string.Empty) {
			ParseCloud.CallFunctionAsync<string>("getbatchmessage", new Dictionary<string, object>()).ContinueWith(t => {
				if (!t.IsFaulted && t.Result != null) {
					batchMessage = t.Result;
				}
			});
		}
		return batchMessage;
	}
}
