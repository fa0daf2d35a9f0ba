/*
 * Animates a pointing hand with looping iTween tweens. MoveHand sets the hand at the from point of
 * the entry at the given index, then loops it towards the to point while fading to transparent.
 * MoveHandDir loops it one unit in a direction from where it stands while fading to alpha 0.3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HandManager : MonoBehaviour {

    [System.Serializable]
    public class HandMove {
        public string level;
        public Vector3 from;
        public Vector3 to;
    }

    public List<HandMove> levels = new List<HandMove>();

    // Use this for initialization
    void Start () {
	
	}

    void MoveHand(int index) {
        transform.position = levels[index].from;

        Hashtable ht = new Hashtable();
        ht["position"] = levels[index].to;
        ht["looptype"] = iTween.LoopType.loop;
        ht["speed"] = 1f;
        iTween.MoveTo(gameObject, ht);

        Hashtable ht2 = new Hashtable();
        ht2["a"] = 0f;
        ht2["looptype"] = iTween.LoopType.loop;
        ht2["speed"] = 1f;
        iTween.ColorTo(gameObject, ht2);

    }

    /// <summary>
    /// Up and Down map to world +Z and -Z. A direction matching no branch leaves a zero offset, so
    /// the hand only fades.
    /// </summary>
    public void MoveHandDir(MoveDir dir) {
        Vector3 newPos = new Vector3();
        if(dir == MoveDir.Up){
            newPos = Vector3.forward;
        } else if(dir == MoveDir.Down) {
            newPos = Vector3.back;
        } else if(dir == MoveDir.Left) {
            newPos = Vector3.left;
        } else if(dir == MoveDir.Right) {
            newPos = Vector3.right;
        }

        Hashtable ht = new Hashtable();
        ht["position"] = transform.position + newPos;
        ht["looptype"] = iTween.LoopType.loop;
        ht["time"] = 2f;
        iTween.MoveTo(gameObject, ht);

        Hashtable ht2 = new Hashtable();
        ht2["a"] = 0.3f;
        ht2["looptype"] = iTween.LoopType.loop;
        ht2["time"] = 2f;
        iTween.ColorTo(gameObject, ht2);

    }

}
