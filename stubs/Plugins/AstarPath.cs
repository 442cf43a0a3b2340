// Stand-in for AstarPath, the scene object of the A* Pathfinding Project (not available here).
// The bots of this game do not path-find, so scanning and updating graphs do nothing. As the real one,
// the AstarPath in the scene makes itself `active` when it wakes.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    private void Awake() => active = this;

    private void OnDestroy()
    {
        if (active == this) active = null;
    }

    public void Scan() { }

    public void UpdateGraphs(Bounds bounds) { }
}
