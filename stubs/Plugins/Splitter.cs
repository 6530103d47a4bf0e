// Replacement for the mesh-splitting package's missing base class Splitter: when its collider meets one
// whose GameObject has an ISplitable component, SplitObject(splitable, thatGameObject) is called.
using UnityEngine;

public abstract class Splitter : MonoBehaviour
{
	protected Transform _transform
	{
		get { return transform; }
	}

	protected abstract void SplitObject(ISplitable splitable, GameObject go);

	protected virtual void OnTriggerEnter(Collider other)
	{
		TrySplit(other != null ? other.gameObject : null);
	}

	protected virtual void OnCollisionEnter(Collision collision)
	{
		TrySplit(collision != null ? collision.gameObject : null);
	}

	void TrySplit(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		ISplitable splitable = go.GetComponent<ISplitable>();
		if (splitable != null)
		{
			SplitObject(splitable, go);
		}
	}
}
