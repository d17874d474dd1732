/*
 * Keeps a list of registered cameras, created lazily and emptied when the ClearAll event fires,
 * and uses it to find which MouseEventReceiver lies under a screen position by raycasting through
 * the enabled cameras from highest depth down. Only the first instance to wake is stored in the
 * static instance field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

internal class CamerasManager: BaseBehaviour
{
    private List<Camera> _cameras;
    public static CamerasManager instance;

    private List<Camera> cameras
    {
        get
        {
            if (_cameras == null)
            {
                _cameras = new List<Camera>();
            }

            return _cameras;
        }
    }

    private void Awake()
    {
        if (instance == null) instance = this;
    }
    
    private void OnLevelWasLoaded()
    {
        EventDispatcher.instance.Subscribe(EventTypes.ClearAll, ClearAllHandler);
    }

    public void AddCamera(Camera camera)
    {
        cameras.Add(camera);

        // The list is kept in ascending depth order after every add; the raycast lookup re-sorts
        // in descending order on its own.
        cameras.Sort((Camera a, Camera b) => a.depth.CompareTo(b.depth));
    }

    public void DeleteCamera(Camera camera)
    {
        cameras.Remove(camera);
    }

    public MouseEventReceiver GetMouseEventReceiver(Vector3 pos, out Vector3 point)
    {
        RaycastHit hit;

        IOrderedEnumerable<Camera> sortedCameras = cameras.AsEnumerable().OrderByDescending((Camera a) => a.depth);

        foreach (Camera item in sortedCameras)
        {
            if (!item.enabled) continue;

            // The first enabled camera whose ray hits any collider decides the result, so a hit
            // object without a MouseEventReceiver yields null even though point is set.
            Physics.Raycast(item.ScreenPointToRay(pos), out hit);

            if (hit.collider != null)
            {
                point = hit.point;

                return hit.collider.gameObject.GetComponent<MouseEventReceiver>();
            }
        }

        point = Vector3.zero;

        return null;
    }

    private void ClearAllHandler()
    {
        // Nulling the field makes the next access through the cameras property start a fresh empty
        // list.
        _cameras = null;
    }
}
