/*
 * Destroys its own GameObject whenever deleteMe is invoked.
 */
using UnityEngine;

public class JustDestroy : MonoBehaviour {
    public void deleteMe()
    {
        Destroy(gameObject);
    }
}
