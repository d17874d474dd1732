/*
 * Floating bonus text: Init sets the string, then a coroutine drifts it upward at 30 units per
 * second while its alpha falls by 1 per second, and destroys it once fully transparent.
 */
using System.Collections;

using UnityEngine;

internal class EnemyDeathBonusText : BaseBehaviour {
    public tk2dTextMesh text;

    public EnemyDeathBonusText() {}

    public void Init(string str) {
        text.text = str;
        StartCoroutine("Moving");
    }

    private IEnumerator Moving() {
        while (text.color.a > 0.0) {
            cachedTransform.Translate(0.0f, 30f * GameService.GameDeltaTime(), 0.0f);
            // Starting from full alpha, the fade takes about one second of game time.
            text.color -= new Color(0.0f, 0.0f, 0.0f, GameService.GameDeltaTime());
            yield return null;
        }
        Destroy(gameObject);
    }
}
