// Stand-in for UnityEngine's AnimationCurve (Unity is not available here).
// The game only declares one as an inspector field; it is never evaluated, so it holds nothing.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
    }
}
