/*
 * Keeps the harpoon's charge and fire effects at the SpearThrowPoint each frame, along with the 3D
 * position of its two FMOD sound events. SetHarpoonMode first silences every child particle system
 * and both legacy smoke emitters, then enables the particle group for the given mode. LowCharging
 * starts a fresh charge sound; Fire starts the fire sound, fades out the charge sound and releases
 * both. Start must run first, since SetHarpoonMode does nothing while particles is unset.
 */
using UnityEngine;

public class HarpoonChargeParticlesController : MonoBehaviour
{
    public GameObject[] ChargingLowParticles;
    public GameObject[] ChargingMedParticles;
    public GameObject[] ChargingHighParticles;
    public GameObject[] Fire;

    private ParticleSystem[] particles;
    private HarpoonMode harpoonMode;
    private GameObject innerSmoke;
    private GameObject outerSmoke;
    private Transform followPoint;

    private FMOD.Studio.EventInstance harpoonAudio;
    private FMOD.Studio.EventInstance harpoonFireAudio;
    private FMOD.Studio.ParameterInstance harpoonState;
    private Vector3 audioEmitter;

    void Start()
    {
        particles = GetComponentsInChildren<ParticleSystem>();
        // Found by name across the scene; the smoke uses the legacy ParticleEmitter, which is
        // switched separately from the ParticleSystem children.
        innerSmoke = GameObject.Find("InnerSmoke");
        outerSmoke = GameObject.Find("OuterSmoke");
        // Runs after particles is set, so the None case turns every effect off at startup.
        SetHarpoonMode(HarpoonMode.None);
        followPoint = GameObject.Find("SpearThrowPoint").transform;
        // Initial event handles; LowCharging and Fire fetch new instances before starting them.
        harpoonAudio = FMOD_StudioSystem.instance.GetEvent("event:/VFX/Harpoon/Harpoon_charge");
        harpoonFireAudio = FMOD_StudioSystem.instance.GetEvent("event:/VFX/Harpoon/Harpoon_fire");

    }

    void Update()
    {
        transform.position = followPoint.position;

        
        // Both events share this object's position, updated every frame so the charge and fire
        // sounds follow the throw point.
        audioEmitter = gameObject.transform.position;
        FMOD.Studio.ATTRIBUTES_3D harpoonAttributes = FMOD.Studio.UnityUtil.to3DAttributes(audioEmitter);
        harpoonAudio.set3DAttributes(harpoonAttributes);
        harpoonFireAudio.set3DAttributes(harpoonAttributes);
    }

    public void SetHarpoonMode(HarpoonMode mode)
    {
        if (particles == null)
        {
            return;
        }

        harpoonMode = mode;

        // Turn off particle spawn on all particle children objects
        for (int i = 0; i < particles.Length; ++i)
        {
            particles[i].enableEmission = false;
        }

        innerSmoke.GetComponent<ParticleEmitter>().emit = false;
        outerSmoke.GetComponent<ParticleEmitter>().emit = false;
        
        // Activate all child particles of the given mode
        GameObject[] modeToActivate;
        switch (mode)
        {
            case HarpoonMode.LowCharging:
                // A new instance for each charge, so each charge sound plays from the start;
                // MedCharging and HighCharging leave it running.
                harpoonAudio = FMOD_StudioSystem.instance.GetEvent("event:/VFX/Harpoon/Harpoon_charge");
                harpoonAudio.start();

                modeToActivate = ChargingLowParticles;
                break;
            case HarpoonMode.MedCharging:
                modeToActivate = ChargingMedParticles;
                break;
            case HarpoonMode.HighCharging:
                modeToActivate = ChargingHighParticles;
                break;
            case HarpoonMode.Fire:
                harpoonFireAudio = FMOD_StudioSystem.instance.GetEvent("event:/VFX/Harpoon/Harpoon_fire");
                harpoonFireAudio.start();
                // ALLOWFADEOUT lets the charge sound tail off, and release frees each instance
                // once it has stopped, so the next LowCharging must fetch a new one.
                harpoonAudio.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                harpoonAudio.release();
                harpoonFireAudio.release();

                modeToActivate = Fire;
                break;
            // None leaves everything off and skips the group loop.
            case HarpoonMode.None:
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
                // Clear removes particles left from an earlier activation before emission
                // restarts.
                psChildren[j].Clear();
                psChildren[j].enableEmission = true;
                psChildren[j].Play();
            }
            // Smoke is switched back on only when a group entry is named exactly InnerSmoke or
            // OuterSmoke.
            if(modeToActivate[i].name == "InnerSmoke")
            {
                innerSmoke.GetComponent<ParticleEmitter>().emit = true;
            }
            if (modeToActivate[i].name == "OuterSmoke")
            {
                outerSmoke.GetComponent<ParticleEmitter>().emit = true;
            }
        }
    }

    public HarpoonMode GetHarpoonMode()
    {
        return harpoonMode;
    }
}
