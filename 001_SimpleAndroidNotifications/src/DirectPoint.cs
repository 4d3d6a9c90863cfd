/*
 * Marks one grid point of a moving box's route. It holds a list of directions and a cursor, count,
 * which PushButtonBox advances each time it reads an entry while building its route; in the editor
 * it shows a single arrow icon at the point.
 */
using UnityEngine;

public class DirectPoint : MonoBehaviour {
    public ElevatorDirect[] directs;
    [HideInInspector]
    public int count;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Callback to draw gizmos.
    /// </summary>
    void OnDrawGizmos() {
        // Only the first entry that is one of the six movement directions gets an icon, because
        // each branch breaks after drawing; entries with other values are skipped.
        for (int i = 0; i < directs.Length; i++) {
            ElevatorDirect d = directs[i];
            if (d == ElevatorDirect.up) {
                Gizmos.DrawIcon(transform.position + new Vector3(0.00f, 0.00f, 0.00f), "arrowUp.png", true);
                break;
            }
            else if (d == ElevatorDirect.down) {
                Gizmos.DrawIcon(transform.position + new Vector3(0.00f, 0.00f, 0.00f), "arrowDown.png", true);
                break;
            }
            else if (d == ElevatorDirect.left) {
                Gizmos.DrawIcon(transform.position + new Vector3(0.00f, 0.00f, 0.00f), "arrowRight.png", true);
                break;
            }
            else if (d == ElevatorDirect.right) {
                Gizmos.DrawIcon(transform.position + new Vector3(0.00f, 0.00f, 0.00f), "arrowLeft.png", true);
                break;
            }
            else if (d == ElevatorDirect.forward) {
                Gizmos.DrawIcon(transform.position + new Vector3(0.00f, 0.00f, 0.00f), "arrowFront.png", true);
                break;
            }
            else if (d == ElevatorDirect.back) {
                Gizmos.DrawIcon(transform.position + new Vector3(0.00f, 0.00f, 0.00f), "arrowBack.png", true);
                break;
            }
        }
    }
}
