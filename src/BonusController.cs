/*
 * Runs the four bonuses bought for a level (repair, resurrection, freeze and meteor) and keeps
 * their screen icons in step. BonusClick is the entry point: with no stock it opens the bank
 * window, otherwise it starts the bonus for the item's type. Repair and freeze act at once.
 * Resurrection and meteor grey their icon, show a selection effect and subscribe a mouse-down
 * handler that finishes the bonus at the tapped point and then unsubscribes. Per-level numbers
 * come from magic descriptors indexed by the bought bonus level, and the timed parts run as
 * coroutines stepped by the time manager's LastDeltaTime.
 */
#pragma warning disable

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

class BonusController: BaseBehaviour
{
	public string effectName;
    public string fireworkEfName = "fierwork";
	public string gloveEfName = "fierwork-light";
    public string planeShadowName = "BomberShadow";
    public string bombEffectName = "Bomb";

	/// <summary>
	/// Filled only through AddBonusIcon. Every other use indexes it directly, so a bonus whose icon
	/// was never registered throws KeyNotFoundException.
	/// </summary>
	private Dictionary<BonusTypes, ScreenBonusIcon> buttons = new Dictionary<BonusTypes, ScreenBonusIcon>();
	/// <summary>
	/// Entries are ticked each Play frame in Update and leave through CompleteBonus. autoRepair is
	/// true while any entry has the Repair type.
	/// </summary>
	private List<CurrentBonus> currentBonuses = new List<CurrentBonus>();
	private float bonusTime = 60;
	
	private float protectiveRadius = 280;
	private float protectiveSpeed = 125;
	
	/// <summary>
	/// Seconds left of the freeze slow. It stays above zero while slowCountDown runs, and
	/// StartProtectiveBarrageBonus reads it to decide whether a countdown is already going.
	/// </summary>
	public float slowTimer;

	private float prevTimeScale;
	
	private GameObject effect;
    private EffectsController fireworkEffect;
    private EffectsController gloveEffect;
	
	public bool autoRepair {
		get {
			CurrentBonus bonus = currentBonuses.AsEnumerable ().FirstOrDefault (
				a => a.bonusType == BonusTypes.Repair);
			return bonus != null;
		}
	}
	
	public void Awake ()
	{
		GameService.instance.bonusController = this;
	}
	
