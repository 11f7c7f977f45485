// A small replacement of Thinksquirrel's transform helper, written for this project from its
// callers.
using UnityEngine;

namespace ThinksquirrelSoftware
{
    public static class TransformExtensions
    {
        // Local position zero, local rotation identity, local scale one.
        public static void ResetLocal(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
