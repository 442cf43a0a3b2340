/*
 * Reports this achievement's progress as AchievementManager's stored SecondsOutsideZone value.
 */
using UnityEngine;

public class SecondsOutsideZoneAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.SecondsOutsideZone);
    }
}
