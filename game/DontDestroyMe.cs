using UnityEngine;

public class DontDestroyMe : MonoBehaviour
{
    public AudioSource m_loadGameSound;

    private void Awake()
    {
        // Keeps the whole object across scene loads, and only works on a root object.
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PlayLoadGameSound()
    {
        // Throws unless an AudioSource is assigned.
        m_loadGameSound.Play();
    }
}
