/*
 * Shows the message center's messages stacked downward in a scroll area. This covers both the
 * messages present when Init runs and any added later through MessageAddedToCenter, which is
 * subscribed in Awake and released in OnDestroy.
 */
using UnityEngine;

class MessageCenterWindow : MainWindowScript {
  public GameObject Content;

  Vector2	_placeForNewItem;
  Camera _cam;

  void Awake() {
    _cam = transform.FindChild("WindowCamera").GetComponent<Camera>();
    CommonEvents.MessageAddedToCenter += AddMessage;
  }

  public void Init() {
    _placeForNewItem = new Vector2(0, 0);

    // if message count 0 then do nothing
    if (MessageCenter.Instance.Messages.Count == 0) return;
    // go through the cards
    foreach (MessageInCenter msg in MessageCenter.Instance.Messages) {
      AddMessage(msg);
    }

    tk2dUIScrollableArea ar = GetComponent<tk2dUIScrollableArea>();
    // Replaces the length that AddMessage built up with a measured one.
    ar.ContentLength = ar.MeasureContentLength();
  }

  void AddMessage(MessageInCenter msg) {
    msg.getButton.viewCamera = _cam;
    msg.transform.parent = Content.transform;
    msg.transform.localPosition = _placeForNewItem;
    // Each message takes up its own height, so with heights of 100 the items sit at y 0, -100 and
    // -200.
    _placeForNewItem.y -= msg.height;

    tk2dUIScrollableArea ar = GetComponent<tk2dUIScrollableArea>();
    ar.ContentLength += msg.height;
  }

  void OnDestroy() {
    CommonEvents.MessageAddedToCenter -= AddMessage;
  }
}