	/// <summary>
	/// The loop re-reads the field every frame, so a new value written from outside stretches the
	/// countdown already running. When it reaches zero or below, the slow flag is cleared and every
	/// current attacker is tinted white again.
	/// </summary>
	private IEnumerator slowCountDown (float timer)
	{
		slowTimer = timer;
		while (slowTimer > 0) {
			slowTimer -= GameService.instance.timeManager.LastDeltaTime;
			yield return null;
		}
        Debug.Log("Slow ended");
		ProfileService.instance.currentLevelData._isSlowOn = false;
		
		for (int i=GameService.instance.levelManager.waveManager.attackers.Count-1; i>=0; i--) {
			EnemyUnit eu = GameService.instance.levelManager.waveManager.attackers[i];
			eu.SetColor (Color.white);
		}
	}

	
	private void Update ()
	{
		if (GameService.instance.mode == GameModes.Play) {
			// Walks backwards so that an entry removed through CompleteBonus during the pass does
			// not make the loop skip the next one. This only ticks in Play mode, so timed bonuses
			// hold still otherwise.
			for (int i = currentBonuses.Count - 1; i >= 0; i--) {
				CurrentBonus cb = currentBonuses [i];
				cb.BonusUpdate ();
				// The icon gets the fraction of bonusTime left: a timer of 30 against 60 gives
				// 0.5.
				buttons [cb.bonusType].BonusUpdate (cb.timer / bonusTime);
			}
		}
	}
	
	
	public void AddBonusIcon (ScreenBonusIcon sbi)
	{
		// Dictionary.Add throws ArgumentException if a second icon with the same bonus type is
		// registered.
		buttons.Add (sbi.bonusType, sbi);
	}
	
	
	public void CompleteBonus (CurrentBonus bonus)
	{
		// List.Remove does nothing for a bonus that is not in the list, but the icon is still
		// switched back to normal.
		currentBonuses.Remove (bonus);
		buttons [bonus.bonusType].SwitchToNormal ();
	}
	
	
	public void BonusClick (BonusItem bonusItem)
	{
		// A count of zero or less opens the bank window and passes 3 to its controller's Init.
		// Bonus types not in the switch below do nothing.
		if (bonusItem .count <= 0) {
			WindowPanelController wpc = WindowManager.instance.OpenWindow (WindowTypes.Bank);
			(wpc.mainWindowScript as BankController).Init (3);
		} else {
			switch (bonusItem.bonusType) {
			case BonusTypes.Repair:
				StartRepairBonus ();
				break;
			
			case BonusTypes.Ressurection:
				StartRessurectionBonus ();
				break;
			case BonusTypes.Freeze:
				StartProtectiveBarrageBonus ();
				break;
			case BonusTypes.Meteor:
				StartSquashingBonus ();
				break;
			}
		}
	}
	/// <summary>
	/// Only one selection effect exists at a time. The new instance is moved to the icon's layer
	/// (its root and direct children, not deeper ones), parented to this controller and placed at
	/// the icon plus its selectionEffectOffset.
	/// </summary>
	private void StartPlayingEffect(BonusTypes type){
		if (effect != null) {
			Destroy(effect);
		}
		GameObject res = Resources.Load(effectName) as GameObject;
		if (res != null) {
			effect = Instantiate(res) as GameObject;
			
			for (int i = 0; i < effect.transform.childCount; i++) {
				effect.transform.GetChild(i).gameObject.layer = buttons[type].gameObject.layer;
			}
			effect.layer = buttons[type].gameObject.layer;
			
			effect.transform.parent = transform;
			effect.transform.position = buttons[type].transform.position + buttons[type].selectionEffectOffset;
		}
	}
	
	private void StopPlayingEffect(){
		// Uses the effect's DestroySoftly when it has an EffectsController, otherwise destroys it
		// at once. Expects StartPlayingEffect to have set effect first.
		EffectsController ec = effect.GetComponent<EffectsController>();
		if (ec != null) {
			ec.DestroySoftly();
		} else {
			Destroy(effect);
		}
	}
	
	private void StartRepairBonus ()
	{
		RepairingMagicDescriptor rmd = GameService.instance.shopDescriptorCollection.GetMagicDescriptor (BonusTypes.Repair) as RepairingMagicDescriptor;
		// The level is read before UseSupply. Only towers that are damaged and not dead get the
		// per-level repair, and the castle coroutine starts only when that level's castle repair
		// is non-zero.
		int level = ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Repair)._level;
		
		ProfileService.instance.purchasesData.UseSupply (BonusTypes.Repair);
		
		foreach (BaseTower tower in GameService.instance.levelManager.towers) {
			if (tower.health < tower.MaxHealth && tower.state != TowerStates.Died ) {
				tower.AutoRepair (rmd .repair_time [level], rmd .tower_health_repair [level]);
			}
		}
		
