using UnityEngine;

public class UnScaleTimeParticleSystem : MonoBehaviour
{
    private ParticleSystem explosion;
    // Start is called before the first frame update
    void Start()
    {
        explosion = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // While time is effectively paused, the effect is advanced on real time so it keeps
        // playing.
        if (Time.timeScale < 0.01f)
        {
            explosion.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
