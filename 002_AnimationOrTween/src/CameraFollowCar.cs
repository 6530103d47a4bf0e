using UnityEngine;

public class CameraFollowCar : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// LateUpdate runs after the car has moved this frame, so the camera does not lag one frame
    /// behind.
    /// </summary>
    void LateUpdate()
    {
        /// если нет цели для слежения, выходим
        if (target == null)
        {
            return;
        }
        /// следуем за целью
        transform.position = target.position - transform.forward;
    }    
}
