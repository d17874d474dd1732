/*
 * Runs one tower on the battlefield. Awake builds its stats from the upgrade descriptor for its
 * type and level plus any bought durability bonus, and Set places it, registers it with the level
 * manager and makes it Live. While Live, Update picks a target each frame, turns the animation
 * toward it and fires on a cooldown, spawning a bullet, muzzle effects and pooled tracer sprites.
 * Damage, repair and auto-healing all go through the health property, which drives the health bar,
 * the fire effect, events and Death. Experience fills toward the descriptor's cap, after which
 * Upgrade swaps in a new descriptor. Death and Ressurect toggle between the tower and its grave,
 * and a click opens either the tower menu or the rebuy menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BaseTower : BaseBehaviour 
{
    /// <summary>
    /// type and level together select the descriptor in Awake, and Upgrade rewrites both from the
    /// new descriptor.
    /// </summary>
    public UpgradeTypes type = UpgradeTypes.bowman;
    public UpgradeLevels level = UpgradeLevels.Level_1;
    public tk2dSprite radius;
    public tk2dSprite strap;
    public UpgradeDescriptor descriptor;
    public TowerTargetPlace thisPlace;
    public GameObject levelUp;
    public AttackEffect effect;
    protected IsometricAnimation _animation;
    /// <summary>
    /// Set only by the Immortality coroutine; within this class only IsImmortal reads it.
    /// </summary>
    private bool immortal = false;

    public string fastAttackSoundName;
    public string attackSoundName;
    public tk2dUIProgressBar healthBar;
    public tk2dUIProgressBar expBar;

    public string bulletPrefabName = "TowerBullet";
    public string shootEffectName = "tower_1_shot";
    public string shootEffectName2 = string.Empty;

    public string healingEffectName = "Healing";
    private EffectsController healingEffect;
    /// <summary>
    /// Bumped by each HealingTower run; a run keeps healing only while its own number is still the
    /// latest.
    /// </summary>
    private int healingRuns;

    public string graveEffectName = "BaseGlow";
    private EffectsController graveHighlightEffect;

    public string ressurectionEffectName = "BaseSparcles";
    public float ressurectionEffectDelay = 2f;
    private EffectsController ressurectEffect;

    public void Awake()
    {
        // A bought durability upgrade adds its value as a percentage to hpCoef, e.g. a value of 20
        // gives hpCoef 1.2, so MaxHealth becomes descriptor.health × 1.2.
        towerHPDescriptor = ProfileService.instance.purchasesData.GetBoughtCastleDescriptor(CastleUpgrades.TowersDurability);
        if (towerHPDescriptor != null)
        {
            hpCoef += towerHPDescriptor.value / 100f;
        }

        descriptor = GameService.instance.shopDescriptorCollection.GetUpgradeDescriptor(type, level);
        // Must follow the descriptor lookup and the hpCoef change, because MaxHealth reads both;
        // going through the setter also hides the health bar at full health.
        health = MaxHealth;
        // With the default divisor of 2.6, an attackRadius of 130 gives the radius sprite a scale
        // of 50 on X and Y.
        radius.scale = new Vector3(descriptor.attackRadius / customParam, descriptor.attackRadius / customParam, 1);
        state = TowerStates.Buy;
        // Stays subscribed for the tower's lifetime and is removed in OnDestroy.
        CommonEvents.BuyTowerUpgrade += BuyUpgradeHandler;

        _animation = animation.GetComponent<IsometricAnimation>();
        placeSprite = place.GetComponent<tk2dSprite>();
        if (place.transform.childCount > 0)
        {
            placeTopSprite = place.transform.GetChild(0).GetComponent<tk2dSprite>();    
        }
        
        tracePrefab = Resources.Load("Trace") as GameObject;
        // Pre-fills the tracer pool with tracesPoolSize inactive traces, 8 by default, so early
        // shots reuse them instead of instantiating.
        for (int i = 0; i < tracesPoolSize; i++)
        {
            GameObject trace = InstantiateTrace();
            traces.Add(trace);
        }
    }

    /// <summary>
    /// True from OpenMenu until CloseMenu.
    /// </summary>
    public bool isOpenedMenu;

    #region Event sender

    /// <summary>
    /// onExpChanged fires on each accepted experience change; onMaxExp fires when experience
    /// reaches the descriptor's cap.
    /// </summary>
    public event SimpleDelegate onExpChanged;

    public event SimpleDelegate onMaxExp;

    public event SimpleDelegate onHealthChanged;

    public event SimpleDelegate onDeath;

    public delegate void SimpleDelegate();

    #endregion

    float _experience = 0;
    float _reachedExperience = 0;
    float _health;

    public float MaxHealth
    {
        get
        {
            return descriptor.health * hpCoef;
        }
    }

    public bool IsImmortal()
    {
        return immortal;
    }

    public float experience
    {
        get 
        {  
            return _experience;  
        }
        set 
        {
            // Once experience equals the current descriptor's cap, every further set is ignored
            // until Upgrade installs a descriptor with a different cap. Values above the cap are
            // clamped to it, and reaching it raises onMaxExp, the MaxLevelExper event and the
            // upgrade-ready sound.
            if (_experience == descriptor.experience)
            {
                return; 
            }
            _experience = value;
            if (_experience >= descriptor.experience)
            {
                _experience = descriptor.experience;
                if (onMaxExp != null)
                {
                    onMaxExp();
                }
                EventDispatcher.instance.FireEvent(EventTypes.MaxLevelExper, this);
                GameService.instance.soundManager.PlaySound("ready_to_upgrade");
            }
            if (onExpChanged != null)
            {
                onExpChanged();
            }
        }
    }

    public float reachedExperience
    {
        get
        {
            return _reachedExperience;
        }
        set
        {
            _reachedExperience = value;
            Debug.Log("reachedExperience = " + _reachedExperience);
            // Only ever raises experience; a smaller reachedExperience is stored but leaves
            // experience as it is.
            if (_reachedExperience > experience)
            {
                experience = _reachedExperience;
            }
        }
    }

    public float health
    {
        get 
        { 
            return _health; 
        }
        protected set 
        {
            // The bar is hidden only at full health.
            healthBar.gameObject.SetActive(value < MaxHealth);
            // The fire effect starts when health crosses down through 20% of MaxHealth, e.g. from
            // 25 to 15 out of 100. It is removed in the next check when health climbs back above
            // 20%.
            if (_health / MaxHealth > 0.2f && value / MaxHealth <= 0.2f)
            {
                fire = GameService.instance.effectManager.PlayEffect("tower_in_fire_1");
                if (fire != null)
                {
                    fire.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
                }
            }
            if (_health / MaxHealth <= 0.2f && value / MaxHealth > 0.2f)
            {
                Destroy(fire);
            }
            _health = value;
            healthBar.Value = _health / MaxHealth;
            if (onHealthChanged != null)
            {
                onHealthChanged();
            }
            // FewHealth fires on every change that leaves health below half, not just on the first
            // crossing.
            if (_health < MaxHealth / 2)
            {
                EventDispatcher.instance.FireEvent(EventTypes.FewHealth, this);
            }
            // Death runs on each set that leaves health at or below zero.
            if (_health <= 0)
            {
                Death();
            }
        }
    }

    private GameObject fire;
    private CastleDescriptor towerHPDescriptor;
    public float hpCoef = 1f;

    private tk2dSprite placeSprite;
    private tk2dSprite placeTopSprite;

    protected Vector3 thisPos;
    
    public float GetSelfRadius { get { return descriptor.self_radius; } }
    private float shotTimer = 0.0f;

    public Vector3 bulletPos;

    public TowerStates state { get; set; }

    public tk2dSprite substrate;
    public GameObject animation;
    public GameObject place;
    public GameObject grave;

    /// <summary>
    /// Divisor that turns the descriptor's attack radius into the radius sprite's scale, both in
    /// Awake and in Upgrade.
    /// </summary>
    private float customParam = 2.6f;
        
    public void Set(TowerTargetPlace ttp, bool withoutMoney = false)
    {
        thisPlace = ttp;
        // thisPos is the anchor used for targeting and for snapping the tower back when clicked.
        thisPos = cachedTransform.position;
        radius.gameObject.SetActive(false);
        mouseEventReceiver.onDown += ClickHandler;
        GameService.instance.levelManager.AddTower(this);
        if (!withoutMoney)
        {
            GameService.instance.soundManager.PlaySound("build_tower");
        }
        thisPlace.Tower = this;
        // Money is taken only for hero towers placed with money. The price is truncated to an int,
        // e.g. 150 × a coefficient of 1.5 gives 225.
        if (!withoutMoney && state == TowerStates.BuyHero)
        {
            float price = descriptor.gamePrice*HeroTowerScreenButton.heroPriceCoef;
            ProfileService.instance.currentLevelData.money -= (int) price;
        }
        
        // Subscribes once per Set call, so Set is expected to run once per tower.
        onMaxExp += OnMaxExpHandler;
        state = TowerStates.Live;
        EventDispatcher.instance.FireEvent(EventTypes.BuildTower, this);
    }

    private TowerMenuPanelController towerPanelController;
    public MouseEventReceiver mouseEventReceiver;

    List<GameObject> traces = new List<GameObject>();
    GameObject tracePrefab;
    tk2dSprite traceSprite;

    public int shotgunMinTracesCount = 4;
    public int shotgunMaxTracesCount = 6;
    public int machinegunTracesCount = 5;
    public float machinegunTracesInterval = 0.16f;

    public int tracesPoolSize = 8;

    /// <summary>
    /// Together with dispersionCorrector and dispersionOffset this sets where tracers land. A
    /// random point in a sphere of radius 30 is scaled to 15 wide, 30 tall and 0 deep, then raised
    /// 10 units above the enemy.
    /// </summary>
    public float dispersionRadius = 30;
    public Vector3 dispersionCorrector = new Vector3(0.5f, 1f, 0f);
    public Vector3 dispersionOffset = new Vector3(0f, 10f, 0f);

    /************Traces making for shotgun, machingun and similar towers*************/
    private Transform enemyTransform;
    /// <summary>
    /// Tracers still owed to enemyForMachinegun by the last automatic-weapon shot; Update emits
    /// them one per machinegunTracesInterval.
    /// </summary>
    int tracesToCreateInTime = 0;
    EnemyUnit enemyForMachinegun;
    float machinegunTracesTimer = 0.0f;
    private GameObject InstantiateTrace()
    {
        //create
        GameObject trace = Instantiate(tracePrefab) as GameObject;
        trace.transform.localScale = tracePrefab.transform.localScale;
        trace.transform.parent = transform;
        trace.GetComponent<Trace>().BaseTower = this;
        return trace;
    }
    /// <summary>
    /// Takes the first pooled trace or makes a new one when the pool is empty, then activates and
    /// initialises it. Returned traces go back through ReturnTrace, so the pool grows to the
    /// largest number ever out at once.
    /// </summary>
    public GameObject GetTrace()
    {
        GameObject trace = null;
        if (traces.Count > 0)
        {
            trace = traces.First();
            traces.Remove(trace);
        }
        else
        {
            trace = InstantiateTrace();
        }
        trace.SetActive(true);
        trace.GetComponent<Trace>().Init();
        return trace;
    }
    public void ReturnTrace(GameObject trace)
    {
        trace.SetActive(false);
        traces.Add(trace);
    }
    /************Traces making for shotgun, machingun and similar towers*************/

    public virtual void RotateToAttackObj(EnemyUnit eu)
    {
        Vector3 finish = eu.cachedTransform.position;
        Vector3 start = cachedTransform.position;
        // Atan of the slope only covers -90 to 90 degrees, so 180 is added when the target is to
        // the left. For example, a target at (-1, 1) from the tower gives -45 + 180 = 135; a
        // target straight above or below gives ±90.
        float angle = (float)(System.Math.Atan((finish.y - start.y) / (finish.x - start.x)) * 180 / System.Math.PI);
        if (start.x > finish.x)
            angle += 180;
        _animation.Angle = (int)angle;

        // Attack is reached only through this method, so every attack first updates the facing
        // that makeTraces and Shoot read.
        Attack(eu);
    }

    /// <summary>
    /// woundTimer below zero means no wound flash is running. With these values a flash lasts
    /// periodsCount / periodsPerSec = 1 second and tints by at most 0.7.
    /// </summary>
    private float woundTimer = -1f;
    private float periodsPerSec = 1.5f;
    private float periodsCount = 1.5f;
    private float woundAmplitude = 0.7f;

    public virtual void Update()
    {
        // Runs every frame regardless of mode or state, so the wound tint always settles back to
        // white.
        WoundingUpdate();
        if (GameService.instance.mode == GameModes.Play && state == TowerStates.Live)
        {
            GameService.instance.levelManager.waveManager.UpdateSorting();
            EnemyUnit eu = GetBestTarget();
            _animation.State = (eu != null) ? IsometricAnimation.StateType.Attack : IsometricAnimation.StateType.Idle;

            if (eu != null)
            {
                enemyTransform = eu.cachedTransform;
                RotateToAttackObj(eu);
                //если нужно создавать трейсеры
                if (tracesToCreateInTime > 0 && machinegunTracesTimer > machinegunTracesInterval)
                {
                    // Sends one owed tracer per interval at the enemy stored by Shoot, while a
                    // target is still in range.
                    tracesToCreateInTime--;
                    machinegunTracesTimer = 0;
                    makeTraces(enemyForMachinegun, 1);
                }
                // The interval timer only accumulates while tracers are owed and resets as soon as
                // none remain or the target is lost.
                if (tracesToCreateInTime > 0)
                {
                    machinegunTracesTimer += Time.deltaTime;
                }
                else
                {
                    machinegunTracesTimer = 0f;
                }
            }
            else
            {
                enemyTransform = null;
                machinegunTracesTimer = 0f;
            }

            if (shotTimer > 0)
            {
                // The cooldown uses the game's delta time, while the tracer interval above uses
                // Time.deltaTime.
                shotTimer -= GameService.GameDeltaTime();
            }
        }
    }

    public EnemyUnit GetBestTarget()
    {
        EnemyUnit eu = null;
        float priority = 0.0f;
        float short_dist = float.MaxValue;
        foreach (EnemyUnit temp_eu in GameService.instance.levelManager.waveManager.attackers)
        {
            if (temp_eu.state == EnemyUnitState.Lost)
                continue;

            // Enemies this tower cannot hit (coefficient 0) are skipped, as are those ranked below
            // the best coefficient found so far.
            float coef = descriptor.GetHitCoefficient(temp_eu.descriptor.type);
            if (coef < priority || coef == 0)
                continue; //нет никакого смысла искать дальше

            Vector2 deltaV = temp_eu.cachedTransform.position - thisPos;
            float totalRadius = descriptor.attackRadius + temp_eu.GetSelfRadius;
            // Range is the tower's attack radius plus the enemy's own radius, tested as an ellipse
            // with a 0.7 factor around thisPos.
            if (!Utils.IsInElips(deltaV, totalRadius, 0.7f))
            {
                continue;
            }

            float dist = temp_eu.RemainingDistance();
            // A higher coefficient wins outright; at an equal coefficient the enemy with less
            // remaining distance wins. For example, A (coef 1, distance 50) is replaced by B (coef
            // 2, distance 80), which is replaced by C (coef 2, distance 30).
            if (priority < coef || dist < short_dist)
            {
                eu = temp_eu;
                priority = coef;
                short_dist = dist;
            }
        }
        return eu;
    }

    protected void Attack(EnemyUnit eu)
    {
        if (shotTimer <= 0.0f)
        {
            // Adding rather than assigning carries any overshoot into the next cooldown, e.g.
            // attackSpeed 2 and a timer at -0.03 gives 0.47.
            shotTimer += 1 / descriptor.attackSpeed;
            if (effect != null && !effect.onlyForOffsets)
            {
                effect.PlayEffect(_animation._dirrectiton, enemyTransform);
            }            
            Shoot(eu);
        }
    }

    private void makeTraces(EnemyUnit eu, int traceCount)
    {
        Vector3 effectPosition = Vector3.zero;
        
        // Maps the 0–359 degree facing to one of eight 45-degree sectors, used as an index into
        // effectOffset. Without a matching offset, effectPosition stays Vector3.zero.
        int direction = (_animation._dirrectiton / 45);
        if (effect != null && direction < effect.effectOffset.Count)
        {
            effectPosition = effect.transform.position + new Vector3(effect.effectOffset[direction].x, effect.effectOffset[direction].y, 0);
        }

        for(int i = 0; i < traceCount; i++)
        {
            GameObject trace = GetTrace();

            traceSprite = trace.GetComponent<tk2dSprite>();
            // The length is read from the sprite's current scale before it is stretched below.
            float startLength = traceSprite.scale.x;

            trace.transform.position = effectPosition;

            Vector3 dispersionVector = Random.insideUnitSphere * dispersionRadius;
            dispersionVector.x *= dispersionCorrector.x;
            dispersionVector.y *= dispersionCorrector.y;
            dispersionVector.z *= dispersionCorrector.z;
            Vector3 startPosition = eu.transform.position;
            Vector3 finishPosition = startPosition + dispersionOffset + 
                dispersionVector;

            float fullLength = Vector3.Distance(effectPosition, finishPosition);
            // Each trace is stretched by distance / 4, e.g. a 200-unit shot gives 50 times the
            // starting length on X.
            float coef = fullLength / 4f;

            trace.transform.LookAt(finishPosition);
            // After LookAt aims the forward axis, the extra 90-degree turn about Y lays the
            // sprite's X axis, which the scale stretches, along the line to the target.
            trace.transform.localRotation *= Quaternion.Euler(0, 90, 0);

            trace.GetComponent<Trace>().SprayBlood(eu, finishPosition);

            Vector3 scale = traceSprite.scale;
            scale.x = startLength * coef;

            trace.GetComponent<tk2dSprite>().scale = scale;
        } //for


    }

    protected virtual void Shoot(EnemyUnit eu)
    {
        if (descriptor.type == UpgradeTypes.bowman || 
            descriptor.type == UpgradeTypes.shotgun || 
            descriptor.type == UpgradeTypes.autoshotgun)
        {
            int tracesCount = 0;
            if(descriptor.type == UpgradeTypes.bowman)
            {
                tracesCount = 1;
            }
            else
            {
                // Unity's integer Random.Range excludes the maximum, so the defaults give 4 or 5
                // tracers.
                tracesCount = Random.Range(shotgunMinTracesCount, shotgunMaxTracesCount);
            }
            makeTraces(eu, tracesCount);
        }
        else if (descriptor.type == UpgradeTypes.assaultrifle || 
            descriptor.type == UpgradeTypes.machinegun || 
            descriptor.type == UpgradeTypes.m2 ||
            descriptor.type == UpgradeTypes.minigun)
        {
            // Automatic weapons do not draw tracers here; Update spreads them over frames. Because
            // Shoot runs before Update's check in the same frame and the check needs the timer to
            // exceed the interval, the first tracer appears one frame later.
            tracesToCreateInTime = machinegunTracesCount;
            // чтобы самый первый стал! чорт возьми)
            machinegunTracesTimer = machinegunTracesInterval;
            enemyForMachinegun = eu;
        }

        _animation.Replay();
        Debug.Log(_animation.State);
        // A new bullet is loaded and instantiated for every shot. It keeps the prefab's position
        // unless a direction offset exists.
        GameObject bullet = Instantiate(Resources.Load(bulletPrefabName)) as GameObject;
        TowerBullet towerBullet = bullet.GetComponent<TowerBullet>();

        towerBullet.cachedTransform.LookAt(eu.gameObject.transform);
        
        int direction = (_animation._dirrectiton / 45);
        if (effect != null && direction < effect.effectOffset.Count)
        {
            towerBullet.cachedTransform.position = effect.transform.position + new Vector3(effect.effectOffset[direction].x, effect.effectOffset[direction].y, 0);
        }
        
        // Unparenting lets the bullet fly independently of the tower's transform.
        towerBullet.cachedTransform.parent = null;
        towerBullet.Init(this, eu, descriptor);

        GameObject bulletEffect = GameService.instance.effectManager.PlayEffect(shootEffectName);
        if (bulletEffect != null)
        {
            // Shot effects, like the fire, hit and explosion effects, sit at the tower's position
            // shifted 0.5 toward negative z.
            bulletEffect.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
        }
        if (shootEffectName2 != string.Empty)
        {
            bulletEffect = GameService.instance.effectManager.PlayEffect(shootEffectName2);
            if (bulletEffect != null)
            {
                bulletEffect.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
            }
        }

        if (attackSoundName != string.Empty)
        {
            // At a time scale above 1, PlaySoundOr is given the fast sound name first.
            if (GameService.instance.timeManager.timeScale > 1)
            {
                GameService.instance.soundManager.PlaySoundOr(fastAttackSoundName, attackSoundName);
            }
            else
            {
                GameService.instance.soundManager.PlaySound(attackSoundName);
            }
        }
    }

    public void ShowAfterFinish()
    {
        expBar.gameObject.SetActive(true);
        if (descriptor.previous != null)
        {
            // The bar shows progress within the current level, e.g. previous cap 100, current cap
            // 300 and experience 200 gives 0.5.
            expBar.Value = (experience - descriptor.previous.experience) / (descriptor.experience - descriptor.previous.experience);
        }
        else
        {
            expBar.Value = experience / descriptor.experience;
        }

        healthBar.gameObject.SetActive(false);
        levelUp.SetActive(false);
    }

    public void ClickHandler(Vector3 pos)
    {
        // Clicks do nothing once the level is finished.
        if (ProfileService.instance.currentLevelData.finished)
        {
            return;
        }
        Debug.Log("Remember that tower.transform.pos = " + transform.position + "but shouldn't be");
        // Snaps the tower back to the anchor stored by Set if it has moved.
        if (transform.position != thisPos)
            transform.position = thisPos;   

        if (state == TowerStates.Live)
        {
            radius.gameObject.SetActive(true);
            expBar.gameObject.SetActive(true);
            expBar.Value = (descriptor.previous != null) ? 
                    (experience - descriptor.previous.experience) / (descriptor.experience - descriptor.previous.experience) : 
                    experience / descriptor.experience;
            // Subscribed on each open and removed in CloseMenu, so the bar follows experience only
            // while the menu is shown; a click on the open menu's tower subscribes it only once.
            onExpChanged -= ExpChangedHandler;
            onExpChanged += ExpChangedHandler;
            OpenMenu();
        }
        else if (state == TowerStates.Died)
        {
            thisPlace.OpenBuyTowerMenu();
        }
        
        
    }

    public void MissclickHandler(int but, Vector3 pos, MouseEventReceiver rec)
    {
        Debug.Log("Click to rec " + rec);
        // A mouse-up on this tower's own receiver is left to ClickHandler; any other mouse-up
        // closes the menu.
        if (rec == mouseEventReceiver)
            return;
        CloseMenu();
    }

    private void OpenMenu()
    {
        isOpenedMenu = true;
        // Removing before adding keeps exactly one subscription when the menu is reopened.
        MouseDispatcher.instance.onMouseUp -= MissclickHandler;
        MouseDispatcher.instance.onMouseUp += MissclickHandler;
        towerPanelController = WindowManager.instance.OpenWindow(WindowTypes.TowerMenu) as TowerMenuPanelController;

        towerPanelController.SetTower(this);

        if (state == TowerStates.Live)
        {
            (towerPanelController.mainWindowScript as TowerMenu).Init(this);
        }
        else if (state == TowerStates.Died)
        {
            (towerPanelController.mainWindowScript as TowerMenu).InitForDied(this);
        }

        Debug.Log("towerPanel initiated ");
    }

    /// <summary>
    /// Special method for levelPrologueSpecialTip game scenario
    /// </summary>
    public void OpenMenu2()
    {
        // Repeats ClickHandler's body step for step, so a change to one is not picked up by the
        // other.
        if (ProfileService.instance.currentLevelData.finished)
        {
            return;
        }
        Debug.Log("Remember that tower.transform.pos = " + transform.position + "but shouldn't be");
        if (transform.position != thisPos)
            transform.position = thisPos;

        if (state == TowerStates.Live)
        {
            radius.gameObject.SetActive(true);
            expBar.gameObject.SetActive(true);
            expBar.Value = (descriptor.previous != null) ?
                    (experience - descriptor.previous.experience) / (descriptor.experience - descriptor.previous.experience) :
                    experience / descriptor.experience;
            onExpChanged -= ExpChangedHandler;
            onExpChanged += ExpChangedHandler;
            OpenMenu();
        }
        else if (state == TowerStates.Died)
        {
            thisPlace.OpenBuyTowerMenu();
        }


    }

    public void CloseMenu()
    {
        // Safe to call when no menu is open; the unsubscribes do nothing then, and a missing panel
        // is only logged. Death and OnDestroy rely on this.
        isOpenedMenu = false;
        radius.gameObject.SetActive(false);
        expBar.gameObject.SetActive(false);
        MouseDispatcher.instance.onMouseUp -= MissclickHandler;
        onExpChanged -= ExpChangedHandler;
        if (towerPanelController != null)
        {
            towerPanelController.Close(this);
        }
        else
        {
            Debug.Log("Trying to access towerPanelController but it's null");
        }
    }

    private void ExpChangedHandler()
    {
        if (descriptor.previous != null)
        {
            expBar.Value = (experience - descriptor.previous.experience) / (descriptor.experience - descriptor.previous.experience);
        }
        else
        {
            expBar.Value = experience / descriptor.experience;
        }
        // Clamps the bar so the fraction never shows above full.
        if (expBar.Value > 1)
        {
            expBar.Value = 1;
        }
    }

    public string maxExpSpriteName = "ExpMax";
    private void OnMaxExpHandler()
    {
        // At the last level (no next descriptors) the bar switches to the max sprite. Otherwise
        // the level-up marker appears only if the profile has bought at least one of the next
        // upgrades.
        if (descriptor.next == null || descriptor.next.Count == 0)
        {
            expBar.clippedSpriteBar.SetSprite(maxExpSpriteName);
        }
        else
        {
            bool bought = false;
            foreach (UpgradeDescriptor ud in descriptor.next)
            {
                PurchaseItem ppd = ProfileService.instance.purchasesData.GetPurchaseItem(ud.type, ud.upgradeLevel);
                if (ppd.bought)
                {
                    bought = true;
                    break;
                }
            }
            if (bought)
            {
                levelUp.SetActive(true);
            }
        }
    }

    private void BuyUpgradeHandler(UpgradeDescriptor descr)
    {
        // Reacts to a purchase made mid-level, but only for towers already at their experience cap
        // that have a next level.
        if (experience != descriptor.experience || descriptor.next == null)
        {
            return;
        }
        bool bought = false;
        foreach (UpgradeDescriptor ud in descriptor.next)
        {
            PurchaseItem ppd = ProfileService.instance.purchasesData.GetPurchaseItem(ud.type, ud.upgradeLevel);
            if (ppd.bought)
            {
                bought = true;
                break;
            }
        }
        //check if tower can level up.
        if (bought)
        {
            levelUp.SetActive(true);
        }
    }

    public virtual void Upgrade(UpgradeDescriptor descr, bool withoutSound = false)
    {
        descriptor = descr;
        type = descriptor.type;
        level = descriptor.upgradeLevel;
        // Health is reset to the new descriptor's full MaxHealth through the setter, which also
        // clears the fire effect.
        health = MaxHealth;
        radius.scale = new Vector3(descriptor.attackRadius / customParam, descriptor.attackRadius / customParam, 1);
        strap.SetSprite(descriptor.gameStrapName);

        expBar.Value = 0f;

        levelUp.SetActive(false);

        Debug.Log("reached exp = " + reachedExperience);
        Debug.Log("exp = " + experience);
        // The new descriptor has a different cap, so the setter accepts values again. For example,
        // with old cap 300, reachedExperience 350 and new cap 600, experience becomes 350.
        if (reachedExperience > experience)
        {
            experience = reachedExperience;
        }

        EventDispatcher.instance.FireEvent(EventTypes.BuildTower, this);

        if (!withoutSound)
            GameService.instance.soundManager.PlaySound("upgrade_tower");
        CommonEvents.TowerUpgrade(this);
    }

    public void GetDamage(float damage)
    {
        ShowWound();
        health -= damage;
        // The hit effect plays only if the tower survives; otherwise the setter has already run
        // Death.
        if (health > 0)
        {
            GameObject hit = GameService.instance.effectManager.PlayEffect("hit_tower");
            if (hit != null)
            {
                hit.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
            }
        }
    }
    
    #region Wounding

    private void WoundingUpdate()
    {
        if (woundTimer > 0)
        {
            woundTimer += Time.deltaTime;

            //принимает нулевое значение периодически 
            float wounding = (Mathf.Abs(Mathf.Sin(woundTimer * periodsPerSec * Mathf.PI * 2))) * woundAmplitude;
            // Green and blue drop by up to woundAmplitude, tinting the base red to at most (1,
            // 0.3, 0.3). abs(sin) at 1.5 periods per second gives three pulses in the one-second
            // flash.
            placeSprite.color = new Color(1f, 1f - wounding, 1f - wounding, 1f);
            if (placeTopSprite)
            {
                placeTopSprite.color = placeSprite.color;
            }

            // After periodsCount / periodsPerSec seconds the flash ends and the next frame resets
            // the colour to white.
            if (woundTimer > periodsCount / periodsPerSec)
            {
                //дисцилируем таймер после заданного количества полных периодов
                woundTimer = -1;
            }
        }
        else
        {
            //при этом значении таймера - строго белый цвет
            placeSprite.color = Color.white;
            if (placeTopSprite)
            {
                placeTopSprite.color = placeSprite.color;
            }
        }
    }

    public void ShowWound()
    {
        placeSprite.color = Color.white;
        if (placeTopSprite)
        {
            placeTopSprite.color = placeSprite.color;
        }
        // Any positive value starts the flash in WoundingUpdate. A small positive start restarts a
        // flash already running.
        woundTimer = 0.01f;
    }
    #endregion

    #region Graving and Ressurecting
    public void StartGraveHighlight()
    {
        if (graveHighlightEffect != null)
        {
            Destroy(graveHighlightEffect.gameObject);
        }
        GameObject highlightEffect = Resources.Load(graveEffectName) as GameObject;
        if (highlightEffect != null)
        {
            GameObject highlight = Instantiate(highlightEffect) as GameObject;
            highlight.transform.parent = transform;
            highlight.transform.localPosition = new Vector3(0f, 0f, 0f);
            graveHighlightEffect = highlight.GetComponent<EffectsController>();
            // The effect draws one sorting step above the tower animation.
            graveHighlightEffect.SetDeepAndLayer(_animation.renderer.sortingLayerName, _animation.renderer.sortingOrder + 1);
            graveHighlightEffect.Play();
        }
    }

    public void StopGraveHighlight()
    {
        if (graveHighlightEffect != null)
        {
            // The reference is kept; the next StartGraveHighlight destroys whatever is left of it.
            graveHighlightEffect.DestroySoftly();
        }
    }

    public void PlayResurectionEffect()
    {
        if (ressurectEffect != null)
        {
            Destroy(ressurectEffect.gameObject);
        }
        GameObject ressEffect = Resources.Load(ressurectionEffectName) as GameObject;
        if (ressEffect != null)
        {
            GameObject ressE = Instantiate(ressEffect) as GameObject;
            ressE.transform.parent = transform;
            ressE.transform.localPosition = new Vector3(0f, 0f, 0f);
            ressurectEffect = ressE.GetComponent<EffectsController>();
            ressurectEffect.SetDeepAndLayer(_animation.renderer.sortingLayerName, _animation.renderer.sortingOrder + 1);
            ressurectEffect.Play();
            // The resurrection effect removes itself after ressurectionEffectDelay seconds, 2 by
            // default.
            ressurectEffect.DestroyWithDelay(ressurectionEffectDelay);
        }
    }

    #endregion

    public void AutoRepair(float time, float speed)
    {
        if (healingEffect != null)
        {
            Destroy(healingEffect.gameObject);
        }
        GameObject aRepairEffect = Resources.Load(healingEffectName) as GameObject;
        if (aRepairEffect != null)
        {
            GameObject aRepairF = Instantiate(aRepairEffect) as GameObject;
            aRepairF.transform.parent = transform;
            aRepairF.transform.localPosition = new Vector3(0f, 0f, 0f);
            healingEffect = aRepairF.GetComponent<EffectsController>();
            healingEffect.SetDeepAndLayer(_animation.renderer.sortingLayerName, _animation.renderer.sortingOrder + 1);
            // The effect starts stopped and empty; HealingTower plays it only while health is
            // below maximum.
            healingEffect.Stop();
            healingEffect.Clear();
        }
        StartCoroutine(HealingTower(time, speed));
    }

    private IEnumerator HealingTower(float time, float speed)
    {
        // A later AutoRepair takes over from this one, and a dead tower is not healed.
        int run = ++healingRuns;
        while (time > 0 && run == healingRuns && state != TowerStates.Died)
        {
            if (GameService.instance.mode == GameModes.Play)
            {
                // Healing time only runs down in Play mode.
                time -= GameService.instance.timeManager.LastDeltaTime;
                if (health < MaxHealth)
                {
                    //have to repair the tower
                    if (healingEffect.isStopped)
                    {
                        //start playing effect if just started healing
                        healingEffect.Play();
                    }
                    // speed is a fraction of MaxHealth per second, e.g. speed 0.1, MaxHealth 200
                    // and a 0.02-second delta heals 0.4.
                    health += speed * MaxHealth * GameService.instance.timeManager.LastDeltaTime;
                    if (health > MaxHealth)
                    {
                        health = MaxHealth;
                    }
                }
                else
                {
                    if (!healingEffect.isStopped)
                    {
                        healingEffect.Stop();
                    }
                }
            }
            yield return null;
        }
        // Only the latest run destroys the effect, because a newer AutoRepair has already replaced
        // it.
        if (healingEffect != null && run == healingRuns)
        {
            healingEffect.DestroySoftly();
        }
    }
    
    public void Repair(float repairHealth)
    {
        float sum = health + repairHealth;
        // Full repair also clears any wound tint. For example, health 80 plus 50 with MaxHealth
        // 100 becomes 100.
        if (sum >= MaxHealth)
        {
            placeSprite.color = Color.white;
            if (placeTopSprite)
            {
                placeTopSprite.color = placeSprite.color;
            }
            health = MaxHealth;
        }
        else
        {
            health = sum;
        }
        CommonEvents.TowerRepaired(this);
    }
  
    public virtual void Death()
    {
        woundTimer = -1f;
        placeSprite.color = Color.white;
        if (placeTopSprite)
        {
            placeTopSprite.color = placeSprite.color;
        }
        // The menu is closed and onDeath raised while state is still Live; the state turns Died
        // after that, which stops targeting in Update and ends any HealingTower loop.
        CloseMenu();
        if (onDeath != null)
            onDeath();

        _animation.State = IsometricAnimation.StateType.Lost;
        state = TowerStates.Died;
        // Paired with the decrement in Ressurect.
        ProfileService.instance.currentLevelData.destroyedTowers++;
        healthBar.gameObject.SetActive(false);
        levelUp.gameObject.SetActive(false);
        strap.gameObject.SetActive(false);

        //animation
        animation.SetActive(false);
        place.SetActive(false);
        grave.SetActive(true);

        //sound
        GameService.instance.soundManager.PlaySound("explode_tower");

        //effect
        GameObject expl = GameService.instance.effectManager.PlayEffect("explode_tower");

        EventDispatcher.instance.FireEvent(EventTypes.TowerDeath, this);

        if (expl != null)
        {
            expl.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
        }
    }

    public virtual void Ressurect(float percentage, float immortality_time)
    {
        animation.SetActive(true);
        place.SetActive(true);
        grave.SetActive(false);
        _animation.State = IsometricAnimation.StateType.Idle;
        state = TowerStates.Live;
        healthBar.gameObject.SetActive(true);
        strap.gameObject.SetActive(true);
        // percentage is 0 to 100, e.g. 50 with MaxHealth 200 gives 100 health. A value of 0 sets
        // health to 0, which runs Death again through the setter.
        health = percentage * MaxHealth / 100;
        if (experience != descriptor.experience)
        {
            levelUp.gameObject.SetActive(false);
        }
        else
        {
            levelUp.gameObject.SetActive(true);
        }
        strap.gameObject.SetActive(true);

        if (immortality_time != 0)
        {
            StartCoroutine(Immortality(immortality_time));
        }
        ProfileService.instance.currentLevelData.destroyedTowers--;

        //sound
        GameService.instance.soundManager.PlaySound("ressurect_tower");
        GameService.instance.soundManager.PlaySound("ras_voskrecshenie");
    }

    /// <summary>
    /// Real immortal time
    /// </summary>
    /// <param name="time">time in seconds</param>
    /// <returns>Unused during iteration</returns>
    IEnumerator Immortality(float time)
    {
        // Counts down only in Play mode. With overlapping runs, each one clears the flag when its
        // own time ends.
        immortal = true;
        while (time > 0f)
        {
            if (GameService.instance.mode == GameModes.Play)
            {
                // Immortality time counts only in Play mode, using the time manager's last delta.
                time -= GameService.instance.timeManager.LastDeltaTime;
            }
            yield return null;
        }
        immortal = false;
    }

    public void Light()
    {
        substrate.Light(1.5f, 1f);
    }

    public void StopLight()
    {
        substrate.StopLight();
    }

    void OnDestroy()
    {
        CloseMenu();
        // The place is cleared only if it still points at this tower.
        if (thisPlace != null && thisPlace.Tower == this)
        {
            thisPlace.Tower = null;
        }
        GameService.instance.levelManager.RemoveTower(this);
        MouseDispatcher.instance.onMouseUp -= MissclickHandler;
        CommonEvents.BuyTowerUpgrade -= BuyUpgradeHandler;
    }
}
