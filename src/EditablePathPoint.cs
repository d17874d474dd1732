/*
 * Marks one control point of an EditablePath, tracks which path owns it and asks that path to
 * rebuild when the point moves. Reparenting or destroying the point removes it from its former
 * path's list.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditablePathPoint : MonoBehaviour
{
    private EditablePath _parent;

    [SerializeField]
    private int _orderNumber;

    private Vector3 _oldPosition;

    public int OrderNumber
    {
        get { return _orderNumber; }
        set { _orderNumber = value; }
    }

    public void SetParent(EditablePath path)
    {
        if(_parent != null)
        {
            _parent.RemovePoint(this);
        }
        _parent = path;
        if(_parent != null)
        {
            transform.parent = path.transform;
        }
    }

    void Start()
    {
        transform.localScale = new Vector3(10, 10, 10);
        _oldPosition = transform.position;
    }

    /// <summary>
    /// Compares against the position saved on the previous frame, so dragging a point rebuilds the
    /// path once per frame while it moves.
    /// </summary>
    void LateUpdate()
    {
        if(_oldPosition != transform.position && _parent != null)
        {
            _parent.RecreatePath();
        }

        _oldPosition = transform.position;
    }

    public void AddNeighbour()
    {
        if(_parent != null)
        {
            _parent.AddPoint(this);
        }
    }

    void OnDestroy()
    {
        SetParent(null);
    }
}
