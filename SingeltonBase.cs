using UnityEngine;

// One T for the scene: the scene's own, or one made on a new object when there is none.
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            // Unity's == treats a destroyed object as null, so a destroyed instance is searched
            // for again or recreated.
            if (instance == null)
                instance = FindObjectOfType<T>();
            if (instance == null)
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }
}
