using UnityEngine;

[AddComponentMenu("Mesh Splitting/Splitter Single Cut")]
/// <summary>
/// It cuts the mesh and destroyes itself after the correct amount of time has passed.
/// </summary>
public class SplitterSingleCut : Splitter {

    private bool _hasCut;
    private float _time = .1f;

    protected override void SplitObject(ISplitable splitable, GameObject go)
    {
        splitable.Split(_transform);
        _hasCut = true;
    }

    /// <summary>
    /// Runs every frame. The object is destroyed on the frame after a cut, or once the 0.1 second
    /// window runs out without one.
    /// </summary>
    protected virtual void Update()
    {
        _time -= Time.deltaTime;
        if (_hasCut || _time <= 0)
        {
            Destroy(gameObject);
        }
    }
}
