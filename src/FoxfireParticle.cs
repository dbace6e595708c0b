/*
 * Steps the particle system by hand with unscaled delta time so it keeps animating while
 * Time.timeScale is zero; enabling it restarts the simulation.
 */
using UnityEngine;

public class FoxfireParticle : MonoBehaviour {

    private ParticleSystem _ps;

    private void Awake()
    {
        _ps = GetComponent<ParticleSystem>();
    }

    private void OnEnable()
    {
        _ps.Simulate(Time.unscaledDeltaTime, false, true);
    }

    private void Update()
    {
        _ps.Simulate(Time.unscaledDeltaTime, false, false);
    }

    public void ToggleParticle(bool emit)
    {
        _ps.enableEmission = emit;

    }
}
