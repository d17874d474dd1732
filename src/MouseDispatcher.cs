/*
 * A single-instance component reads mouse and touch input each frame and asks CamerasManager for
 * the receiver under the pointer. It turns changes in buttons 0 and 1 into down, up, click and
 * holding calls on that receiver, with the world point. When both buttons are down as two touches,
 * it switches to pinch mode and reports a clamped scale through onScaling. A receiver that began a
 * hold stays the target until release, unless ChangeHoldingReceiver replaces it.
 */
using System;
using UnityEngine;

internal class MouseDispatcher : BaseBehaviour
{
    public delegate void MouseEvent(int Button, Vector3 position, MouseEventReceiver rec);

    public delegate void ScalingEvent(float oldScale, float curScale);

    #region Mouse Event delegate

    /// <summary>
    /// All per-button arrays and loops cover buttons 0 and 1 only.
    /// </summary>
    private const int MouseButtonsCount = 2;
    public static MouseDispatcher instance;

    public MouseEvent onMouseDown;
    public MouseEvent onMouseHolding;
    public MouseEvent onMouseHoldingBegin;
    public MouseEvent onMouseHoldingUp;

    public MouseEvent onMouseUp;

    public MouseEvent onMouseClick;

    public ScalingEvent onScaling;

    #endregion

    /// <summary>
    /// OneClicking[i] is true while button i counts as pressed. Both being true is what allows
    /// pinch mode.
    /// </summary>
    private readonly bool[] OneClicking = new bool[MouseButtonsCount];
    private float minScale = 0.8f;
    private float maxScale = 1f;

    private float curScale = 1f;
    /// <summary>
    /// Time.time at each press, used for the click time limit.
    /// </summary>
    private readonly float[] OneClickingFrom = new float[MouseButtonsCount];
    /// <summary>
    /// Last screen position per button. During a pinch it holds the two touch positions instead.
    /// </summary>
    private readonly Vector3[] Position = new Vector3[MouseButtonsCount];
    /// <summary>
    /// Longest press, in seconds, that can still count as a click.
    /// </summary>
    private readonly float OneClickInDCMaxLong = 0.3f;

    private bool MultiTouch;
    private MouseEventReceiver holdingMouseEventReceiver;

    public bool[] Holding { get; protected set; }

    /// <summary>
    /// The first instance registers itself and creates Holding. Any later instance destroys its own
    /// GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            Holding = new bool[MouseButtonsCount];

            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        var screenPos = Input.mousePosition;

        Vector3 worldPos;
        var mouseObjGuess = CamerasManager.instance.GetMouseEventReceiver(screenPos, out worldPos);


        // An active hold overrides the guess, so a drag that leaves the receiver keeps feeding it.
        if (holdingMouseEventReceiver != null)
            mouseObjGuess = holdingMouseEventReceiver;

        // With nothing under the pointer and no hold, the whole frame is ignored, button releases
        // included.
        if (mouseObjGuess == null)
            return;

        // Entering two-finger mode cancels any holds and takes the starting finger positions for
        // the pinch ratio. Two mouse buttons without two touches stay two separate buttons.
        if (OneClicking[0] && OneClicking[1] && !MultiTouch && Input.touchCount >= OneClicking.Length)
        {
            MultiTouch = true;
            Holding[0] = false;
            Holding[1] = false;
            for (var i = 0; i < OneClicking.Length; i++)
            {
                Position[i] = Input.touches[i].position;
            }
        }

        // Releasing either button ends pinch mode. While both stay down, the frame only rescales
        // and skips per-button handling.
        if (MultiTouch)
        {
            if (Input.GetMouseButtonUp(0))
            {
                OneClicking[0] = false;
            }
            if (Input.GetMouseButtonUp(1))
            {
                OneClicking[1] = false;
            }
            if (!OneClicking[0] || !OneClicking[1])
            {
                MultiTouch = false;
            }

            if (OneClicking[0] && OneClicking[1])
            {
                // Calculate old distance between two fingers
                var distOld = (float) Math.Sqrt(
                    Math.Pow(Position[0].x - Position[1].x, 2) + Math.Pow(Position[0].y - Position[1].y, 2));

                // Get coordinates of fingers
                for (var i = 0; i < OneClicking.Length; i++)
                {
                    Position[i] = Input.touches[i].position;
                }

                // Calculate new distance between two fingers
                var distNew = (float) Math.Sqrt(
                    Math.Pow(Position[0].x - Position[1].x, 2) + Math.Pow(Position[0].y - Position[1].y, 2));

                // Calculate camera zoom 
                var oldScale = curScale;
                // Scale is multiplied by the change in finger spread. Example: spread going from
                // 200 to 180 turns 1.0 into 0.9, then it is clamped to 0.8..1. Fingers at the same
                // spot make distOld zero, which leaves the scale as it is.
                if (distOld > 0)
                    curScale *= distNew / distOld;
                if (curScale > maxScale)
                    curScale = maxScale;
                else if (curScale < minScale)
                    curScale = minScale;

                // onScaling fires every pinch frame, even when the clamp leaves the scale
                // unchanged.
                if (onScaling != null)
                    onScaling(oldScale, curScale);
                return;
            }
        }

