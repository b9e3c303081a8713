/*
 * Removes its own game object two seconds after it starts.
 */
using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 2f); // 2 seconds
    }

    void Update()
    {
        
    }
}
