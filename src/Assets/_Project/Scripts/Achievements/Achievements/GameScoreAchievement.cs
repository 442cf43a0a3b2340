/*
 * Reports this achievement's progress as AchievementManager's stored GameScore value.
 */
using UnityEngine;

public class GameScoreAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.GameScore);
    }
}
