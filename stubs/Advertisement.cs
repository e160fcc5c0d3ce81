// Stand-in of the ad service: it records the game id it is initialized with and shows no ads.
using System;

namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; internal set; }
		public static string gameId { get; internal set; }

		// an empty id is refused
		public static void Initialize (string appId) {
			if (string.IsNullOrEmpty(appId)) {
				Console.Error.WriteLine("Advertisement: Initialize needs a game id");
				return;
			}
			gameId = appId;
			isInitialized = true;
		}
	}
}
