// Stand-in for XInputDotNetPure's pad device: it keeps each pad's two motor values and writes each change to standard error.
using System;

namespace XInputDotNetPure {

	public enum PlayerIndex { One, Two, Three, Four }

	public static class GamePad {
		static readonly float[,] motors = new float[4, 2];

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) {
			int pad = (int)playerIndex;
			if (motors[pad, 0] == leftMotor && motors[pad, 1] == rightMotor) return;
			motors[pad, 0] = leftMotor;
			motors[pad, 1] = rightMotor;
			Console.Error.WriteLine("[pad " + playerIndex + "] vibration " + leftMotor + " " + rightMotor);
		}
	}
}
