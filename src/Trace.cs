using UnityEngine;
using System.Collections.Generic;

public class Trace : MonoBehaviour
{
    public float fadeTime;
    tk2dSprite traceSprite;
    [HideInInspector] public BaseTower BaseTower;
    
    Color initColor;
    Vector3 initScale;

    //позволяет назначить в инспекторе разные префабы для разных типов юнитов
    public List<GameObject> bloodEffectPrefabs;
    //по типу юнита будем выбирать объект, который можно будет активировать эффектом разбрызгивания крови
    Dictionary<EnemyType, GameObject> enemyBloodEffects = new Dictionary<EnemyType, GameObject>();
    //на сцене будут клонированные эффекты разбрызгивания крови. реюзим одинаковые
    Dictionary<GameObject, GameObject> bloodEffects = new Dictionary<GameObject, GameObject>();


    //--------------------------------------------------------------------------
    void Awake()
    {
        traceSprite = GetComponent<tk2dSprite>();
        initColor = traceSprite.color;
        initScale = traceSprite.scale;

        //создаем здесь все необходимые кровавые эффекты
        //имеем список префабов. нам нужен pэтот префаб + клон на сцене, отмасштабированный по конкретному префабу
        for (int i = 0; i <= 10; ++i)
        {
            EnemyType enemyType = (EnemyType)i;
            if (bloodEffectPrefabs[i] != null)
            {
                GameObject go = null;
                if (bloodEffects.ContainsKey(bloodEffectPrefabs[i]))
                {
                    go = bloodEffects[bloodEffectPrefabs[i]];
                }
                else
                {
                    go = InstantiateBloodEffect(bloodEffectPrefabs[i]);
                    bloodEffects.Add(bloodEffectPrefabs[i], go);
                }
                enemyBloodEffects.Add(enemyType, go);
            }
            else
            {
                // A null entry is still stored so that SprayBlood never misses a key for these
                // types.
                enemyBloodEffects.Add(enemyType, null);
            }
        }
    }

    //--------------------------------------------------------------------------
    GameObject InstantiateBloodEffect(GameObject bloodEffectPrefab)
    {
        //инстанциируем по префабу новый объект, дезактивируем, поднимаем, мало ли, на слой выше всего мусора
        GameObject go = null;
        if (bloodEffectPrefab != null)
        {
            go = Instantiate(bloodEffectPrefab) as GameObject;
            if (go != null)
            {
                go.transform.localScale = bloodEffectPrefab.transform.localScale;
                go.SetActive(false);
                // The clone is created inactive and stopped, and plays only when SprayBlood is
                // called.
                go.GetComponent<ParticleSystem>().Stop();
                EffectsController ec = go.GetComponent<EffectsController>();
                if (ec != null)
                {
                    // The effect is drawn on the AirUnitsShadow layer at depth 100.
                    ec.SetDeepAndLayer("AirUnitsShadow", 100);
                }
            }
        }
        return go;
    }

    //--------------------------------------------------------------------------
    public void Init()
    {
        traceSprite.color = initColor;
        traceSprite.scale = initScale;
    }

    //--------------------------------------------------------------------------
    void Start()
    {

    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    //--------------------------------------------------------------------------
    void OnDestroy()
    {
        // Destroying the trace also destroys the blood clones it created.
        foreach (GameObject go in bloodEffects.Values)
        {
            Destroy(go);
        }
        enemyBloodEffects.Clear();
        bloodEffects.Clear();
    }

    //--------------------------------------------------------------------------
    void Update()
    {
        if (traceSprite.color.a > 0)
        {
            Color c = traceSprite.color;
            // Alpha drops by 1 every fadeTime seconds of real time, so with fadeTime 2 it falls
            // 0.5 per second.
            c.a -= (1.0f / fadeTime) * Time.deltaTime;
            if (c.a < 0)
            {
                c.a = 0;
            }
            traceSprite.color = c;
        }
        else
        {
            // Once fully faded, the trace is returned to its tower for reuse; Init restores its
            // colour and scale.
            BaseTower.ReturnTrace(gameObject);
        }
    }
    

    //--------------------------------------------------------------------------
    public void SprayBlood(EnemyUnit enemyUnit, Vector3 point)
    {
        //берем эффект в соответствии с типом. двигаем эффектом (возможно уже активирован) к точке следа. играем
        GameObject go = enemyBloodEffects[enemyUnit.descriptor.type];
        if (go != null)
        {
            // An effect that is already playing is moved to the new point and restarted.
            go.transform.position = point;
            if (!go.activeSelf)
            {
                go.SetActive(true);
            }
            go.GetComponent<ParticleSystem>().Play();

        }
    }
}
