/*
 * Keeps one instance alive across scene loads and destroys any later duplicate.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
    private void Awake() {
        // The search includes this object, so a count above one means another copy already exists.
        var objs = FindObjectsOfType<DontDestroyOnLoad>();
        if(objs.Length > 1) {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this);
    }
}
