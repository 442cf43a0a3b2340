/*
 * Reports this achievement's progress as AchievementManager's stored PacificScore value.
 */
using UnityEngine;

public class PacificScoreAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.PacificScore);
    }
}
