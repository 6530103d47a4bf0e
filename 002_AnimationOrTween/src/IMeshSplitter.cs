using UnityEngine;

/// <summary>
/// Mesh splitting contract: set the cap UV range, split the mesh and build the caps.
/// </summary>
public interface IMeshSplitter
{
    void SetCapUV(bool useCapUV, bool customUV, Vector2 uvMin, Vector2 uvMax);
    void MeshSplit();
    void MeshCreateCaps();
}
