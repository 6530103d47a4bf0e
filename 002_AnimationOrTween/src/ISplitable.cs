using UnityEngine;

/// <summary>
/// Contract for objects that split themselves along a given Transform.
/// </summary>
public interface ISplitable
{
    void Split(Transform splitTransform);
}
