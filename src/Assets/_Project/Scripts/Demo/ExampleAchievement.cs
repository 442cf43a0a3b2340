using UnityEngine;

public class ExampleAchievement : Achievement
{
    public override int GetRealCurrentState()
    {
        // REPLACE THIS METHOD TO RETURN THE CURRENT STATE OF THE ACHIEVEMENT WITH YOUR OWN LOGIC
        return AchievementManager.instance.GetData(AchievementKeys.Example);
    }

    /// <summary>
    /// Repeats the base OnValidation; a skin id not in the skin list unlocks nothing.
    /// </summary>
    public override void OnValidation()
    {
        // NOT MANDATORY
        // ADDS A CUSTOM EFFECT ON ACHIEVEMENT VALIDATION
        if (InventoryManager.instance != null) InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
