/*
 * Asset that stores the array of scene nodes as a ScriptableObject.
 */
using UnityEngine;

public class SceneOrder : ScriptableObject {

    public SceneNode[] sceneNodes;
}
