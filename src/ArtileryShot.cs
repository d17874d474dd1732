/*
 * Moves an artillery shell in a straight line toward a chosen point at a fixed speed, then deals
 * area damage there and plays an explosion. Setting Destination primes the distance and direction
 * that Update uses each frame. Until it is set, the remaining distance is zero and the shell does
 * not move. Explode damages the enemies the level manager returns for Radius and removes the
 * flying and target objects. A coroutine then destroys the shell once the particle effect stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArtileryShot : MonoBehaviour
{
    public float Power = 300f;
    public float Speed = 300f;
    public float Radius = 100f;
    public GameObject TargerObject;
    public GameObject FlyObject;
    public ParticleSystem Explosion;

    private Transform _transform;
    private Vector2 _destination;
    private Vector3 _normalizedVectorToTarget;
    private float _distanceToTarget;

    public Vector2 Destination
    {
        get
        {
            return _destination;
        }
        set
        {
            _destination = value;
            Vector2 currentPosition = transform.position;

            Vector2 distanceVector = _destination - currentPosition;
            _distanceToTarget = distanceVector.magnitude;
            // The direction is measured from the shell's position at the moment of assignment, so
            // the shell should already be at its launch point.
            _normalizedVectorToTarget = (_destination - (Vector2)transform.position).normalized;
            TargerObject.transform.position = _destination;
        }
    }

    void Start()
    {
        _transform = transform;
        Explosion.Stop();
    }

    void Update()
    {
        if (_distanceToTarget > 0)
        {
            var step = GameService.GameDeltaTime()*Speed;
            _transform.position += _normalizedVectorToTarget*step;
            // The distance is counted down by each step's length rather than measured again, so
            // the last step can carry the shell up to one step past the destination, and the blast
            // happens there. Example: Speed 300 and a 0.02 frame time give a 6-unit step.
            _distanceToTarget -= step;
            FlyObject.transform.position = _transform.position;
            if (_distanceToTarget <= 0)
            {
                Explode();
            }
        }
    }

    public void Explode()
    {
        var enemies = GameService.instance.levelManager.GetEnemiesInElips(transform.position, Radius);
        foreach (var enemy in enemies)
        {
            enemy.GetDamage(Power);
        }
        Explosion.transform.position = _transform.position;
        Explosion.Play();
        Destroy(FlyObject);
        Destroy(TargerObject);
        StartCoroutine(WaitForEndOfExplosion());
    }

    IEnumerator WaitForEndOfExplosion()
    {
        // The first frame is skipped; after that, isPlaying is checked once per frame until the
        // effect ends.
        yield return null;
        while (Explosion.isPlaying)
        {
            yield return null;
        }
        Destroy(this.gameObject);
    }
}
