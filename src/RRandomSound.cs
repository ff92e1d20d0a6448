using UnityEngine;

/// <summary>
/// Plays a random clip from Sounds each time RandomMusic is called; Sounds must not be empty.
/// </summary>
public class RRandomSound : MonoBehaviour {
    AudioSource audios;
    public AudioClip[] Sounds;
    public int currentSound;

	// Use this for initialization
	void Start () {
        audios = GetComponent<AudioSource>();
	}

    public void RandomMusic()
    {
        currentSound = Random.Range(0, Sounds.Length);
        audios.clip = Sounds[currentSound];
        audios.Play();
    }
    // Update is called once per frame
    void Update () {
		
	}
}
