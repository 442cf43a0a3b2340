/*
 * Reports this achievement's progress as AchievementManager's stored Kingslayer value.
 */
using UnityEngine;

public class KingslayerAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.Kingslayer);
    }
}
