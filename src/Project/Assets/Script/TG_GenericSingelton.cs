/*
 * Keeps one component of type T: the first Awake claims a static slot, later copies destroy their
 * GameObject, and Instance searches the scene when the slot is empty.
 */
using UnityEngine;

public class TG_GenericSingelton<T> : MonoBehaviour where T : Component {
    private static T instance;
    public bool singeltonDestroyOnLoad;
    public static T Instance {
        get {
            if (instance == null) {
                instance = FindFirstObjectByType<T>();
            }
            return instance;
        }
    }

    public virtual void Awake() {
        if (instance == null || instance == (this as T)) {
            instance = this as T;
            // Only root objects are kept across scene loads, so a singleton placed under a parent
            // stays tied to its scene.
            if(!singeltonDestroyOnLoad && transform.parent == null) {
                DontDestroyOnLoad(gameObject);
            }
        } else {
            Debug.Log("destroyed : " + (instance.GetType()).ToString());
            Destroy(gameObject);
        }
    }
}
