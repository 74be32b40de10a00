// Stand-in for the GameSparks SDK, talking to GameSparksServer, an in-process stand-in for the
// game's server (no network): authentication by device and the game's two events.
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks {
	// The stand-in's own: the server keeps each player's highest completed level.
	public static class GameSparksServer {
		private static readonly Dictionary<string, long> highestLevels = new Dictionary<string, long>();

		// Registers the device as a player; its id is the player's id.
		public static string Authenticate(string deviceId) {
			if (!highestLevels.ContainsKey(deviceId)) {
				highestLevels[deviceId] = 0;
			}
			return deviceId;
		}

		// The script data of the answer, or null for an error.
		public static GSData LogEvent(string playerId, string eventKey, IDictionary<string, long> attributes) {
			GSData data = new GSData();
			if (eventKey == "LEVEL_COMPLETED_EVT" && attributes.ContainsKey("LEVEL")) {
				highestLevels[playerId] = Math.Max(highestLevels[playerId], attributes["LEVEL"]);
			} else if (eventKey == "GET_LEVEL_COMPLETED_COUNT") {
				for (int level = 12; level <= 72; level += 12) {
					int players = 0;
					foreach (long highest in highestLevels.Values) {
						if (highest >= level) {
							players++;
						}
					}
					data.values["COMPLETED_" + level] = players;
				}
			} else {
				return null;
			}
			return data;
		}

		public static void Reset() {
			highestLevels.Clear();
			GS.playerId = null;
		}
	}
}

namespace GameSparks.Core {
	public interface IGameSparksTimer {
	}

	public static class GS {
		internal static string playerId;

		// The stand-in server is always there.
		public static bool Available {
			get { return true; }
		}

		public static bool Authenticated {
			get { return playerId != null; }
		}

#pragma warning disable 67 // the server is there from the start, so availability never changes
		public static event Action<bool> GameSparksAvailable;
#pragma warning restore 67
		public static event Action<string> GameSparksAuthenticated;

		internal static void RaiseAuthenticated() {
			if (GameSparksAuthenticated != null) {
				GameSparksAuthenticated(playerId);
			}
		}
	}

	public class GSData {
		internal readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public int? GetInt(string key) {
			return values.ContainsKey(key) ? values[key] : (int?)null;
		}
	}
}

namespace GameSparks.Api.Requests {
	public class DeviceAuthenticationRequest {
		private const string deviceId = "this-device";

		// Answers at once: the callback, then the GameSparksAuthenticated event.
		public void Send(Action<AuthenticationResponse> callback) {
			GS.playerId = GameSparksServer.Authenticate(deviceId);
			callback(new AuthenticationResponse());
			GS.RaiseAuthenticated();
		}
	}

	public class LogEventRequest {
		private string eventKey;
		private readonly Dictionary<string, long> attributes = new Dictionary<string, long>();

		public LogEventRequest SetEventKey(string key) {
			eventKey = key;
			return this;
		}

		public LogEventRequest SetEventAttribute(string name, long value) {
			attributes[name] = value;
			return this;
		}

		// Answers at once; unauthenticated or an unknown event, the answer has errors.
		public void Send(Action<LogEventResponse> callback) {
			callback(new LogEventResponse(GS.Authenticated ? GameSparksServer.LogEvent(GS.playerId, eventKey, attributes) : null));
		}
	}
}

namespace GameSparks.Api.Responses {
	public class AuthenticationResponse {
		public bool HasErrors {
			get { return false; }
		}
	}

	public class LogEventResponse {
		public LogEventResponse(GSData scriptData) {
			ScriptData = scriptData;
		}

		public GSData ScriptData { get; private set; }

		public bool HasErrors {
			get { return ScriptData == null; }
		}
	}
}

// The game names these namespaces; it uses no type of theirs.
namespace GameSparks.Api.Messages {
}

namespace GameSparks.Api.Events {
}
