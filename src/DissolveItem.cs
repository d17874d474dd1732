/*
 * Fades out an enemy's corpse sprite. Init picks the sprite and the fade duration from the enemy
 * type, then a coroutine lowers alpha by game delta time. When the fade ends, the item unregisters
 * itself from the dissolvings manager and destroys its object.
 */
using UnityEngine;
using System.Collections;

class DissolveItem : BaseBehaviour
{
    public tk2dSprite sprite;
    public float time;
    //--------------------------------------------------------------------------
    public void Init(EnemyUnit unit)
    {
        // GetSpriteName also sets time as a side effect, so it must run before Dissolve starts;
        // unlisted types keep the inspector value of time and get an empty sprite name.
        sprite.SetSprite(GetSpriteName(unit));
        StartCoroutine(Dissolve());
    }
    //--------------------------------------------------------------------------
    IEnumerator Dissolve()
    {
        float timer = time;
        while (timer >= 0)
        {
            // Outside Play mode the fade pauses, but the loop keeps yielding every frame.
            if (GameService.instance.mode == GameModes.Play)
            {
                timer -= GameService.GameDeltaTime();
                Color c = sprite.color;
                // Alpha equals the remaining fraction, e.g. 1 second left of 2.0 gives 0.5; the
                // loop ends once timer drops below zero.
                c.a = timer / time;
                sprite.color = c;
            }

            yield return null;
        }

        GameService.instance.dissolvingsManager.Remove(this);
        Destroy(gameObject);
    }
    //--------------------------------------------------------------------------
    string GetSpriteName(EnemyUnit unit)
    {
        switch (unit.descriptor.type)
        {
            case EnemyType.walker:
                time = 2.0f;
                return "enemies_0";
            case EnemyType.halfwalker:
                time = 2.0f;
                return "enemies_1";
            case EnemyType.dogwalker:
                time = 2.0f;
                return "enemies_1";
            case EnemyType.dog:
                time = 5.5f;
                return "enemies_2";
            case EnemyType.demoman:
                time = 8.0f;
                return "enemies_2";
            case EnemyType.toxic:
                time = 8.0f;
                return "enemies_2";
            case EnemyType.hulk:
                time = 2.0f;
                return "enemies_0";
            case EnemyType.phoenix:
                time = 2.0f;
                return "enemies_0";
            default:
                return string.Empty;
        }
    }
}
