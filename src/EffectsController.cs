/*
 * Wraps a group of particle systems so they can be played, stopped, cleared, sorted and destroyed
 * together, in step with game state. Awake records each child system's start rotation relative to
 * the system on this object, and the first Update uses those offsets to aim every system toward
 * TargetTransform. Speed and game-mode events from EventDispatcher keep playback speed and pause
 * state in line with the game, and OnDestroy removes those subscriptions. Destruction counts only
 * time spent in Play mode, letting emitted particles finish before the object is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectsController : MonoBehaviour
{
    [HideInInspector] public Transform TargetTransform;
    
    public List<ParticleSystem> particleSys;
    public bool isStopped;
    ParticleSystem ownParticleSystem = null;
    /// <summary>
    /// Start rotation of each listed system minus that of this object's own system, so aiming keeps
    /// their relative angles.
    /// </summary>
    Dictionary<ParticleSystem, float> startRotationsOffsets = new Dictionary<ParticleSystem, float>();
    private bool firstTime = true;

    private void Awake()
    {
        ownParticleSystem = GetComponent<ParticleSystem>();
        foreach (var sys in particleSys)
        {
            if (sys != ownParticleSystem)
            {
                // The own system gets no entry, which is why Update treats it separately instead
                // of looking it up here.
                this.startRotationsOffsets.Add(sys,sys.startRotation-ownParticleSystem.startRotation);   
            }
        }
    }

    void Start()
    {
        EventDispatcher.instance.Subscribe(EventTypes.SpeedChanged, SpeedChangedHandler);
        EventDispatcher.instance.Subscribe(EventTypes.GameModeChanged, GameModeChangedHandler);
        // Start runs after Awake and before the first Update, so the aiming in Update gets its one
        // pass.
        firstTime = true;
    }
    
    public void SetDeepAndLayer(string sortingLayer, int order)
    {
        foreach (var sys in particleSys)
        {
            if (sys != null)
            {
                sys.renderer.sortingLayerName = sortingLayer;
                sys.renderer.sortingOrder = order;
            }
        }
    }
    
    public void Play()
    {
        foreach (var sys in particleSys)
        {
            if (sys != null)
            {
                sys.Play();
                // Speed is set after Play so a restarted effect matches the current game time
                // scale.
                sys.playbackSpeed = GameService.instance.timeManager.timeScale;
            }
        }
        isStopped = false;
    }
    
    public void Stop()
    {
        foreach (var sys in particleSys)
        {
            if (sys != null)
            {
                sys.Stop();
            }
        }
        isStopped = true;
    }
    

    public void Clear()
    {
        foreach (var sys in particleSys)
        {
            if (sys != null)
            {
                sys.Clear();
            }
        }
    }

    void Update()
    {
        // Aiming happens only on the first Update, because firstTime is cleared below whether or
        // not a target was set; a TargetTransform assigned later is not used.
        if (TargetTransform != null && firstTime)
        {
            transform.LookAt(TargetTransform);
            
            var forward = transform.forward;
            
            // Vector3.Angle is unsigned (0 to 180), so the sign comes from the height comparison:
            // a target straight above gives forward up, 90 degrees, then -90, or -π/2 radians.
            var angle0 = Vector3.Angle(forward, Vector3.right);
            var angle = TargetTransform.position.y > transform.position.y ? - angle0 : angle0;
            float startRotation = angle * Mathf.Deg2Rad;
            
            foreach (var sys in particleSys)
            {
                if (sys == ownParticleSystem)
                {
                    sys.startRotation = startRotation;    
                }
                else
                {
                    // Adds back the offset from Awake, so a system that started 0.5 rad ahead of
                    // the own system stays 0.5 rad ahead.
                    sys.startRotation = startRotationsOffsets[sys] + startRotation;
                }
            }
        }

        firstTime = false;
    }
    
    private void GameModeChangedHandler()
    {
        if (GameService.instance.mode == GameModes.Play)
        {
            foreach (var sys in particleSys)
            {
                // A stopped effect stays stopped when the game resumes.
                if (sys != null && !isStopped)
                {
                    sys.Play();
                }
            }
        }
        else
        {
            foreach (var sys in particleSys)
            {
                if (sys != null)
                {
                    // Pause keeps live particles on screen, unlike Stop; the Play branch resumes
                    // them.
                    sys.Pause();
                }
            }
        }
    }

    private void SpeedChangedHandler()
    {
        foreach (var sys in particleSys)
        {
            if (sys != null)
            {
                sys.playbackSpeed = GameService.instance.timeManager.timeScale;
            }
        }
    }
    
    public void DestroyWithDelay(float delay)
    {
        StartCoroutine(DestroyDelay(delay));
    }

    public void DestroySoftly()
    {
        StartCoroutine(DestroySoft());
    }

    private void OnDestroy()
    {
        // Without this the dispatcher would keep calling handlers on a destroyed object.
        EventDispatcher.instance.Unsubscribe(EventTypes.SpeedChanged, SpeedChangedHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.GameModeChanged, GameModeChangedHandler);
    }

    public IEnumerator DestroyDelay(float time)
    {
        while (time > 0)
        {
            if (GameService.instance.mode == GameModes.Play)
            {
                // Time only counts down in Play mode, so a pause delays destruction by the pause
                // length.
                time -= GameService.instance.timeManager.LastDeltaTime;
            }

            yield return null;
        }

        StartCoroutine(DestroySoft());
    }

    IEnumerator DestroySoft()
    {
        float timeOfLife = 0;
        foreach (var sys in particleSys)
        {
            if (sys != null)
            {
                sys.Stop();
                if (sys.startLifetime > timeOfLife)
                {
                    // Waits for the longest particle lifetime: systems with 1.5 and 3 seconds wait
                    // 3 game seconds so emitted particles can fade out.
                    timeOfLife = sys.startLifetime;
                }    
            }
        }
        isStopped = true;
        
        while (timeOfLife > 0)
        {
            if (GameService.instance.mode == GameModes.Play)
            {
                timeOfLife -= GameService.instance.timeManager.LastDeltaTime;
            }

            yield return null;
        }

        Destroy(gameObject);
    }
}
