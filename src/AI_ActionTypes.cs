/// <summary>
/// The AI's actions. AI_Controller sends each name as a message, so each is the handler it runs.
/// </summary>
public enum AI_ActionTypes
{
	Idle,
	Move,
	Seek,
	Patrol,
	Follow,
	Attack,
	Hit,
	RunAway,
	Heal,
	Die
}
