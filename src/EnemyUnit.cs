/*
 * Drives an enemy along a BSpline: Init pulls stats from the descriptor and subwave factors, then
 * each Update dispatches on state, moving the unit by distance, letting its cannons stop to fire
 * or fire on the move at the nearest tower, or fading and destroying the corpse after the health
 * setter triggers Death. Slows, defense boosts and burns are per-tower entries whose coefficients
 * multiply; SlowDescriptor counts down and removes itself. Death pays money, may release carried
 * troops, and raises deathEvent, as does reaching the path's end. Init must precede the first
 * Update, which reads the spline, descriptor and effect timers it sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyUnit : BaseBehaviour
{
    public delegate void DeathDelegate(EnemyUnit unit);
    public EnemyUnitState state;
    public tk2dUIProgressBar healthBar;
    public Color slowedColor = new Color(0.5f, 0.69f, 255);

    public tk2dSprite Shadow;

    IsometricAnimation _animation;
    tk2dSprite _sprite;
    IsometricAnimation _shadowAnimation;

    public EnemyUnitDescriptor descriptor;
    public GameObject shadowGround;

    public string burningEffectName;
    GameObject burningEffect;
    public string deathEffectName;
    public float deathEffectLifeTime = 1;
    public string damagedEffect;
    public float damagedEffectLifeTime = 1;
    private float _health;
    private float maxHealth;
    private float carry_probability;

    private bool haveShadow = false;
    public bool IsGirl;
    private float _subwaveStartTime;
    /// <summary>
    /// True except while CreateAfterDeath is releasing troops; the corpse fade in Update waits for
    /// it, so the carrier's body stays until its last troop is out.
    /// </summary>
    private bool _troopsLanded = true;
    /// <summary>
    /// Overwritten in Init from the descriptor; in the Lost state the body first waits this many
    /// seconds, then fades over TimeAlphaDisapear seconds, both counted down in place.
    /// </summary>
    public float TimeToDisapear = 3;
    public float TimeAlphaDisapear = 1;

    public string SortingLayerNameDeath = "UnitsShadow";

    /// <summary>
    /// One entry per tower, because Slow, Defense and Burning refresh an existing entry's timer
    /// rather than add a second; speedCoef and defenseCoef are the products of these lists.
    /// </summary>
    public List<SlowDescriptor> speedCoefs = new List<SlowDescriptor>();
    public List<DefenseDescriptor> defenseCoefs = new List<DefenseDescriptor>();
    public List<BurningDescriptor> burningCoefs = new List<BurningDescriptor>();

    public void SetSubwaveStartTime(float subwaveStartTime)
    {
        _subwaveStartTime = subwaveStartTime;
    }

    public float GetSubwaveStartTime()
    {
        return _subwaveStartTime;
    }

    protected SubWave subwave;

    private float speed;

    public float money;


    private bool canShoot;

    private BSpline spline;
    public List<EnemyCannon> cannons = new List<EnemyCannon>();

    private float beforeShootTimer;
    /// <summary>
    /// Distance travelled along the spline; writing the distance property instead of this field
    /// also moves the transform.
    /// </summary>
    public float _distance;

    private float prevStepPos;
    private Vector3 randomCorrection;
    /// <summary>
    /// Set by ProtectiveBarrageDamage so troops released after that hit take the barrage too.
    /// </summary>
    private bool afterProtectiveBarrage;
    /// <summary>
    /// Set by GetGodDamage; Death then plays a god-kill sound instead of ExplodeSound.
    /// </summary>
    private bool godDamage;
    public GameObject fire;

    /// <summary>
    /// Starts as an empty lambda so it can be invoked without a null check.
    /// </summary>
    public DeathDelegate deathEvent = a => { };

    /// <summary>
    /// Parallel to attackEffectsSequenceDelays by index, where a missing delay defaults to one
    /// second; each timer is -1 when idle and positive while counting toward its delay.
    /// </summary>
    public GameObject[] attackEffectsSequencePrefabs;
    public float[] attackEffectsSequenceDelays;
    private float[] attackEffectsSequenceTimers;
    public float attackEffectDestroyDelay = 2;

    public bool specificShootingLogic;

    /// <summary>
    /// -1 means no flame is being tracked; Burning sets 0.01 when it starts one, and Update only
    /// moves the flame while this is positive.
    /// </summary>
    private float burningTmr = -1f;

    /// <summary>
    /// Caches the sprite and animation; the shadow, when assigned, gets its own animation and is
    /// drawn at half alpha.
    /// </summary>
    private void Awake()
    {
        _animation = GetComponent<IsometricAnimation>();
        _sprite = GetComponent<tk2dSprite>();
        haveShadow = Shadow != null;
        if (haveShadow)
        {
            _shadowAnimation = Shadow.GetComponent<IsometricAnimation>();
            Shadow.SetAlpha(0.5f);
        }
    }

    public float MaxHealth { get { return maxHealth; } }
    /// <summary>
    /// The setter shows the health bar on the first drop from full health, writes the health ratio
    /// to it (40 of 100 gives 0.4), and calls Death on reaching zero or less; the Lost check stops
    /// later hits from running Death again. healthBar must be assigned, as the setter uses it
    /// unchecked.
    /// </summary>
    public float health
    {
        get { return _health; }
        set
        {
            if (_health == maxHealth && value < _health)
            {
                healthBar.gameObject.SetActive(true);
            }
            _health = value;
            healthBar.Value = _health/maxHealth;
            if (_health <= 0 && state != EnemyUnitState.Lost)
                Death();
        }
    }

    public float GetSelfRadius
    {
        get
        {
            return descriptor.selfRadius;
        }
    }

    /// <summary>
    /// Product of every active slow coefficient, 1 when none: slows of 0.5 and 0.8 give 0.4.
    /// </summary>
    float speedCoef
    {
        get
        {
            var result = 1.0f;
            foreach (var sc in speedCoefs)
            {
                result *= sc.slowCoef;
            }
            return result;
        }
    }
    /// <summary>
    /// Product of active defense coefficients, 1 when none; GetDamage divides by it, so 2 halves
    /// incoming damage.
    /// </summary>
    float defenseCoef
    {
        get
        {
            var result = 1.0f;
            foreach (var sc in defenseCoefs)
            {
                result *= sc.defenseCoef;
            }
            return result;
        }
    }

    public float distance
    {
        get
        {
            return _distance;
        }
        // Places the unit on the spline plus its fixed random offset, ignoring the end-of-path
        // flag; types whose enum value is below 5 get z -0.5, the rest -4.
        set
        {
            _distance = value;
            var finished = false;
            var point = spline.GetPointByDistance(_distance, out finished) + randomCorrection;
            point.z = (int)descriptor.type < 5 ? -0.5f : -4f;
            cachedTransform.position = point;
        }
    }

    /// <summary>
    /// Sets canShoot and delegates; the three-argument overload leaves canShoot at its current
    /// value, false by default.
    /// </summary>
    public virtual void Init(SubWave _subwave, EnemyType _type, BSpline _spline, bool _canShoot)
    {
        canShoot = _canShoot;
        Init(_subwave, _type, _spline);
    }

    /// <summary>
    /// Health and speed are descriptor values scaled by the subwave factors, while money comes from
    /// the subwave alone.
    /// </summary>
    public virtual void Init(SubWave _subwave, EnemyType _type, BSpline _spline)
    {
        subwave = _subwave;
        carry_probability = subwave.carry_probability;
        descriptor = GameService.instance.enemyUnitDescriptorCollection.GetDescriptor(_type);
        _health = descriptor.health * subwave.factorHealth;
        this.maxHealth = _health;
        money = subwave.factorMoney;
        speed = descriptor.speed * subwave.factorSpeedMove;
        spline = _spline;
        // A fixed offset within plus or minus trackDelta on x and y, added to every path point,
        // spreads units off the exact track.
        randomCorrection = new Vector3(UnityEngine.Random.Range(-descriptor.trackDelta, descriptor.trackDelta),
                                       UnityEngine.Random.Range(-descriptor.trackDelta, descriptor.trackDelta), 0);
       
        
		TimeToDisapear = descriptor.bodyDisapearTime;
		TimeAlphaDisapear = descriptor.bodyDisapearAlphaTime;
        // A zero stop time means cannons fire while moving (MoveAndAttack); otherwise the unit
        // halts in Attack to shoot.
        if (descriptor.timeStopBeforeShoot == 0)
            state = EnemyUnitState.MoveAndAttack;
        else
        {
            state = EnemyUnitState.Move;
            beforeShootTimer = descriptor.timeStopBeforeShoot;
        }
        _animation.State = IsometricAnimation.StateType.Move;
        if (haveShadow) _shadowAnimation.State = IsometricAnimation.StateType.Move;
        // Cannons pair with descriptor.cannons by index, so the descriptor needs at least as many
        // entries as this list.
        for (var i = 0; i < cannons.Count; i++)
            cannons[i].Init(descriptor.cannons[i]);
        // Puts the unit at the path start; this must follow the spline assignment above.
        distance = 0;

        // With the level's freeze on, the purchased freeze level picks the slow coefficient; the
        // slow is keyed by a null tower, so later null-tower slows only refresh its timer.
        if (ProfileService.instance.currentLevelData._isSlowOn)
        {
            Debug.Log("Enemy slowed");
            var freezeDescriptor = GameService.instance.shopDescriptorCollection.GetMagicDescriptor(BonusTypes.Freeze) as FreezeMagicDescriptor;
            var level = ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Freeze)._level;
            Slow(null, freezeDescriptor.slow_coefficient[level], GameService.instance.bonusController.slowTimer);
            SetColor(slowedColor);
        }
        // All effect timers start idle at -1; Update reads this array every frame, so it must
        // exist before the first Update.
        attackEffectsSequenceTimers = new float[attackEffectsSequencePrefabs.Length];
        for (var i = 0; i < attackEffectsSequenceTimers.Length; i++)
            attackEffectsSequenceTimers[i] = -1;
    }
    public void SetColor(Color newColor)
    {
        _sprite.color = newColor;
    }

    public void Update()
    {
        // The flame follows the unit while tracked; burningTmr only grows as an on flag.
        if (burningEffect != null && burningTmr > 0)
        {
            burningEffect.transform.position = transform.position;
            burningTmr += Time.deltaTime;
            // The flame stops once every burn on the unit has run its time.
            if (burningCoefs.Count == 0)
            {
				burningEffect.particleSystem.Stop(true);
                burningTmr = -1f;
            }
        }

        // Local x scale becomes -1 when the unit's world x scale is negative, cancelling the flip
        // so the bar reads the same way whichever way the unit faces.
        if (healthBar)
        {
            var scale = healthBar.gameObject.transform.localScale;
            scale.x = transform.lossyScale.x < 0 ? -1 : 1;
            healthBar.gameObject.transform.localScale = scale;
        }

        // Movement, attacks, the corpse fade and status timers run only in Play mode; the
        // attack-effect sequence below runs in any mode.
        if (GameService.instance.mode == GameModes.Play)
        {
            if (state == EnemyUnitState.Move || state == EnemyUnitState.MoveAndAttack)
                Move();
            if (state == EnemyUnitState.Attack)
                Attack();
            if (state == EnemyUnitState.Lost)
            {
                
                // The corpse waits for the death animation to end and for carried troops to be
                // out, then holds for TimeToDisapear seconds and fades alpha over
                // TimeAlphaDisapear: with 30 and 3 the body sits 30 s, goes from alpha 1 to 0 in 3
                // s, then is destroyed.
                if (_animation.GetTimeToAnimationEnd() <=0 && _troopsLanded)
                {
                    if (shadowGround != null && shadowGround.active)
                    {
                        shadowGround.SetActive(false);    
                    }
                    TimeToDisapear -= GameService.instance.timeManager.LastDeltaTime;
                    if (TimeToDisapear < 0)
                    {
                        TimeAlphaDisapear -= GameService.instance.timeManager.LastDeltaTime;
                        if (TimeAlphaDisapear < 0)
                        {
                            Destroy(gameObject);
                        }
                        else
                        {
                            _sprite.color = new Color(1,1,1, TimeAlphaDisapear/descriptor.bodyDisapearAlphaTime);
                        }
                    }
                }

            }
            else
            {
                // Status lists run backward so an entry that removes itself during Update, as
                // SlowDescriptor does, does not make the loop skip the next one; Idle units also
                // reach this branch.
                for (var i = speedCoefs.Count - 1; i >= 0; i--)
                {
                    speedCoefs[i].Update();
                }
                for (var i = defenseCoefs.Count - 1; i >= 0; i--)
                {
                    defenseCoefs[i].Update();
                }
                for (var i = burningCoefs.Count - 1; i >= 0; i--)
                {
                    burningCoefs[i].Update();
                }
            }
        }

        attackEffectsSequenceUpdate();
    }
    /// <summary>
    /// Re-places the unit at its current distance without advancing it.
    /// </summary>
    public void OneStep()
    {
        var finished = false;
        var point = spline.GetPointByDistance(distance, out finished) + randomCorrection;
        point.z = (int)descriptor.type < 5  ? -0.5f : -4f;
        cachedTransform.position = point;
    }

    protected virtual void Move()
    {
        var oldPos = cachedTransform.position;
        // Each frame advances speed × game delta / 1.7 × speedCoef: speed 34, delta 0.1 and a 0.5
        // slow give 1. Setting distance already moves the transform, so newPos below is the
        // position after the step.
        distance += speed * GameService.GameDeltaTime() / 1.7f * speedCoef;
        var finished = false;
        var point = spline.GetPointByDistance(distance, out finished);
        var newPos = cachedTransform.position;
        // At the path end ReachTheEnd damages the base and destroys the unit; the cannon loop
        // below still runs this frame.
        if (finished)
            ReachTheEnd();
        else
        {
			PlayEngineSound();
            // Facing is the step's slope in degrees, plus 180 when moving left: straight left
            // gives atan(0) + 180 = 180. A step with unchanged x keeps the old angle and avoids
            // dividing by zero.
            if (newPos.x != oldPos.x)
            {
                var angle = (float)(Math.Atan((newPos.y - oldPos.y) / (newPos.x - oldPos.x)) * 180.0 / Math.PI);
                if (oldPos.x > newPos.x)
                    angle += 180;
                var i = (int)angle;
                _animation.Angle = i;
                if (haveShadow)
                {
                    _shadowAnimation.Angle = i;
                }
            }

        }
        if (!canShoot)
            return;

        // Each cannon aims at the nearest tower within its attack radius plus the unit's radius,
        // and TimerTick is consulted only when a tower is found. In Move the first ready cannon
        // switches the unit to Attack, so later cannons in the same loop see Attack and fire on
        // the move through AttackInMoving.
        foreach (var cannon in cannons)
        {
            var target = GameService.instance.levelManager.GetNearestTower(cannon.cachedTransform.position, cannon.descriptor.attackRadius + descriptor.selfRadius);
            cannon.RotateTo(target);
            if (target != null && cannon.TimerTick())
                if (state == EnemyUnitState.Move)
                {
                    state = EnemyUnitState.Attack;
                    OnStartAttack();
                    _animation.State = IsometricAnimation.StateType.Attack;
                    if (haveShadow) _shadowAnimation.State = IsometricAnimation.StateType.Attack;
                    beforeShootTimer = descriptor.timeStopBeforeShoot;
                }
                else
                    AttackInMoving(cannon, target);
        }
    }

    /// <summary>
    /// Arms every effect timer with a small positive value so attackEffectsSequenceUpdate starts
    /// counting it.
    /// </summary>
    protected virtual void OnStartAttack()
    {
        for (var i = 0; i < attackEffectsSequenceTimers.Length; i++)
            attackEffectsSequenceTimers[i] = 0.01f;
    }

    /// <summary>
    /// Hook called with the sequence index right after each attack effect spawns.
    /// </summary>
    protected virtual void OnAttackEffect(int index)
    {
        
    }

    /// <summary>
    /// Each armed timer adds the frame delta; once past its delay the prefab spawns at the unit
    /// with the prefab's scale, is destroyed after attackEffectDestroyDelay, and the timer goes
    /// idle. Delays [0.2, 0.5] with three prefabs spawn at about 0.2, 0.5 and 1 s after the attack
    /// starts.
    /// </summary>
    public void attackEffectsSequenceUpdate()
    {
        for (var i = 0; i < attackEffectsSequenceTimers.Length; i++)
        {
            if (attackEffectsSequenceTimers[i] > 0) {
                attackEffectsSequenceTimers[i] += GameService.instance.timeManager.LastDeltaTime;
                var delay = 1.0f;
                if (i < attackEffectsSequenceDelays.Length)
                    delay = attackEffectsSequenceDelays[i];
                if (attackEffectsSequenceTimers[i] > delay) {
                    var effect = Instantiate(attackEffectsSequencePrefabs[i]) as GameObject;
                    effect.transform.localScale = attackEffectsSequencePrefabs[i].transform.localScale;
                    effect.transform.position = transform.position;
                    Destroy(effect, attackEffectDestroyDelay);
                    attackEffectsSequenceTimers[i] = -1;
                    OnAttackEffect(i);
                }
            }
        }
    }

    /// <summary>
    /// Asks the spline for the distance remaining from 0, not from the current distance, and
    /// divides by Move's per-second rate, speed / 1.7 × speedCoef: 340 at speed 17 with no slow
    /// gives 34.
    /// </summary>
    public float TimeToFinishPath()
    {
        var dist = spline.RemainingDistance(0);
        var result = dist / (speed / 1.7f * speedCoef);
        return result;
    }

    private void Attack()
    {
        Debug.Log("Attack attempt");
        foreach (var cannon in cannons)
        {
            var target = GameService.instance.levelManager.GetNearestTower(cannon.cachedTransform.position, cannon.descriptor.attackRadius + descriptor.selfRadius);
            if (target != null)
            {
				var unitPos = cachedTransform.position;
				var target_pos = target.cachedTransform.position;
				// While a tower is in range the unit turns toward it with the same atan-plus-180
				// rule as Move.
				var angle = (float)(Math.Atan((target_pos.y - unitPos.y) / (target_pos.x - unitPos.x)) * 180.0 / Math.PI);

				if (unitPos.x > target_pos.x) {
					angle += 180;
				}
				var i = (int)angle;
				_animation.Angle = i;
				if (haveShadow) {
					_shadowAnimation.Angle = i;
				}

                // The shot waits until the cannon has turned and the current animation has ended;
                // the unit then returns to Move, and unless specificShootingLogic is set the
                // cannon fires over the flat 2D distance with the subwave hit factor and resets
                // its timer.
                if (cannon.RotateTo(target) && WaitBeforeShoot())
                {
                    state = EnemyUnitState.Move;
                    _animation.State = IsometricAnimation.StateType.Move;
                    if (haveShadow) _shadowAnimation.State = IsometricAnimation.StateType.Move;
                    if (!specificShootingLogic) {
                        var d = (Vector2)(target.cachedTransform.position - cannon.cachedTransform.position);
                        cannon.Shoot(target, d.magnitude, subwave.factorHitPower);
                        cannon.ResetTimer();
                    }
                }
            }
            else
                {
                    // With no tower in range the unit resumes moving without firing.
                    state = EnemyUnitState.Move;
                    _animation.State = IsometricAnimation.StateType.Move;      
                    if (haveShadow) 
                    _shadowAnimation.State = IsometricAnimation.StateType.Move;
                }


        }
    }

    /// <summary>
    /// Fires only once the cannon has turned onto the target; otherwise nothing happens and a later
    /// frame tries again.
    /// </summary>
    private void AttackInMoving(EnemyCannon cannon, BaseTower goal)
    {
        if (cannon.RotateTo(goal))
        {
            var d = (Vector2)(goal.cachedTransform.position - cannon.cachedTransform.position);
            cannon.Shoot(goal, d.magnitude, subwave.factorHitPower);
            cannon.ResetTimer();
        }
    }

    /// <summary>
    /// True once the current animation has ended, so a stopped unit shoots at the end of its attack
    /// animation.
    /// </summary>
    public bool WaitBeforeShoot()
    {
        return _animation.GetTimeToAnimationEnd() <= 0 ;
    }


    public float RemainingDistance()
    {
        return spline.RemainingDistance(distance);
    }

    /// <summary>
    /// Damages the base by damageToBase times the hit factor and raises deathEvent without calling
    /// Death, so no money or kill is counted.
    /// </summary>
    private void ReachTheEnd()
    {
        GameService.instance.bastion.Breakthrough(descriptor.damageToBase * subwave.factorHitPower);
        deathEvent(this);
        Destroy(gameObject);
    }

    private IEnumerator AttackBastion()
    {
        while (state == EnemyUnitState.AttackBastion)
        {
            if (_animation.GetTimeToAnimationEnd() <= 0)
            {
                GameService.instance.bastion.Breakthrough(descriptor.damageToBase * subwave.factorHitPower);
                _animation.Replay();
                if (haveShadow) _shadowAnimation.Replay();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Money is cast to int, so 7.9 pays 7 while the popup shows the unrounded value. The body
    /// moves to the death sorting layer, the shadow falls toward it, troops spawn when Random.value
    /// is below the subwave's carry probability (0.3 gives 30%), and the sound depends on godDamage
    /// and whether this is a WalkerUnit.
    /// </summary>
    protected virtual void Death()
    {
        var bonusText = Instantiate(Resources.Load("EnemyDeathBonus")) as GameObject;
        // Money is paid and the kill counted here before the state becomes Lost; deathEvent is
        // raised after the carried troops are counted as waiting, so they keep the wave going.
        healthBar.gameObject.SetActive(false);
        bonusText.GetComponent<EnemyDeathBonusText>().Init("@ " + money);
        bonusText.transform.position = transform.position + new Vector3(0, 20, -5);
        ProfileService.instance.currentLevelData.money += (int)money;
        ProfileService.instance.currentLevelData.killed += 1;
        CommonEvents.EnemyDeath();
        state = EnemyUnitState.Lost;
        _animation.State = IsometricAnimation.StateType.Lost;
        GetComponent<tk2dSprite>().renderer.sortingLayerName = SortingLayerNameDeath;
        if (haveShadow)
        {
            _shadowAnimation.State = IsometricAnimation.StateType.Lost;
            _shadowAnimation.gameObject.GetComponent<tk2dSprite>().renderer.sortingLayerName = SortingLayerNameDeath;
            var distance = transform.position - Shadow.transform.position;
            var time = _shadowAnimation.GetTimeToAnimationEnd();
            StartCoroutine(Fall(distance, time));
        }

        if (descriptor.troopCarrier != null)
        {
            var probability = carry_probability;
            var left = UnityEngine.Random.value;
            if (left < probability)
            {
                GameService.instance.levelManager.waveManager.waitingUnitsAfterDeath += descriptor.troopCarrier.count;
                StartCoroutine(CreateAfterDeath());
            }
        }
        deathEvent(this);
        if (!godDamage){
            ExplodeSound();
        }
        else{
            if (this is WalkerUnit){
                GameService.instance.soundManager.PlaySound("ras_god_killsolders");
            }
            else{
                GameService.instance.soundManager.PlaySound("ras_god_technika");            
            }
        }
        ExplodeEffect();
        if (deathEffectName != string.Empty)
        {
            var effect = Instantiate(Resources.Load(deathEffectName)) as GameObject;
            effect.transform.position = transform.position;
            Destroy(effect, deathEffectLifeTime);
        }
    }

    /// <summary>
    /// Over time seconds the body moves half its offset toward the shadow and the shadow the full
    /// offset toward the body's start; absDistance tracks the part left, and the loop also ends
    /// once the body's animation time turns negative.
    /// </summary>
    private IEnumerator Fall(Vector3 tempDistance, float time)
    {
        var absDistance = tempDistance.magnitude;
        while (_animation.GetTimeToAnimationEnd() >= 0 && absDistance >= 0)
        {
            var dt = GameService.GameDeltaTime() / time;
            transform.position -= tempDistance * dt / 2;
            Shadow.transform.position += tempDistance * dt;
            absDistance -= tempDistance.magnitude* dt;
            yield return null;
        }

    }

    protected virtual void ExplodeSound()
    {
        
    }

    protected virtual void ExplodeEffect()
    {

    }

	protected virtual void PlayEngineSound() {

	}

    protected virtual void HitEffect()
    {
        
    }

    private IEnumerator CreateAfterDeath()
    {
        // Clearing _troopsLanded holds the corpse fade until every troop is out.
        _troopsLanded = false;
        List<EnemyUnit> units = new List<EnemyUnit>();
        var waveManager = GameService.instance.levelManager.waveManager;
        for (var i = 0; i < descriptor.troopCarrier.count; i++)
        {
            var child = waveManager.CreateUnit(descriptor.troopCarrier.type, IsGirl);

            // A shared per-type counter lets every shootPeriod-th troop of that type shoot: with
            // period 3, counters 0 to 3 give yes, no, no, yes.
            bool canChildShoot = waveManager.shootPeriod[descriptor.troopCarrier.type] % (int)GameService.instance.enemyUnitDescriptorCollection.GetDescriptor(descriptor.troopCarrier.type).shootPeriod == 0;
            waveManager.shootPeriod[descriptor.troopCarrier.type]++;
            
            child.Init(subwave, descriptor.troopCarrier.type, spline, canChildShoot);

            // Troops are spaced by the distance this carrier covers in 0.5 s: speed 34 with no
            // slow puts them 0, 10 and 20 beyond the carrier.
            float equivalentTimeOffset = 0.5f;
            var startOffset = i * speed * equivalentTimeOffset / 1.7f * speedCoef;
            child.distance = distance + startOffset;
            // Idle with the Lost animation keeps a troop in place until release, since Idle
            // matches none of Update's movement states.
            child.state = EnemyUnitState.Idle;
            child._animation.State = IsometricAnimation.StateType.Lost;
            units.Add(child);
        }

        // One troop leaves every deltaTime game seconds; only then does the wave manager track it
        // and the waiting count drop. After a protective barrage each troop is re-placed and takes
        // the same barrage hit.
        foreach (var child in units)
        {
            yield return StartCoroutine(TimeManager.WaitForGameSeconds(descriptor.troopCarrier.deltaTime));
            child.state = EnemyUnitState.Move;
            child._animation.State = IsometricAnimation.StateType.Move;
            GameService.instance.levelManager.waveManager.AddUnit(child);
            GameService.instance.levelManager.waveManager.waitingUnitsAfterDeath -= 1;
            if (afterProtectiveBarrage)
            {
                child.OneStep();
                child.ProtectiveBarrageDamage();
            }
        }

        _troopsLanded = true;
    }

    /// <summary>
    /// Damage is divided by defenseCoef and the return is the part health absorbed: health 30, raw
    /// 50, defense 2 gives 25 absorbed and health 5. Health 10 with the same hit returns 10 and
    /// kills through the setter, skipping both hit effects; a hit equal to health counts as lethal.
    /// </summary>
    public float GetDamage(float _damage)
    {
        var damage = _damage / defenseCoef;
        float usefulDamage;
        if (health > damage)
        {
            usefulDamage = damage;
            PlayDamagedEffect();
        }
        else
            usefulDamage = health;

        health -= damage;
        if (health > 0)
            HitEffect();
        return usefulDamage;
    }

    /// <summary>
    /// Loads the named effect, parents it 15 units above the unit on the "AirUnitsShadow" layer,
    /// plays it and destroys it after damagedEffectLifeTime; a name that loads nothing is skipped.
    /// </summary>
    private void PlayDamagedEffect()
    {
        if (damagedEffect != string.Empty) {
            var anEffect = Resources.Load(damagedEffect) as GameObject;
            if (anEffect != null)
            {
                var effect = Instantiate(anEffect) as GameObject;
                effect.transform.parent = transform;
                effect.transform.localPosition = new Vector3(0, 15, 0);
                var effectController = effect.GetComponent<EffectsController>();
                effectController.SetDeepAndLayer("AirUnitsShadow", 0);
                effectController.Clear();
                effectController.Play();
                effectController.DestroyWithDelay(damagedEffectLifeTime);
            }
        }

    }

    /// <summary>
    /// Ignores the amount: health -1 kills through the setter unless already Lost, and the flag
    /// picks the god-kill sound.
    /// </summary>
    public void GetGodDamage(float _damage)
    {
        godDamage = true;
        health = -1;
    }

    /// <summary>
    /// Ten times the descriptor's base health, before defense, kills whenever current health is at
    /// most descriptor.health × 10 / defenseCoef. Setting the flag first makes troops released by
    /// the resulting Death take the barrage too.
    /// </summary>
    public float ProtectiveBarrageDamage()
    {
        afterProtectiveBarrage = true;
        return GetDamage(descriptor.health * 10);
    }

    public void SlowColor(float time)
    {
    }

    /// <summary>
    /// One slow per tower: a new tower scales animation speed down and adds an entry; the same
    /// tower only resets the timer and keeps its first coefficient.
    /// </summary>
    public void Slow(BaseTower tower, float _slowCoefficient, float slowTime)
    {
        var withTheSameTower = speedCoefs.AsEnumerable()
            .FirstOrDefault(a => a.tower == tower);
        if (withTheSameTower == null)
        {
            ChangeSpeedCoef(false, _slowCoefficient);
            speedCoefs.Add(new SlowDescriptor(tower, this,_slowCoefficient, slowTime));
        }
        else
        {
            withTheSameTower.slowTimer = slowTime;
        }
    }

    /// <summary>
    /// Same per-tower rule as Slow, without touching animation speed.
    /// </summary>
    public void Defense(BaseTower tower, float _defenseCoefficient, float defenseTime)
    {
        var withTheSameTower = defenseCoefs.AsEnumerable()
           .FirstOrDefault(a => a.tower == tower);
        if (withTheSameTower == null)
        {
            defenseCoefs.Add(new DefenseDescriptor(tower, this, _defenseCoefficient, defenseTime));
        }
        else
        {
            withTheSameTower.defenseTimer = defenseTime;
        }
    }

    public void Burning(BaseTower tower, float _burningDPS, float burningTime)
    {
        // A flame is made only when none exists; its controller destroys it after the first burn's
        // time, after which Unity's null check on the destroyed object lets a later burn make a
        // new one.
        if (burningEffect == null && burningEffectName != null && burningEffectName.Length > 0) {
            var effectObject = Resources.Load(burningEffectName) as GameObject;
            burningEffect = Instantiate(effectObject) as GameObject;
            if (burningEffect)
            {
                burningEffect.transform.position = transform.position + new Vector3(0,20,0);
                burningEffect.transform.parent = transform;
                burningEffect.transform.localScale = effectObject.transform.localScale;
                burningEffect.SetActive(true);
                burningEffect.particleSystem.Play(true);
                burningTmr = 0.01f;
                var effectController = burningEffect.GetComponent<EffectsController>();
                if (effectController != null)
                {
                    effectController.SetDeepAndLayer("AirUnitsShadow", 0);
                    effectController.DestroyWithDelay(burningTime);
                }
            }
        }
        // Per tower, a repeat burn resets only the timer and keeps the first damage rate.
        var withTheSameTower = burningCoefs.AsEnumerable()
           .FirstOrDefault(a => a.tower == tower);
        if (withTheSameTower == null)
        {
            burningCoefs.Add(new BurningDescriptor(tower, this, _burningDPS, burningTime));
        }
        else
        {
            withTheSameTower.burningTimer = burningTime;
        }
    }

    /// <summary>
    /// Slowing multiplies and restoring divides by the same coefficient, so a 0.5 slow takes
    /// animation speed 1 to 0.5 and back to 1.
    /// </summary>
    public void ChangeSpeedCoef(bool increase, float coef)
    {
        if (!increase)
            _animation.animSpeedCoef *=  coef;
        else
            _animation.animSpeedCoef /=  coef;
    }
}

/// <summary>
/// Counts down in game time; once below zero it restores the unit's animation speed and removes
/// itself from speedCoefs, leaving speedCoef, which is why EnemyUnit.Update walks the list
/// backward.
/// </summary>
public class SlowDescriptor
{
    public BaseTower tower;
    public EnemyUnit unit;
    public float slowCoef;
    public float slowTimer;

    public SlowDescriptor(BaseTower _tower, EnemyUnit _unit, float _slowCoef, float _slowTimer)
    {
        tower = _tower;
        unit = _unit;
        slowCoef = _slowCoef;
        slowTimer = _slowTimer;
    }

    public void Update()
    {
        slowTimer -= GameService.GameDeltaTime();
        if (slowTimer < 0)
        {
            unit.ChangeSpeedCoef(true, slowCoef);
            unit.speedCoefs.Remove(this);
        }
    }
}
