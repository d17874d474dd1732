/*
 * Hosts the tower menu. On Awake it deactivates itself and registers with the window manager as
 * the TowerMenu window. SetTower binds the panel to a tower and positions it, and a close request
 * takes effect only for the bound tower.
 */
using System;
using Common.Helpers;
using UnityEngine;

class TowerMenuPanelController : WindowPanelController {
	BaseTower tower;

    public float[] borderDelta = new float[4];

    void Awake() {
        base.gameObject.SetActive(false);
        WindowManager.instance.InitWindow(WindowTypes.TowerMenu, this);
    }

    /// <summary>
    /// Places the panel at the tower, offset 2000 up. It then clamps x and y to the camera's
    /// visible half-width and half-height minus borderDelta (left, right, bottom, top), shifts the
    /// y limits by the same 2000, and keeps the tower's z. With orthographicSize 384, h is 768, so
    /// y stays between 1616 + borderDelta[2] and 2384 - borderDelta[3].
    /// </summary>
    public void SetTower(BaseTower _tower) {
        tower = _tower;
        float z = tower.cachedTransform.position.z;
        cachedTransform.position = tower.cachedTransform.position + new Vector3(0, 2000f, -2f);

        float scale = UnityEngine.Camera.main.orthographicSize * 2 / Screen.height;
        float h = scale * Screen.height;
        float w = scale * Screen.width;

        Vector3 pos = cachedTransform.position;

        pos.x = Math.Max(pos.x, -(w) / 2 + borderDelta[0]);
        pos.x = Math.Min(pos.x, (w) / 2 - borderDelta[1]);
        pos.y = Math.Max(pos.y, -(h) / 2 + borderDelta[2] + 2000);
        pos.y = Math.Min(pos.y, (h) / 2 - borderDelta[3] + 2000);
        pos.z = z;

        cachedTransform.position = pos;

    }

    /// <summary>
    /// When opened while still bound to a tower, it first closes the current menu and clears the
    /// binding.
    /// </summary>
    public override void BeforeOpen() {
        if (tower != null) {
            Close();
            tower = null;
        }
    }

    public override void AfterOpen() {
    }

    public override void AfterClose() {
    }

    /// <summary>
    /// Ignores requests from any tower other than the bound one, so another tower cannot close this
    /// tower's menu.
    /// </summary>
    public void Close(BaseTower _tower) {
        if (tower == _tower) {
            Close();
            tower = null;
        }
    }
}
