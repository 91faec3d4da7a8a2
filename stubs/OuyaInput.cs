// Stand-in for the OUYA controller input, not the controller's own library: no OUYA console here.
// It reports what the host says the controller does: axes 0 and buttons up unless a typed command
// moves them. Only the values the scripts name.
using System.Collections.Generic;

public enum OuyaAxis { DPadX, LStickX }
public enum OuyaButton { O }
public enum OuyaPlayer { P1 }

public static class OuyaInput
{
	public static readonly Dictionary<OuyaAxis, float> axes = new Dictionary<OuyaAxis, float>();
	public static readonly HashSet<OuyaButton> buttonsDown = new HashSet<OuyaButton>();

	public static float GetAxis(OuyaAxis axis, OuyaPlayer player) { float value; axes.TryGetValue(axis, out value); return value; }
	public static bool GetButtonDown(OuyaButton button, OuyaPlayer player) { return buttonsDown.Contains(button); }
}
