// Stand-in for the Particle2DSystem plug-in component (2D particles): keeps whether it plays; no particles are drawn.
using UnityEngine;

public class Particle2DSystem : MonoBehaviour
{
    public bool playOnAwake = true;

    private bool playing;

    public bool isPlaying
    {
        get { return playing; }
    }

    void Start()
    {
        if (playOnAwake) Play();
    }

    public void Play()
    {
        playing = true;
    }

    public void Stop()
    {
        Stop(true);
    }

    public void Stop(bool clear)
    {
        playing = false;
    }
}
