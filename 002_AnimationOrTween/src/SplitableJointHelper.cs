/*
 * Holds a delegate type that takes the original rigidbody plus an upper and a lower rigidbody.
 */
using UnityEngine;

public static class SplitableJointHelper
{
    public delegate void JointHandler(Rigidbody bodyOrig, Rigidbody bodyUpper, Rigidbody bodyLower);
}
