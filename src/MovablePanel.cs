/*
 * Slides a panel between a closed and an opened local position from a coroutine, one step per
 * frame. Start records which axis and direction the opened position lies in, and both coroutines
 * use it to snap to the target once the panel passes it. Show and Hide stop any running slide
 * first, so reversing part-way continues from the current position.
 */
using UnityEngine;
using System.Collections;

class MovablePanel : BaseBehaviour {

	public Transform panel;
  public Vector3 openedPosition;
  public Vector3 closedPosition;
  public int stepsCount;

  enum EqualType {
    OpenedXMoreThanClosedX,
    OpenedYMoreThanClosedY,
    OpenedXLessThanClosedX,
    OpenedYLessThanClosedY
  }

  EqualType	equalType;

  // Use this for initialization
  void Start () {
    // Only x is checked unless the two positions share x, in which case y decides.
    if (openedPosition.x != closedPosition.x) {
      if (openedPosition.x > closedPosition.x) {
        equalType = EqualType.OpenedXMoreThanClosedX;
      } else {
        equalType = EqualType.OpenedXLessThanClosedX;
      }
    }
    else {
      if (openedPosition.y > closedPosition.y) {
        equalType = EqualType.OpenedYMoreThanClosedY;
      } else {
        equalType = EqualType.OpenedYLessThanClosedY;
      }
    }
  }

  public void Show() {
    StopAllCoroutines();
    StartCoroutine(ShowCoroutine());
  }

  IEnumerator ShowCoroutine() {
    // Unity's Vector3 inequality uses a small tolerance, and the snap below makes the positions
    // equal, which ends the loop.
    while (panel.localPosition != openedPosition) {
      // Each frame moves 1/stepsCount of the full distance scaled by deltaTime/0.02, so at 50 fps
      // the slide takes stepsCount frames; with opened y 100, closed y 0 and stepsCount 10, a 0.04
      // s frame moves 20.
      panel.Translate((openedPosition - closedPosition) / (float)stepsCount * Time.deltaTime / 0.02f);
      switch (equalType) {
        case EqualType.OpenedXMoreThanClosedX:
          if (panel.localPosition.x > openedPosition.x) {
            panel.localPosition = openedPosition;
          }
          break;
        case EqualType.OpenedXLessThanClosedX:
          if (panel.localPosition.x < openedPosition.x) {
            panel.localPosition = openedPosition;
          }
          break;
        case EqualType.OpenedYMoreThanClosedY:
          if (panel.localPosition.y > openedPosition.y) {
            panel.localPosition = openedPosition;
          }
          break;
        case EqualType.OpenedYLessThanClosedY:
          if (panel.localPosition.y < openedPosition.y) {
            panel.localPosition = openedPosition;
          }
          break;
      }
      yield return null;
    }
  }

  public void Hide() {
    StopAllCoroutines();
    StartCoroutine(HideCoroutine());
  }

  IEnumerator HideCoroutine() {
    while (panel.localPosition != closedPosition) {
      panel.Translate((closedPosition - openedPosition) / (float)stepsCount * Time.deltaTime / 0.02f);
      switch (equalType) {
        case EqualType.OpenedXMoreThanClosedX:
          if (panel.localPosition.x < closedPosition.x) {
            panel.localPosition = closedPosition;
          }
          break;
        case EqualType.OpenedXLessThanClosedX:
          if (panel.localPosition.x > closedPosition.x) {
            panel.localPosition = closedPosition;
          }
          break;
        case EqualType.OpenedYMoreThanClosedY:
          if (panel.localPosition.y < closedPosition.y) {
            panel.localPosition = closedPosition;
          }
          break;
        case EqualType.OpenedYLessThanClosedY:
          if (panel.localPosition.y > closedPosition.y) {
            panel.localPosition = closedPosition;
          }
          break;
      }
      yield return null;
    }
  }
}
