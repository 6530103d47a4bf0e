using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;
	// Use this for initialization
	void Start ()
	{
		//setting up all tweens and play them
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        // Relative moves go from the start position to two left and two up, and yoyo with -1 loops
        // ping-pongs back forever.
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative ().SetLoops (-1, LoopType.Yoyo);
        // Same motion as cubeA, built through the generic getter/setter tween instead of the
        // shortcut.
        DOTween.To(()=>cubeB.position, x=>cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative ().SetLoops (-1, LoopType.Yoyo);
	}
}
