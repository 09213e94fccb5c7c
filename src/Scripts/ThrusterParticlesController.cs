/*
 * Switches the ship's thruster particle groups and the engine sound's State parameter to match a
 * ThrusterMode, and remembers the mode it replaced. Start clears every child particle system and
 * registers the ship sound, so it must run before SetThrusterMode. A call with the current mode
 * changes nothing; any other call stops all emission before enabling the new group.
 */
using UnityEngine;

public class ThrusterParticlesController : MonoBehaviour
{
    public GameObject[] NormalThrusterParticles;
    public GameObject[] BoostLowParticles;
    public GameObject[] BoostMedParticles;
    public GameObject[] BoostHighParticles;

    private ThrusterMode thrusterMode;
    private ThrusterMode prevThrusterMode;
    private ParticleSystem[] particles;

    private string[] sfx = new string[]
    {
        "ANM/Ship/Player_Ship",
    };

    void Start()
    {
        particles = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; ++i)
        {
            particles[i].Clear();
            particles[i].enableEmission = false;
        }

        // Starts in None, so a first SetThrusterMode(None) call is ignored.
        thrusterMode = ThrusterMode.None;
        AudioManager.Generate(this.gameObject, sfx, true);
    }

    void Update()
    {

    }

    public void SetThrusterMode(ThrusterMode mode)
    {
        // Exit if given mode is the same as current mode
        if (mode == thrusterMode)
        {
            return;
        }

        // Updated only on a real change, so GetPrevThrusterMode returns the mode in force before
        // the latest switch; for example, Normal then BoostLow gives Normal.
        prevThrusterMode = thrusterMode;
        thrusterMode = mode;
        
        // Turn off particle spawn on all particle children objects
        for (int i = 0; i < particles.Length; ++i)
        {
            // SideSparks are cleared only on a move to Normal or None; between boost levels their
            // live particles are left to fade.
            if (particles[i].name == "SideSparks")
            {
                if (mode == ThrusterMode.Normal || mode == ThrusterMode.None)
                {
                    particles[i].Clear();
                }
            }
            particles[i].enableEmission = false;
        }

        // Activate all child particles of the given mode
        GameObject[] modeToActivate;
        switch (mode)
        {
            case ThrusterMode.Normal:
                // State steps from 0.1 to 0.4 going from Normal through BoostHigh, and is 0 for
                // None.
                AudioManager.SetParamVal(this.gameObject, "ANM/Ship/Player_Ship", "State", 0.1f);
                modeToActivate = NormalThrusterParticles;
                break;
            case ThrusterMode.BoostLow:
                AudioManager.SetParamVal(this.gameObject, "ANM/Ship/Player_Ship", "State", 0.2f);
                modeToActivate = BoostLowParticles;
                break;
            case ThrusterMode.BoostMed:
                AudioManager.SetParamVal(this.gameObject, "ANM/Ship/Player_Ship", "State", 0.3f);
                modeToActivate = BoostMedParticles;
                break;
            case ThrusterMode.BoostHigh:
                AudioManager.SetParamVal(this.gameObject, "ANM/Ship/Player_Ship", "State", 0.4f);
                modeToActivate = BoostHighParticles;
                break;
            // None leaves all emission off and returns before the group loop.
            case ThrusterMode.None:
                AudioManager.SetParamVal(this.gameObject, "ANM/Ship/Player_Ship", "State", 0f);
                return;
            default:
                modeToActivate = null;
                break;
        }

        for (int i = 0; i < modeToActivate.Length; ++i)
        {
            ParticleSystem[] psChildren = modeToActivate[i].GetComponentsInChildren<ParticleSystem>();
            for (int j = 0; j < psChildren.Length; ++j)
            {
                // Unlike the harpoon effects these are not cleared first, so particles from the
                // previous mode keep living.
                psChildren[j].enableEmission = true;
                psChildren[j].Play();
            }
        }
    }

    public ThrusterMode GetThrusterMode()
    {
        return thrusterMode;
    }

    public ThrusterMode GetPrevThrusterMode()
    {
        return prevThrusterMode;
    }
}