		if (rmd.castle_health_repair[level] != 0)
		{
			StartCoroutine (HealingCastle(rmd.repair_time [level], rmd.castle_health_repair[level]));
		}
		
		
		EventDispatcher.instance.FireEvent (EventTypes.MassHealButtonPressed);
	}
	
	/// <summary>
	/// Adds at most one life per frame and stops adding at 100. Both timers hold still outside
	/// Play. For example, healing 0.05 gives 100 × 0.05 = 5 lives per second of game time.
	/// </summary>
	private IEnumerator HealingCastle(float time, float healing){
		float timer = 0f;
		while (time > 0) {
			if (GameService.instance.mode == GameModes.Play) {
				time -= GameService.instance.timeManager.LastDeltaTime;
				
				if (ProfileService.instance.currentLevelData.lives < 100) {
                    timer += GameService.instance.timeManager.LastDeltaTime * 100f * healing;
					if (timer >= 1f) {
						// Subtracting 1 instead of resetting keeps the fraction: an accumulator at
						// 1.3 leaves 0.3 toward the next life.
						timer--;
						ProfileService.instance.currentLevelData.lives += 1;
					}
				}
				
			}
			yield return null;
		}
	}
	
	private void StartRessurectionBonus ()
	{
		buttons [BonusTypes.Ressurection].DisableButton ();
		
		foreach (BaseTower tower in GameService.instance.levelManager.towers) {
			// Tower colliders stay off until RessurectionDownHandler turns them back on, whichever
			// tower is tapped. Supply is charged there, and only if a dead tower is found.
			tower.GetComponent<Collider>().enabled = false;
			if (tower.state == TowerStates.Died) {
				tower.StartGraveHighlight ();
			}
		}
		EventDispatcher.instance.FireEvent (EventTypes.ReanimationButtonPressed);
		StartPlayingEffect (BonusTypes.Ressurection);
		MouseDispatcher.instance.onMouseDown	+= RessurectionDownHandler;
	}
	
	///FireWorks
    private void PlayFireWorksEffect(float delay)
    {
        //Main effect
        if (fireworkEffect != null){
            // The previous firework is destroyed first, so at most one instance of each of the two
            // effects stays referenced.
            Destroy(fireworkEffect.gameObject);
        }
        GameObject fireworkRes = Resources.Load(fireworkEfName) as GameObject;
        if (fireworkRes != null) {
            GameObject fireworkInst = Instantiate(fireworkRes) as GameObject;
                fireworkEffect = fireworkInst.GetComponent<EffectsController>();
                if (fireworkEffect != null) {
                    fireworkEffect.transform.position = GameService.instance.bastion.transform.position;
                    fireworkEffect.SetDeepAndLayer("AirUnits", 1000);
                    fireworkEffect.Stop();
                    fireworkEffect.Clear();
                    fireworkEffect.Play();
                    // Both effects are set to be destroyed after the delay passed in, which is the
                    // freeze duration.
                    fireworkEffect.DestroyWithDelay(delay);
            }
        }
		
		//Gloves
		if (gloveEffect != null){
            Destroy(gloveEffect.gameObject);
        }
        GameObject gloveRes = Resources.Load(gloveEfName) as GameObject;
        if (gloveRes != null) {
            GameObject gloveInst = Instantiate(gloveRes) as GameObject;
                gloveEffect = gloveInst.GetComponent<EffectsController>();
                if (gloveEffect != null) {
                    gloveEffect.transform.position = new Vector3(0, 0, 0);
                    // The second effect sits at the world origin at depth 0, under the main one at
                    // depth 1000.
                    gloveEffect.SetDeepAndLayer("AirUnits", 0);
                    gloveEffect.Stop();
                    gloveEffect.Clear();
                    gloveEffect.Play();
                    gloveEffect.DestroyWithDelay(delay);
            }
        }
    }
	
	///Freeze Bonus
	private void StartProtectiveBarrageBonus ()
	{
		// Supply is used before the level is read.
		ProfileService.instance.purchasesData.UseSupply (BonusTypes.Freeze);
        Debug.Log("Slow started");
        ProfileService.instance.currentLevelData._isSlowOn = true;
        FreezeMagicDescriptor fmd = GameService.instance.shopDescriptorCollection.GetMagicDescriptor(BonusTypes.Freeze) as FreezeMagicDescriptor;
        int level = ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Freeze)._level;

        // The fireworks last exactly as long as the slow.
        PlayFireWorksEffect(fmd.time[level]);

        // The countdown and each enemy's slow share one duration. Only enemies present now are
        // slowed. A countdown still running takes the new duration rather than a second one.
        if (slowTimer > 0) {
            slowTimer = fmd.time[level];
        } else {
            StartCoroutine(slowCountDown(fmd.time[level]));
        }
        for (int i = GameService.instance.levelManager.waveManager.attackers.Count - 1; i >= 0; i--) {
            EnemyUnit eu = GameService.instance.levelManager.waveManager.attackers[i];
            eu.Slow(null, fmd.slow_coefficient[level], fmd.time[level]);
			// This tint is undone for all attackers present when slowCountDown ends.
			eu.SetColor (eu.slowedColor);
        }
	    EventDispatcher.instance.FireEvent(EventTypes.FreezeButtonPressed);
	}
	
	///Squashing Meteor Bonus
	private void StartSquashingBonus ()
	{
		// Supply is not charged here but on the tap in SquashingDownHandler.
		buttons [BonusTypes.Meteor].DisableButton ();
		
		StartPlayingEffect (BonusTypes.Meteor);
		MouseDispatcher.instance.onMouseDown	+= SquashingDownHandler;
		
		EventDispatcher.instance.FireEvent (EventTypes.BombingButtonPressed);
	}
		
	private void SquashingDownHandler (int Button, Vector3 position, MouseEventReceiver rec)
	{
		// Taps outside Play are ignored, and the handler stays subscribed for the next one.
		if (GameService.instance.mode != GameModes.Play) {
			return;
		}
		
		// The UI camera turns the tap into world space and the point is moved 2000 down on y.
		// RessurectionDownHandler converts taps the same way.
		Vector3 worldPos = GameService.instance.screenUIController.uiCamera.ScreenToWorldPoint (position) + new Vector3 (0, -2000, 0);
		
		Debug.Log ("Decrease number of meteors");
		// Strike chain: shadow at once (delay 0), the bomb effect starting in that same frame,
		// damage 1.5 seconds of game time later.
		StartCoroutine (PlainShadowDelay (0f, worldPos));
		
		ProfileService.instance.purchasesData.UseSupply (BonusTypes.Meteor);
		buttons [BonusTypes.Meteor].SwitchToNormal ();
		StopPlayingEffect ();
		MouseDispatcher.instance.onMouseDown -= SquashingDownHandler;
		
		EventDispatcher.instance.FireEvent (EventTypes.BombingFire);
	}
    
    private IEnumerator PlainShadowDelay(float time, Vector3 worldPos)
    {
        GameObject shadowRes = Resources.Load(planeShadowName) as GameObject;
        if (shadowRes != null) {
            GameObject shadowInst = Instantiate(shadowRes) as GameObject;
                EffectsController shadowEffect = shadowInst.GetComponent<EffectsController>();
                if (shadowEffect != null) {
                    // The shadow starts at x −1366 and y = −0.84 × −1366 = 1147.44, and is
                    // destroyed after 2 seconds.
                    float coef = 0.84f;
                    float xBord = -1366;
                    float y = -coef * xBord;
                    shadowEffect.transform.position = new Vector3(xBord, y, 0);
                    shadowEffect.SetDeepAndLayer("AirUnits", 1000);
                    shadowEffect.Stop();
                    shadowEffect.Clear();
                    shadowEffect.Play();
                    shadowEffect.DestroyWithDelay(2f);
            }
        }

        // With time 0 the loop is skipped and the bomb coroutine starts in the same frame.
        while (time > 0) {
            time -= GameService.instance.timeManager.LastDeltaTime;
            yield return null;
        }
        StartCoroutine(BombEffectDelay(1.5f, worldPos));
    }

    private IEnumerator BombEffectDelay(float time, Vector3 worldPos){
        GameObject bomRes = Resources.Load(bombEffectName) as GameObject;
        if (bomRes != null) {
            GameObject bombInst = Instantiate(bomRes) as GameObject;
                EffectsController bombEffect = bombInst.GetComponent<EffectsController>();
                if (bombEffect != null) {
                    // Placed 400 left of and 800 above the target. Adding −worldPos.z puts it at z
                    // 0.
                    bombEffect.transform.position = worldPos + new Vector3(-400, 800, -worldPos.z);
                    bombEffect.SetDeepAndLayer("AirUnits", 1000);
                    bombEffect.Stop();
                    bombEffect.Clear();
                    bombEffect.Play();
                    bombEffect.DestroyWithDelay(3f);
            }
        }

        while (time > 0) {
            time -= GameService.instance.timeManager.LastDeltaTime;
            yield return null;
        }
        BombDealDamage(worldPos);
    }

    /// <summary>
    /// Each attacker inside the ellipse around the strike point takes a share of its MaxHealth.
    /// When explosion_damage_max is above 0.01, the share is random between min and max, both ends
    /// included. Otherwise it is fixed: MaxHealth 200 with explosion_damage 0.3 gives 60. A burning
    /// area follows only when its per-level damage is positive.
    /// </summary>
    private void BombDealDamage(Vector3 worldPos)
    {
        bool fire = false;
        MeteorMagicDescriptor mmd = GameService.instance.shopDescriptorCollection.GetMagicDescriptor(BonusTypes.Meteor) as MeteorMagicDescriptor;
        int level = ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Meteor)._level;

        for (int i = GameService.instance.levelManager.waveManager.attackers.Count - 1; i >= 0; i--)
        {
            EnemyUnit eu = GameService.instance.levelManager.waveManager.attackers[i];
            // Converting to Vector2 drops z, so only x and y count for the ellipse test.
            Vector2 vectorToEnemy = eu.cachedTransform.position - worldPos;
            
            if (Utils.IsInElips(vectorToEnemy, mmd.radius[level], 0.7f))            
            {
                if (mmd.explosion_damage_max[level] > 0.01f)
                {
                    eu.GetDamage(eu.MaxHealth * UnityEngine.Random.Range(mmd.explosion_damage[level], mmd.explosion_damage_max[level]));
                }
                else
                {
                    eu.GetDamage(eu.MaxHealth * mmd.explosion_damage[level]);
                }
            }
        }

        if (mmd.burning_area_damage[level] > 0)
        {
            StartCoroutine(BurningArea(worldPos, mmd.burning_area_damage[level], mmd.burning_area_time[level], mmd.radius[level]));
        }
    }
	
	//decreases enemy health
	private IEnumerator ProtectiveBarrageCoroutine (Vector3 startPos)
	{
		float time = 0;
		
		// The ring grows at protectiveSpeed per second of Time.deltaTime. With 280 and 125 it
		// stops after 2.24 seconds. An enemy inside the ring takes ProtectiveBarrageDamage and a
		// sound on every frame it stays inside.
		while (time * protectiveSpeed < protectiveRadius) {
			
			for (int i=GameService.instance.levelManager.waveManager.attackers.Count-1; i>=0; i--) {
				EnemyUnit eu = GameService.instance.levelManager.waveManager.attackers[i];
				// Cheap box test that skips enemies clearly outside before the square root. The
				// box is widened by each enemy's own radius.
				if (System.Math.Abs (eu.cachedTransform.position.x - startPos.x) > 
					time * protectiveSpeed + eu.GetSelfRadius || System.Math.Abs (eu.cachedTransform.position.y - startPos.y) >
					time * protectiveSpeed + eu.GetSelfRadius) {
					continue;
				}
				if (System.Math.Sqrt (System.Math.Pow ((eu.cachedTransform.position.x - startPos.x), 2) + System.Math.Pow ((eu.cachedTransform.position.y - startPos.y) , 2)) < time * protectiveSpeed) { // проверку на радиус, используя декартовы координаты
					eu.ProtectiveBarrageDamage ();
					GameService.instance.soundManager.PlaySound("destroy_unit_god_mode");
				}
			}
			
			time += Time.deltaTime;
			yield return null;
		}
		
		buttons [BonusTypes.Freeze].SwitchToNormal ();
		
		// The time scale is restored only in Play mode.
		if (GameService.instance.mode == GameModes.Play) {
			GameService.instance.timeManager.timeScale = prevTimeScale;
		}
	}
	
	//Reanimates the dead tower nearest to the click
	private void RessurectionDownHandler (int Button, Vector3 position, MouseEventReceiver rec)
	{
		// Taps are not filtered by mode here, unlike meteor. Any tap ends the selection, even one
		// that finds no dead tower, and then no supply is used.
		Vector3 worldPos = GameService.instance.screenUIController.uiCamera.ScreenToWorldPoint (position) + new Vector3 (0, -2000, 0);
		
		BaseTower target = null;
		
		// Picks the dead tower with the smallest squared distance to the tap. That gives the same
		// winner as true distance without a square root, and z takes part.
		float minSqrMag = float.MaxValue;
		
		foreach (BaseTower tower in GameService.instance.levelManager.towers) {
			tower.GetComponent<Collider>().enabled = true;
			if (tower.state == TowerStates.Died) {
				tower.StopGraveHighlight ();
				float sqrMag = (worldPos - tower.cachedTransform.position).sqrMagnitude;
				if (sqrMag < minSqrMag) {
					minSqrMag = sqrMag;
					target = tower;
				}
			}
		}
		
		buttons [BonusTypes.Ressurection].SwitchToNormal ();
		
		MouseDispatcher.instance.onMouseDown -= RessurectionDownHandler;
		
		StopPlayingEffect ();
		
		if (target != null) {
			
			target.PlayResurectionEffect ();
			RessurectMagicDescriptor rmd = (GameService.instance.shopDescriptorCollection.GetMagicDescriptor (BonusTypes.Ressurection) as RessurectMagicDescriptor);
			int level = ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Ressurection)._level;
			target.Ressurect (rmd .tower_health_percent [level], rmd .immortal_time [level]);
			
			
			if (rmd.castle_health_percent [level] > 0)
			{
				// The castle bonus is cut to whole lives and capped at 100: 95 lives plus 10 gives
				// 100.
				ProfileService.instance.currentLevelData.lives += (int)rmd.castle_health_percent [level];
				if (ProfileService.instance.currentLevelData.lives > 100)
				{
					ProfileService.instance.currentLevelData.lives = 100;
				}
			}		
			
			ProfileService.instance.purchasesData.UseSupply (BonusTypes.Ressurection);
			EventDispatcher.instance.FireEvent (EventTypes.ReanimationUsed);
		}
	}
	
	/// <summary>
	/// Time and damage advance only in Play. Each frame an enemy inside the ellipse loses current
	/// health × damage × delta, so the loss shrinks as health drops: 100 health, 0.5 and 0.02 gives
	/// 1.
	/// </summary>
	private IEnumerator BurningArea (Vector3 position, float damage, float time, float radius)
	{
		
		while (time > 0) {
			
			if (GameService.instance.mode == GameModes.Play) {
				
				time -= GameService.instance.timeManager.LastDeltaTime;
				
				for (int i=GameService.instance.levelManager.waveManager.attackers.Count-1; i>=0; i--) {
					EnemyUnit eu = GameService.instance.levelManager.waveManager.attackers[i];
					Vector2 vectorToEnemy = eu.cachedTransform.position - position;
					if (Utils.IsInElips(vectorToEnemy ,  radius, 0.7f))
					{
						eu.GetDamage (eu.health * damage * GameService.instance.timeManager.LastDeltaTime);
					}
				}
			} 
			
			yield return null;
		}
		
	}
	
	void OnDestroy ()
	{   
		// A grey icon means its mouse handler is still subscribed. ContainsKey covers levels that
		// never registered that icon.
		if (buttons.ContainsKey(BonusTypes.Meteor) && buttons [BonusTypes.Meteor].isGray ()) {
			MouseDispatcher.instance.onMouseDown	-= SquashingDownHandler;
		}
		
		if (buttons.ContainsKey(BonusTypes.Ressurection) && buttons [BonusTypes.Ressurection].isGray ()) {
			MouseDispatcher.instance.onMouseDown -= RessurectionDownHandler;
		}
	}
}