        for (var i = 0; i < OneClicking.Length; i++)
        {
            if (Input.GetMouseButtonDown(i) || (Input.GetMouseButton(i) && !OneClicking[i]))
            {
                OneClicking[i] = true;
                OneClickingFrom[i] = Time.time;
                // The second button going down starts multitouch on the next frame when two touches
                // are down, and this frame sends no down event.
                if (OneClicking[0] && OneClicking[1])
                    return;

                // Each new press starts with no hold.
                Holding[i] = false;
                mouseObjGuess.MouseDownReceive(worldPos);
                if (onMouseDown != null)
                    onMouseDown(i, screenPos, mouseObjGuess);
            }
            // Every frame a pressed button is either released here or treated as still holding.
            if (OneClicking[i])
            {
                if (Input.GetMouseButtonUp(i))
                {
                    OneClicking[i] = false;
                    mouseObjGuess.MouseUpReceive(worldPos);
                    holdingMouseEventReceiver = null;

                    // Position[i] was stored on the previous frame, so this checks only the final
                    // frame's horizontal move. Example: pressed at 1.00 s and released at 1.25 s
                    // with a 3-pixel x shift gives a click, while 0.4 s or a 6-pixel shift does
                    // not.
                    if ((Time.time - OneClickingFrom[i] <= OneClickInDCMaxLong) &&
                        Math.Abs(screenPos.x - Position[i].x) < 5)
                    {
                        mouseObjGuess.ClickReceive(worldPos);
                        if (onMouseUp != null)
                            onMouseUp(i, screenPos, mouseObjGuess);
                    }
                    else if (Holding[i])
                    {
                        // The hold ends. HoldingUpReceive is sent only if x changed in the last
                        // frame.
                        Holding[i] = false;
                        if (Position[i].x != screenPos.x)
                            mouseObjGuess.HoldingUpReceive(worldPos);
                    }
                }
                else
                {
                    // This also runs on the press frame, so every press, even one that ends as a
                    // click, first gets HoldingBeginReceive and becomes the holding receiver.
                    if ((Holding != null) && (!Holding[i]))
                    {
                        Holding[i] = true;
                        mouseObjGuess.HoldingBeginReceive(worldPos);
                        holdingMouseEventReceiver = mouseObjGuess;
                    }
                    mouseObjGuess.HoldingReceive(worldPos);
                }

                // Stored every frame so the next frame's click and hold-up checks compare against
                // it.
                Position[i] = screenPos;
            }
        }
    }

    /// <summary>
    /// Redirects all following input to newReceiver until the next release sets the hold target
    /// back to null.
    /// </summary>
    public void ChangeHoldingReceiver(MouseEventReceiver newReceiver)
    {
        holdingMouseEventReceiver = newReceiver;
    }
}

/// <summary>
/// Forwards each dispatcher call to the matching event with the world point, and does nothing when
/// no one has subscribed.
/// </summary>
public class MouseEventReceiver : BaseBehaviour
{
    #region Mouse Event delegate

    public event MouseEventDelegate onClick;

    public event MouseEventDelegate onDown;

    public event MouseEventDelegate onUp;

    public event MouseEventDelegate onHoldingBegin;

    public event MouseEventDelegate onHolding;

    public event MouseEventDelegate onHoldingUp;

    public delegate void MouseEventDelegate(Vector3 pos);

    #endregion

    public void ClickReceive(Vector3 point)
    {
        if (onClick != null)
            onClick(point);
    }

    public void MouseDownReceive(Vector3 point)
    {
        if (onDown != null)
            onDown(point);
    }

    public void MouseUpReceive(Vector3 point)
    {
        if (onUp != null)
            onUp(point);
    }

    public void HoldingBeginReceive(Vector3 point)
    {
        if (onHoldingBegin != null)
            onHoldingBegin(point);
    }


    public void HoldingReceive(Vector3 point)
    {
        if (onHolding != null)
            onHolding(point);
    }

    public void HoldingUpReceive(Vector3 point)
    {
        if (onHoldingUp != null)
            onHoldingUp(point);
    }
}
