/*
 * Holds editor-facing configuration for collectable objects and does nothing at runtime. It keeps
 * lists of sprites, point values, GUI button styles and toggles, idle and pick animation, particle
 * and sound settings with their on/off option flags, and prefab bookkeeping. There is no logic
 * here, so whatever code fills and reads these lists decides how their entries line up.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectableObjectManager : MonoBehaviour {
    public bool prefab;
    public bool okPref;

    public List<Sprite> sprites = new List<Sprite>();
    public List<int> points = new List<int>();

    public List<GUIStyle> buttonStyle = new List<GUIStyle>();
    public List<bool> buttonToggle = new List<bool>();

    public List<AnimationInformation> idleAnim = new List<AnimationInformation>();
    public List<AnimationInformation> pickAnim = new List<AnimationInformation>();

    public List<ParticleInformation> onIdle = new List<ParticleInformation>();
    public List<ParticleInformation> onPick = new List<ParticleInformation>();
    public List<SoundInformation> idleSound = new List<SoundInformation>();
    public List<SoundInformation> pickSound = new List<SoundInformation>();

    public List<bool> soundOptions = new List<bool>();
    public List<bool> animOptions = new List<bool>();
    public List<bool> particleOptions = new List<bool>();

    public bool spawn = true;

    public List<GameObject> createdObjects = new List<GameObject>();
    public List<string> addedPrefabNames = new List<string>();
    public List<string> prefabPath = new List<string>();
    public List<GameObject> prefabs = new List<GameObject>();
}
