using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour
{
    void Start()
    {
        // The object destroys itself two seconds after it starts, whatever it holds.
        Destroy(gameObject, 2f); // 2 seconds
    }

    void Update()
    {
        
    }
}
