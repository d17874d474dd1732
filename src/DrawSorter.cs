/*
 * Puts a renderer on a named sorting layer and orders it by world height, so that lower objects
 * draw over higher ones.
 */
using UnityEngine;

public class DrawSorter : MonoBehaviour
{
    public bool IsStatic = true;
    public string SortingLayerName = "Units";
    private Renderer _renderer;

    private Transform _transform;

    private void Awake()
    {
        _renderer = renderer;
        _transform = transform;
        _renderer.sortingLayerName = SortingLayerName;
        // The cast truncates toward zero. For example, y = 3.7 gives order -3 and y = -2.2 gives
        // 2. Only non-static objects are recomputed in LateUpdate.
        _renderer.sortingOrder = (int) -_transform.position.y;
    }


    private void LateUpdate()
    {
        if (!IsStatic)
            _renderer.sortingOrder = (int) -_transform.position.y;
    }
}
