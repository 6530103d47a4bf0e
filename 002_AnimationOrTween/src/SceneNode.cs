/*
 * Serializable record of one scene: its id, name, a Rect area and the ids of linked nodes,
 * starting with a single -1 entry.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SceneNode {

    public int id;
    public Rect area;
    public string name;
    public bool first;
    public List<int> selectedNodeId = new List<int>();


    public SceneNode(int id, string name, Rect area)
    {
        this.first = false;
        this.id = id;
        this.name = name;
        this.area = area;
        selectedNodeId.Add(-1);
    }
}
