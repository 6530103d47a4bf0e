using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

	// Use this for initialization
	void Start ()
	{
        //creating Sequence
        Sequence seq = DOTween.Sequence();

        //adding our transform tweens and controlling timings
        seq.Append(target.DOMoveY(2, 1))
            .Join(target.DORotate(new Vector3(0,135,0), 1))
            .Append(target.DOScaleY (0.2f, 1))
            .Insert(0, target.DOMoveX(4, seq.Duration (true)).SetRelative());

        //create infinite Loop 
        seq.SetLoops (-1, LoopType.Yoyo);

    }
}
