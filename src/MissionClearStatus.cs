/// <summary>
/// Clear status of a quest mission as the finish result sends it: 0 not cleared, OPEN cleared in
/// this run (the stamp animates), CLEAR cleared before.
/// </summary>
public enum MissionClearStatus
{
	NONE,
	OPEN,
	CLEAR,
}
