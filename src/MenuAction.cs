/// <summary>
/// What a clicked menu button asks the MenuManager to do; none is no action.
/// </summary>
public enum MenuAction
{
	none,
	close,
	close_GoToWindow,
	GoToWindow,
	close_GoToNextWindow,
	close_GoToPreviousWindow,
	GoToNextWindow,
	GoToPreviousWindow,
	close_MenuManager
}
