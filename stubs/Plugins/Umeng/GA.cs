// Stand-in for Umeng.GA, the game-analytics part of the Umeng SDK: level events are logged.
using UnityEngine;

namespace Umeng {
	public static class GA {
		public static void StartLevel(string level) {
			Debug.Log("Umeng.GA.StartLevel " + level);
		}

		public static void FinishLevel(string level) {
			Debug.Log("Umeng.GA.FinishLevel " + level);
		}
	}
}
