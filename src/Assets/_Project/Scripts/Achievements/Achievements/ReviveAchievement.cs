/*
 * Reports this achievement's progress as AchievementManager's stored Revive value.
 */
using UnityEngine;

public class ReviveAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.Revive);
    }
}
