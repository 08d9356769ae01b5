/*
 * Sets the sorting order of this object's particle-system renderer, or else its line renderer, to
 * sortOrder once at startup, and logs a warning when neither is found.
 */
using UnityEngine;

public class SortOrderChanger : MonoBehaviour {
    private Renderer renderer;
    public int sortOrder;
    
    void Start () {
        var ps = GetComponent<ParticleSystem>();
        if (ps != null) {
            renderer = ps.renderer;
        } else {
            // The line renderer is only tried when there is no particle system.
            renderer = GetComponent<LineRenderer> ();
        }
        if (renderer != null){
            renderer.sortingOrder = sortOrder;
        } else {
            MyDebugLogger.LogWarning ("SortingLayerChanger::" + new System.Diagnostics.StackFrame (0, true).GetMethod ().Name + " - renderer is null");
        }
    }
}
