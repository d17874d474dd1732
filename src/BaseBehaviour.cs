/*
 * A MonoBehaviour base class that looks up its own Transform, Collider and Renderer on first use
 * and keeps each reference for later calls.
 */
using UnityEngine;

public class BaseBehaviour : MonoBehaviour
{
    #region variables/properties

    Transform _cachedTransform = null;
    Collider _cachedCollider = null;
    Renderer _cachedRenderer = null;

    public Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null) _cachedTransform = transform;

            return (_cachedTransform);
        }
    }
    public Collider cachedCollider
    {
        get
        {
            // If the object has no collider, the field stays null and the lookup runs again on
            // every access; the same holds for the renderer.
            if (_cachedCollider == null) _cachedCollider = collider;

            return (_cachedCollider);
        }
    }
    public Renderer cachedRenderer
    {
        get
        {
            if (_cachedRenderer == null) _cachedRenderer = renderer;

            return (_cachedRenderer);
        }
    }

    #endregion
}
