/*
 * Reports this achievement's progress as AchievementManager's stored Kill value.
 */
using UnityEngine;

public class KillAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.Kill);
    }
}
