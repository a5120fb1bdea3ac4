/// <summary>
/// When a PickupHolder emits its pickups.
/// </summary>
public enum EmittingType
{
	byTimer,
	onDestruction,
	onCollision
}
