/*
 * Draws the assigned path transforms as an editor gizmo via iTween.
 */
using UnityEngine;

public class PathUtils : MonoBehaviour {
    public Transform[] path;
    private void OnDrawGizmos() {
        iTween.DrawPath(path);
    }

    void Start() {
    }
}
