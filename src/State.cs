/// <summary>
/// Shared states of blocks and targets, which undo snapshots save and restore.
/// </summary>
public enum State {
	Idle, Moving, Completed	
}
