using UnityEngine;

// The switch links of the level being edited or test-played: each switch orb (water orb, bar orb)
// registers under its own id as the switch, and every jet or bar linked to it registers under
// that same id as a target. The black star registers with id -1 and the type of the star it
// turns into (81). Cleared when a level is unloaded. Nothing in the game reads the map back,
// so nothing is kept.
public class TriggerMap {
	// A target linked to the switch id, or the switch itself.
	public void add(GameObject obj, int id, bool isSwitch = false)
	{
	}

	public void add(GameObject obj, int id, int type, bool isSwitch)
	{
	}

	public void Clear()
	{
	}
}
