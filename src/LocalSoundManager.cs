using UnityEngine;

public class LocalSoundManager : MonoBehaviour
{
    public AudioClip BgMusic;

    // Start is called before the first frame update
    void Start()
    {
        // Each scene with this component starts its own background clip when it loads.
        SoundManager.Play(BgMusic, true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
