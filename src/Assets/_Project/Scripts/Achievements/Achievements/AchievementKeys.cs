/// <summary>
/// Keys under which AchievementManager.GetData looks up each achievement's integer progress.
/// </summary>
public enum AchievementKeys
{
	Example,
	Kill,
	GameScore,
	PacificScore,
	SecondsOutsideZone,
	Kingslayer,
	Revive
}
