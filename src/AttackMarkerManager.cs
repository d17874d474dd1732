/*
 * Shows a pulsing marker on each path that an upcoming subwave of the current wave will use.
 * UpdateState rebuilds a path-to-flag map, and the coroutine started by Init matches markers to
 * that map once per pulse, then fades them in and out. Flag changes therefore appear only at the
 * next pulse, and Init must run before UpdateState, which needs waveManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal class AttackMarkerManager : BaseBehaviour
{
    private NewWaveManager waveManager;
    private Dictionary<int, bool> _activePathes = new Dictionary<int, bool>();
    private Dictionary<int, AttackMarker> _attackMarkers = new Dictionary<int, AttackMarker>();

    /// <summary>
    /// Lead time added to the current time: with time 10 and the default 5, a subwave starting at
    /// 14 is flagged and one starting at 15 is not.
    /// </summary>
    public int timeToShowMarker = 5;

    public void Init()
    {
        waveManager = GameService.instance.levelManager.waveManager;

        // Init can run again; the earlier fade loop is stopped, old markers are destroyed and the
        // path flags are rebuilt from the current wave manager's splines.
        _activePathes.Clear();

        foreach (var attackMarker in _attackMarkers)
            Destroy(attackMarker.Value.gameObject);

        _attackMarkers.Clear();

        foreach (var pathId in waveManager.Splines.Keys)
            _activePathes[pathId] = false;

        StopCoroutine("CycleCoroutine");
        StartCoroutine("CycleCoroutine");
    }

    public void UpdateState(float time)
    {
        if (waveManager.waveIndex >= waveManager.waves.Count)
            return;

        // Flags are cleared first so a path stays flagged only while some qualifying subwave still
        // uses it.
        foreach (var pathId in waveManager.Splines.Keys)
            _activePathes[pathId] = false;

        foreach (var subWave in waveManager.waves[waveManager.waveIndex].subWaves)
        {
            if (subWave.startTime < time + timeToShowMarker)
            {
                var subManager = waveManager.subwaveManagers.FirstOrDefault(a => a.subwave == subWave);
                // Subwaves whose manager is missing or has created all its units are not flagged;
                // the manager is matched by reference to the subwave.
                if (subManager != null && !subManager.allCreated)
                    _activePathes[subWave.pathId] = true;
            }
        }
    }

    private IEnumerator CycleCoroutine()
    {
        while (true)
        {
            // Markers are created or destroyed only here, between pulses; this loop never yields,
            // so UpdateState cannot run during the enumeration.
            foreach (var pathId in _activePathes.Keys)
            {
                if (_activePathes[pathId])
                {
                    if (!_attackMarkers.ContainsKey(pathId))
                    {
                        var marker = Instantiate(Resources.Load("ui.attack.marker")) as GameObject;
                        _attackMarkers[pathId] = marker.GetComponent<AttackMarker>();
                        _attackMarkers[pathId].Init(waveManager.Splines[pathId]);
                    }
                }
                else
                {
                    if (_attackMarkers.ContainsKey(pathId))
                    {
                        Destroy(_attackMarkers[pathId].gameObject);
                        _attackMarkers.Remove(pathId);
                    }
                }
            }


            var alpha = 0f;
            // Alpha grows by each frame's time, so each fade lasts about one second, and its last
            // value may overshoot 1, or 0 on the way down, by up to one frame's delta.
            while (alpha < 1)
            {
                alpha += Time.deltaTime;
                foreach (var attackMarker in _attackMarkers)
                    attackMarker.Value.SetAlpha(alpha);

                yield return null;
            }

            while (alpha > 0)
            {
                alpha -= Time.deltaTime;
                foreach (var attackMarker in _attackMarkers)
                    attackMarker.Value.SetAlpha(alpha);

                yield return null;
            }
        }
    }
}
