using UnityEngine;

public class HitCollider : MonoBehaviour {
    public static int count = 0;

    void Start() {
 
    }

    /// <summary>
    /// Unity calls this only when the object has a collider under the click.
    /// </summary>
    void OnMouseDown() {    
    }

    // Update is called once per frame
    void Update() {
    
    }
  }
