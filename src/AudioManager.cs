/*
 * Keeps a single audio object alive across scene loads and sets its source to half volume when it
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;


public class AudioManager : MonoBehaviour
{
    static AudioManager instance;
    public AudioSource audioSource;
    private float defaultVolume = 0.5f;


    private void Start()
    {
        audioSource.volume = defaultVolume;
    }

    private void Awake() {
        // A copy that arrives with a reloaded scene destroys itself, so the first one survives.
        if(instance == null){
            instance = this;
            DontDestroyOnLoad(gameObject);
        }else{
            Destroy(gameObject);
        }
    }

    
}
