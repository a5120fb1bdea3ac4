/// <summary>
/// The player's actions. Each name is the PlayerDirector handler it runs.
/// </summary>
public enum ActionTypes
{
	Idle,
	Move,
	Attack,
	Hit,
	Die
}
