/*
 * Builds a level when its scene starts and, during play, answers spatial queries about towers and
 * enemies. Awake registers the manager with GameService. Start pauses the game and calls Init,
 * which starts fresh level data or restores it from the between-waves snapshot, builds the map
 * from a prefab or from sprite collections, puts saved towers back in place and starts the wave
 * manager. Towers join and leave the queried list through AddTower and RemoveTower. A handler on
 * base health plays fire effects when lives run low and starts the loss sequence when lives reach
 * zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

class NewLevelManager : MonoBehaviour
{
    public tk2dSprite backgroundSprite;
    public GameObject mapFromObjects;
    public tk2dSprite backgroundSprite1;
    public tk2dSprite boxSprite;
    public tk2dSprite boxOverlaySprite;
    public List<TowerTargetPlace> towerPlaces = new List<TowerTargetPlace>();
    public List<BaseTower> towers = new List<BaseTower>();
    public NewWaveManager waveManager;

    public WorldDescriptor worldDescriptor;
    public MissionDescriptor missionDescriptor;

    public Transform towerTargetsParent;
    public Transform towersParent;

    /// <summary>
    /// Set when lives reach zero so the finish coroutine starts only once; cleared whenever a later
    /// change reports lives above zero.
    /// </summary>
    public bool baseDead;
    Vector2 nullPoint = new Vector2(-520, -400);

    void Awake()
    {
        // Init later reads towerPlaces back through this same GameService reference when it
        // restores saved towers.
        GameService.instance.levelManager = this;
        GameService.instance.soundManager.SetMusic("music_level");

    }

    void Start()
    {
        // The game is paused before the level is built; nothing in this class resumes it.
        GameService.instance.Pause();        
        Init(GameService.instance.mainWorkflow.loadedWorld, GameService.instance.mainWorkflow.loadedLevel);
    }

    void OnDestroy()
    {
        // Removes the handler that Init subscribes, so a destroyed manager gets no further health
        // changes.
        CommonEvents.BaseHealthChanged -= LivesCountChangedHandler;
    }
	
    public void Init(WorldTypes worldType, LevelTypes levelType)
    {
        worldDescriptor = GameService.instance.worldDescriptorCollection.GetWorldDescriptor(worldType);
        // Missions are indexed by the numeric value of levelType, so level enum values must match
        // mission positions in the world descriptor.
        missionDescriptor = worldDescriptor.missions[(int)levelType];

        // Null saved level data means a fresh start; otherwise the level resumes from the
        // between-waves snapshot.
        if (ProfileService.instance.beetweenWavesData.currentLevelData == null)
        {
            CurrentLevelData cld = new CurrentLevelData(worldType, levelType);
            ProfileService.instance.currentLevelData = cld;
            CastleDescriptor castleDescriptor = ProfileService.instance.purchasesData.GetBoughtCastleDescriptor(CastleUpgrades.CastleDurability);
            if (castleDescriptor != null)
            {
                // With 20 mission lives and a bought durability upgrade of value 5, the level
                // starts with 25 lives.
                cld.lives = missionDescriptor.livesCount + castleDescriptor.value;
            }
            else
            {
                cld.lives = missionDescriptor.livesCount;
            }
            cld.money = missionDescriptor.moneyStart;                                                                                               
                                                                                                                                                    
        }                                                                                                                                           
        else                                                                                                                                        
        {                                                                                                                                           
            // Builds a new CurrentLevelData from the saved one, then calls GenerateEvents on the
            // new object.
            ProfileService.instance.currentLevelData = new CurrentLevelData(ProfileService.instance.beetweenWavesData.currentLevelData);
            ProfileService.instance.currentLevelData.GenerateEvents();
        }

        // The mission-started event fires before the map, towers and waves are set up.
        CommonEvents.MissionStarted(ProfileService.instance.currentLevelData);

        CommonEvents.BaseHealthChanged += LivesCountChangedHandler;

        // A non-empty prefab name selects a map built from scene objects; an empty name selects
        // the sprite-collection background. A null name would throw on Length.
        if (missionDescriptor.mapPrefabName.Length != 0)
        {
            mapFromObjects = Instantiate(Resources.Load(missionDescriptor.mapPrefabName)) as GameObject;
            var pathesObj = mapFromObjects.GetComponentsInChildren<EditablePath>();
            foreach (var p in pathesObj)
            {
                // Paths go to the shared mission descriptor, replacing any path of the same id, so
                // a later load of the prefab map does not add its paths again.
                missionDescriptor.pathes.RemoveAll(a => a.Id == p.Id);
                missionDescriptor.pathes.Add(new WavePath(p.Id, p.GetPointPositions()));
                // Each editor path object is destroyed once its points are copied into a WavePath.
                Destroy(p.gameObject);
            }
            var towersObj = mapFromObjects.GetComponentsInChildren<TowerTargetPlace>();
            foreach (var t in towersObj)
            {
                // Tower places are moved under towerTargetsParent and collected in towerPlaces,
                // which the tower restore below searches.
                t.gameObject.transform.parent = towerTargetsParent;
                t.Init();
                towerPlaces.Add(t);
            }
            // Both static background sprites are hidden because the prefab supplies the whole map.
            backgroundSprite.gameObject.SetActive(false);
            backgroundSprite1.gameObject.SetActive(false);
        }
        else
        {
            var spriteCollections = (tk2dSpriteCollectionData)Resources.Load(missionDescriptor.spriteCollectionName, typeof(tk2dSpriteCollectionData));
            backgroundSprite.SetSprite(spriteCollections, missionDescriptor.backSpriteName);

            // An optional second collection, named with the "_add" suffix, supplies a second
            // background sprite named with the "_1" suffix.
            var spriteCollections1 = (tk2dSpriteCollectionData)Resources.Load(missionDescriptor.spriteCollectionName + "_add", typeof(tk2dSpriteCollectionData));

            if (spriteCollections1 != null)
            {
                backgroundSprite1.SetSprite(spriteCollections1, missionDescriptor.backSpriteName + "_1");
            }
            else
            {
                backgroundSprite1.gameObject.SetActive(false);
                // Without a second sprite, the first is moved along x by minus its current x so
                // that it sits at x zero.
                backgroundSprite.transform.Translate(0-backgroundSprite.transform.position.x, 0, 0);
            }

            foreach (var levObject in missionDescriptor.levelObjects)
            {
                switch (levObject.type)
                {
                    case LevelObjectType.box:
                        // Looks up the sprite name in the main collection first and uses the
                        // "_add" collection otherwise.
                        if (spriteCollections.spriteDefinitions.AsEnumerable().FirstOrDefault(a => a.name == levObject.spriteName) != null)
                        {
                            boxSprite.SetSprite(spriteCollections, levObject.spriteName);
                        }
                        else
                        {
                            boxSprite.SetSprite(spriteCollections1, levObject.spriteName);
                        }
                        Debug.Log("Setting Box position");
                        // The box is offset by 100 in x and y and set to z -1. For example, an XML
                        // point (612, 284) maps to (100, 100, 0) and ends at (200, 200, -1).
                        boxSprite.transform.position = XmlPosToWorldPos(levObject.pos) + new Vector3(100, 100, -1);
                        break;
                    case LevelObjectType.overlay:
                        if (spriteCollections.spriteDefinitions.AsEnumerable().FirstOrDefault(a => a.name == levObject.spriteName) != null)
                        {
                            boxOverlaySprite.SetSprite(spriteCollections, levObject.spriteName);
                        }
                        else
                        {
                            boxOverlaySprite.SetSprite(spriteCollections1, levObject.spriteName);
                        }
                        // The overlay uses z -1.01, just below the box at -1; the flag below uses
                        // -1.05.
                        boxOverlaySprite.transform.position = XmlPosToWorldPos(levObject.pos) + new Vector3(0, 0, -1.01f);
                        break;
                    case LevelObjectType.flag:
                        var flag = Instantiate(Resources.Load("Flag")) as GameObject;
                        flag.transform.position = XmlPosToWorldPos(levObject.pos) + new Vector3(0, 0, -1.05f);
                        // The flag's animation is paused right after it is spawned.
                        flag.GetComponent<AnimatorsController>().Pause();
                        break;
                }
            }
        }

        // Plays the weather effect of the first world entry whose type matches; First throws if no
        // entry matches.
        GameService.instance.effectManager.PlayEffect(GameService.instance.mainWorkflow.worlds.AsEnumerable().First(a => a.worldType == worldType).weatherName);

        if (ProfileService.instance.beetweenWavesData.currentLevelData != null)
        {
            // Each saved tower is spawned from its prefab and matched to a place by exact x and y
            // equality. A tower that matches no place stays spawned but is never set up.
            foreach (var tower in ProfileService.instance.beetweenWavesData.towers)
            {
                var towerObj = Instantiate(Resources.Load(tower.prefabName)) as GameObject;
                towerObj.transform.position = tower.position.ToVector3();
                var baseTower = towerObj.GetComponent<BaseTower>();
                foreach (var place in GameService.instance.levelManager.towerPlaces)
                {
                    if (place.cachedTransform.position.x == tower.position.x)
                    {
                        if (place.cachedTransform.position.y == tower.position.y)
                        {
                            // The place's Tower is cleared before Set attaches the restored tower
                            // to it.
                            place.Tower = null;
                            baseTower.Set(place, true);
                            baseTower.Upgrade(GameService.instance.shopDescriptorCollection.GetUpgradeDescriptor(tower.type, tower.level), true);
                            // Applies MaxHealth minus the saved health as damage; with 100 max and
                            // 60 saved, that is 40.
                            baseTower.GetDamage(baseTower.MaxHealth - tower.health);
                            baseTower.experience = tower.experience;
                            baseTower.reachedExperience = tower.reachedExperience;
                            break;
                        }
                    }
                }
            }
        }

        if (ProfileService.instance.beetweenWavesData.currentLevelData != null)
        {
            // Resumes waves at the saved index; a fresh level starts at wave zero.
            waveManager.Init(missionDescriptor, ProfileService.instance.beetweenWavesData.nextWaveIndex);
        }
        else
        {
            waveManager.Init(missionDescriptor, 0);
        }
        EventDispatcher.instance.FireEvent(EventTypes.LevelWasLoaded);
        ProfileService.instance.tutorialData.Reinit();
    }

    public BaseTower GetNearestTower(Vector3 pos, float attackRadius)
    {
        BaseTower nearest = null;
        // minRadius starts at the attack radius and shrinks to each accepted tower's distance, so
        // each later tower has to pass a tighter Utils.IsInElips test. Towers that are not live,
        // or are immortal, are skipped.
        float minRadius = attackRadius;

        foreach (BaseTower tower in towers)
        {
            if ((tower.state != TowerStates.Live) || (tower.IsImmortal()))
            {
                continue;
            }

            Vector3 dpos = tower.cachedTransform.position - pos;
            if (Utils.IsInElips(dpos, minRadius + tower.GetSelfRadius, 0.7f))
            {
                // The new bound is the raw distance between centres, without the self radius that
                // the test adds.
                minRadius = dpos.magnitude;
                nearest = tower;
            }
        }

        return nearest;
    }

    public List<BaseTower> GetTowersInElips(Vector2 position, float radius)
    {
        // Collects every live tower that passes the ellipse test, with the radius widened by the
        // tower's own radius; results keep the order of the towers list.
        List<BaseTower> ret = new List<BaseTower>();

        foreach (BaseTower tower in towers)
        {
            if ((tower.state != TowerStates.Live))
            {
                continue;
            }

            Vector2 towerPos = tower.cachedTransform.position;
            if (Utils.IsInElips(towerPos - position, radius + tower.GetSelfRadius, 0.7f))
            {
                ret.Add(tower);
            }
        }

        return ret;
    }

    public List<EnemyUnit> GetEnemiesInElips(Vector2 position, float radius)
    {
        List<EnemyUnit> ret = new List<EnemyUnit>();

        foreach (EnemyUnit unit in waveManager.attackers)
        {
            // Only attackers in the Lost state are skipped; every other state counts.
            if ((unit.state == EnemyUnitState.Lost))
            {
                continue;
            }

            Vector2 unitPos = unit.cachedTransform.position;
            if (Utils.IsInElips(unitPos - position, radius + unit.GetSelfRadius, 0.7f))
            {
                ret.Add(unit);
            }
        }

        return ret;
    }

    public List<EnemyUnit> GetEnemiesInCone(Vector2 position, float radius, Vector2 attackDirection, float coneSize)
    {
        List<EnemyUnit> ret = new List<EnemyUnit>();

        foreach (EnemyUnit unit in waveManager.attackers)
        {
            if ((unit.state == EnemyUnitState.Lost))
            {
                continue;
            }

            Vector2 unitPos = unit.cachedTransform.position;
            // Same as the ellipse query, but the test is Utils.IsInCone along attackDirection with
            // coneSize.
            if (Utils.IsInCone(unitPos - position, radius + unit.GetSelfRadius, attackDirection, coneSize, 0.7f))
            {
                ret.Add(unit);
            }
        }

        return ret;
    }

    public int GetRewardForSkip()
    {
        int reward = 0;

        foreach (EnemyUnit unit in waveManager.attackers)
        {
            if ((unit.state == EnemyUnitState.Lost))
            {
                continue;
            }

            // Each money value is cast to int before it is added, so any fraction is dropped; 2.7
            // and 3.9 would sum to 5.
            reward += (int)unit.money;
        }

        return reward;
    }

    public void AddTower(BaseTower tower)
    {
        towers.Add(tower);
        // Registering a tower also reparents it under towersParent.
        tower.cachedTransform.parent = towersParent;
    }

    public void RemoveTower(BaseTower tower)
    {
        towers.Remove(tower);
    }

    public static Vector3 XmlPosToWorldPos(Vector2 xmlPos)
    {
        // Shifts x by -512 and y by 384, and flips y. XML (512, 384) maps to the world origin, and
        // (0, 0) maps to (-512, 384, 0).
        return new Vector3(xmlPos.x - 512.0f, -xmlPos.y + 384.0f, 0.0f);
    }

    void LivesCountChangedHandler(int lives)
    {
        // Fire effects play on every change at or below 20 percent of the mission's base lives;
        // with 20 lives, that means 4 or fewer. Lives bought as extras raise the starting count
        // but not this base.
        if (((float)lives / (float)missionDescriptor.livesCount) <= 0.2f)
        {
            // Each fire effect is placed at the bastion, offset -0.5 in z, whenever the effect
            // manager returns one.
            var effect = GameService.instance.effectManager.PlayEffect("box_in_fire_1");
            if (effect != null)
            {
				effect.transform.position = GameService.instance.bastion.cachedTransform.position + new Vector3(0, 0, -0.5f);
			}
			effect = GameService.instance.effectManager.PlayEffect("box_in_fire_2");
			if (effect != null)
			{
				effect.transform.position = GameService.instance.bastion.cachedTransform.position + new Vector3(0, 0, -0.5f);
			}
        }
		if (lives <= 0)
		{
            // baseDead stops the coroutine from starting again on later zero-lives events.
            if (!baseDead)
            {
                baseDead = true;
                StartCoroutine(FinishLevelCoroutine());
            }
		}
        else
        {
            baseDead = false;
        }
    }

    IEnumerator FinishLevelCoroutine()
    {
		// Plays the explosion at the bastion, pauses, raises MissionLost, marks the level
		// finished, hides the top panel and shows the game-over flag, which is initialised with
		// false.
		var eff = GameService.instance.effectManager.PlayEffect("box_exploding");
		if (eff != null)
		{
			eff.transform.position = GameService.instance.bastion.cachedTransform.position + new Vector3(0,0,-0.5f);
		}
        GameService.instance.Pause();
        CommonEvents.MissionLost(ProfileService.instance.currentLevelData);
        ProfileService.instance.currentLevelData.finished = true;

        GameService.instance.screenUIController.HideTopPanel();        
		GameObject go = Instantiate(Resources.Load("ui.flag.gameover")) as GameObject;
        go.GetComponent<FinishLevelFlag>().Init(false);
		
		yield return null;
    }
}
