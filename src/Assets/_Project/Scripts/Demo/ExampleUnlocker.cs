using UnityEngine;

/// <summary>
/// This Unlocker is an example implementation of the InventoryUnlock class, this unlock type has a custom behavior when a skin is unlocked that you can define yourself in this class
/// </summary>
public class ExampleUnlocker : InventoryUnlock
{
    /// <summary>
    /// Hook for custom unlock behaviour. Here it makes the same inventory call as the base class.
    /// </summary>
    public override void SkinUnlocked(SkinParameter.Skin skin)
    {
        InventoryManager.instance.SkinUnlocked(skin);
    }
}
