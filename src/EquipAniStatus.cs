/// <summary>
/// Steps of the equipment list's opening animation.
/// </summary>
public enum EquipAniStatus
{
	InitPosition = 0,
	InitPositionFinished = 1,
	FocusFinished = 2,
}
