/*
 * Runs a level's enemies wave by wave on the game's tick event. Init loads the waves and builds
 * one spline per path. On each tick, TickEventHandler advances wave time, starts a
 * NewSubwaveManager for each subwave that is due, and adds the units they create to attackers.
 * Units leave attackers through deathEvent in UnitDeath. StartNextWave resets per-wave state and
 * clears the managers, then either finishes the level or saves and announces the next wave. The
 * remaining members answer queries about the current or next wave, including where each subwave's
 * path crosses a screen-based outline.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


class NewWaveManager : MonoBehaviour
{
	public List<Wave> waves;
	public int currentWave;
	float currentWaveTime;
	public bool itIsFirstWave = true;
	
	public Transform attackersParent;
	public int waitingUnitsAfterDeath;
	
	public Dictionary<int, BSpline> Splines = new Dictionary<int, BSpline>();
	
	public List<NewSubwaveManager> subwaveManagers = new List<NewSubwaveManager>();
	
	public List<EnemyUnit> attackers = new List<EnemyUnit>();
	
	int lastFrameUpdate;
	
	/// <summary>
	/// Managers started in the current wave, compared with the wave's subwave count; StartNextWave
	/// resets it.
	/// </summary>
	public int subwaveStartedCounter;
	int subvaveEndedCounter;
	
	public int enemiesInWave;
	/// <summary>
	/// False past the last wave or while any subwave still lacks a manager; after that, true only
	/// when every manager has made at least its count of units.
	/// </summary>
	public bool AllSubwavesComplitlyStarted
	{
		get
		{
			if(currentWave >= waves.Count)
				return false;
			
			if( subwaveStartedCounter < waves[currentWave].subWaves.Count )
				return false;
			
			foreach (NewSubwaveManager subWawe in subwaveManagers)
			{
				if( subWawe.createdUnits < subWawe.subwave.count )
					return false;
			}
			return true;
		}
	}
	public bool AllUnitsCreated;
	
	
	public int waveIndex
	{
		get
		{
			return currentWave;
		}
	}
	
	/// <summary>
	/// Call once before any tick: it subscribes to the tick event and fills shootPeriod with Add,
	/// which throws on a key already present. waveIndex must be a valid index into the waves.
	/// </summary>
	public void Init(MissionDescriptor missionDescriptor, int waveIndex = 0)
	{
		waves = missionDescriptor.waves;
		foreach (WavePath descr in missionDescriptor.pathes)
		{
			Splines[descr.Id] = new BSpline(descr.Points.ToArray());
		}

		currentWave = waveIndex;
		currentWaveTime = 0;
		
		enemiesInWave = 0;
		
		foreach (SubWave subWave in waves[currentWave].subWaves)
		{
			// Each subwave adds count × (1 + carry_probability), truncated on its own: a count of
			// 10 with 0.25 adds 12.
			enemiesInWave += (int)(subWave.count * (1 + subWave.carry_probability));
		}
		
		GameService.instance.timeManager.tickEvent += TickEventHandler;
		
		
		EventDispatcher.instance.FireEvent(EventTypes.NextWaveStarted);
		
		
		// Every EnemyType gets a zero counter, so NewSubwaveManager can index shootPeriod for any
		// type.
		foreach (EnemyType enemyType in System.Enum.GetValues(typeof(EnemyType)))
			shootPeriod.Add(enemyType, 0);
	}	
	
	
	/// <summary>
	/// Wave time grows every tick, but subwaves start and run only while currentWave is a valid
	/// wave index.
	/// </summary>
	void TickEventHandler (float deltaTime)
	{
		currentWaveTime += deltaTime;
		
		if (currentWave >= 0 && currentWave < waves.Count)
		{
			
			foreach (SubWave subWawe in waves[currentWave].subWaves)
			{
				SubWave sw = subWawe;
				// A subwave gets its manager on the first tick its start time is reached. The
				// lookup compares SubWave references, and StartNextWave clears the list, so
				// managers never carry over to another wave.
				if (subwaveManagers.AsEnumerable().FirstOrDefault(a => a.subwave == sw) == null && sw.startTime <= currentWaveTime)
				{
					subwaveManagers.Add ( new NewSubwaveManager(this ,sw));
					
					subwaveStartedCounter ++;
					
					if (subWawe.boss )
					{
						GameService.instance.soundManager.PlaySound("wave_boss_notification");
						
						if (GameService.instance.soundManager.currentMusic != "music_boss")
						{
							GameService.instance.soundManager.SetMusic("music_boss");
						}
					}
				}
			}
		
			// True only when all subwaves have started and, after this tick's TickHandler calls,
			// each manager reports allCreated.
			AllUnitsCreated = subwaveStartedCounter == waves[currentWave].subWaves.Count;
			
			foreach (NewSubwaveManager subWawe in subwaveManagers)
			{
				EnemyUnit unit;
				subWawe.TickHandler(deltaTime, out unit);
				
				AllUnitsCreated = AllUnitsCreated && subWawe.allCreated;
				
				if (unit != null)
				{
					AddUnit(unit);
					
					// A manager returns a unit on the very tick it reaches its count, and none
					// after that, so each manager is counted here exactly once.
					if (subWawe.allCreated)
					{
						subvaveEndedCounter++;
					}
					
					// Fires on the tick the last subwave makes its final unit, except during the
					// final wave.
					if (subvaveEndedCounter == waves[currentWave].subWaves.Count && currentWave != waves.Count-1)
					{
						EventDispatcher.instance.FireEvent(EventTypes.WaveReadyToEnd);	
					}
					
				}
			}
			
		}
		
	}
	
	
    /// <summary>
    /// Past the last wave, or once the level is lost, a death only removes the unit. Otherwise the wave can only advance when
    /// no attackers are alive, waitingUnitsAfterDeath is zero and every subwave has started and
    /// finished creating.
    /// </summary>
    void UnitDeath(EnemyUnit unit)
    {
        attackers.Remove(unit);
        unit.deathEvent -= UnitDeath;
		
		if(currentWave >= waves.Count || ProfileService.instance.currentLevelData.finished)
			return;
        

        if(attackers.Count == 0)
        {
			bool timeToNextWaveIsCome = true;
			
            if ( waitingUnitsAfterDeath == 0 && subwaveStartedCounter == waves[currentWave].subWaves.Count)
            {
				foreach (NewSubwaveManager subWawe in subwaveManagers)
			    {
				    if( !subWawe.allCreated )
				    {
				        timeToNextWaveIsCome = false;
				        break;
				    }
				
			    }
			    
			    if (timeToNextWaveIsCome && currentWave >= waves.Count -1)
			    {
			        StartNextWave();
			    }
            }
        }
    }
	
    /// <summary>
    /// Parents the unit under attackersParent and subscribes UnitDeath, so the unit's death removes
    /// it from attackers.
    /// </summary>
    public void AddUnit(EnemyUnit unit)
    {
		unit.cachedTransform.parent = attackersParent;
		
		
        unit.deathEvent += UnitDeath;
        attackers.Add(unit);
		
    }
	

    public void StartNextWave()
    {
		
		if (itIsFirstWave)
		{
			itIsFirstWave = false;
			EventDispatcher.instance.FireEvent(EventTypes.FirstWaveCompleted);
		}
		
		
		currentWave ++;
		
		
		if (GameService.instance.soundManager.currentMusic == "music_boss")
		{
			GameService.instance.soundManager.SetMusic("music_level");
		}
		
		enemiesInWave = 0;
		
		currentWaveTime = 0;
		
		
		subwaveStartedCounter = 0;
		
		subvaveEndedCounter = 0;
		
		// TickEventHandler starts a subwave only when no manager holds it, so clearing the list
		// lets the new wave's subwaves start afresh.
		subwaveManagers.Clear();
		
		if (currentWave >= waves.Count)
		{
			GameService.instance.mainWorkflow.FinishLevel();
			ProfileService.instance.beetweenWavesData.currentLevelData = null;
		}
		else
		{
			foreach (SubWave subWave in waves[currentWave].subWaves)
			{
				enemiesInWave += (int)(subWave.count * (1 + subWave.carry_probability));
			}
			
			ProfileService.instance.beetweenWavesData.Init();
			SaveLoader.Save();
			
			EventDispatcher.instance.FireEvent(EventTypes.NextWaveStarted);
			
			// currentWave has already been incremented, so this reads the wave after the one just
			// started; index 2 is one enemy group.
			if (GetNextAttackersTypes()[2])
			{
				GameService.instance.soundManager.PlaySound("wave_start_aircraft");
			}
		}
    }
	
    /// <summary>
    /// One flag per enemy group, indexed by the group's numeric value and set when any subwave of
    /// the next wave belongs to it. All flags are false on or past the last wave. Group values must
    /// fall in 0 to 2.
    /// </summary>
    public bool[] GetNextAttackersTypes()
    {
		bool[] result = new bool[3];
		
    	if (currentWave >= waves.Count-1)
			return result;
		foreach (SubWave subWave in waves[currentWave+1].subWaves)
		{
			result[(int)EnemyUnitDescriptor.GetEnemyGroup(subWave.type)] = true;
		}
		
		return result;
    }
	
	/// <summary>
	/// One entry per subwave of the next wave, duplicates kept; the list is empty on or past the
	/// last wave.
	/// </summary>
	public List<EnemyGroups2> GetNextAttackersTypes2()
    {
		List<EnemyGroups2> result = new List<EnemyGroups2>();
		
    	if (currentWave >= waves.Count-1)
			return result;

		foreach (SubWave subWave in waves[currentWave+1].subWaves)
		{
			result.Add(EnemyUnitDescriptor.GetEnemyGroup2(subWave.type));
		}
		
		return result;
    }
	/// <summary>
	/// One entry per current subwave in wave order, the same order as the position, angle and time
	/// lists. currentWave must be a valid index.
	/// </summary>
	public List<EnemyGroups2> GetCurrentAttackersTypes()
    {
		List<EnemyGroups2> result = new List<EnemyGroups2>();
		result.Clear();
		foreach (SubWave subWave in waves[currentWave].subWaves)
		{
			result.Add(EnemyUnitDescriptor.GetEnemyGroup2(subWave.type));
		}
		
		return result;
		
	}
	
	/// <summary>
	/// Returns A·px + B·py + C for the line through the two points, not a true distance. It is zero
	/// on the line, its sign tells the side, and it scales with distance. For the line (0,0)–(1,0),
	/// the point (0,2) gives -2.
	/// </summary>
	float DistancePointToLine(float lx1, float ly1, float lx2, float ly2, float px, float py)
	{
		float A = ly2 - ly1;
		float B = lx1 - lx2;
		float C = lx1 * (ly1 - ly2) + ly1 * (lx2 - lx1);
		
		float d = A * px + B * py + C;
		
		return d;
	}
	
	/// <summary>
	/// The segments cross only when each one's ends lie strictly on opposite sides of the other's
	/// line. Touching at an end or lying on one line returns false. z is ignored.
	/// </summary>
	bool SegmentsIntersects(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
	{
		Vector3 g1 = new Vector3(p2.x - p1.x, p2.y - p1.y, 0);
		Vector3 g2 = new Vector3(p4.x - p3.x, p4.y - p3.y, 0);
		
		float d1 = DistancePointToLine(p3.x, p3.y, p4.x, p4.y, p1.x, p1.y);
		float d2 = DistancePointToLine(p3.x, p3.y, p4.x, p4.y, p2.x, p2.y);
		float d3 = DistancePointToLine(p1.x, p1.y, p2.x, p2.y, p3.x, p3.y);
		float d4 = DistancePointToLine(p1.x, p1.y, p2.x, p2.y, p4.x, p4.y);

		if(d1 * d2 >= 0 || d3 * d4 >= 0)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Use only after SegmentsIntersects returns true, which makes d1 and d2 nonzero with opposite
	/// signs. Since both scale with distance from line p3–p4, m is the fraction of p1→p2 at the
	/// crossing: d1 = 2 and d2 = -6 give m = 0.25.
	/// </summary>
	Vector3 SegmentsIntersectionPoint(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
	{
		Vector3 g1 = new Vector3(p2.x - p1.x, p2.y - p1.y, 0);
		
		float d1 = DistancePointToLine(p3.x, p3.y, p4.x, p4.y, p1.x, p1.y);
		float d2 = DistancePointToLine(p3.x, p3.y, p4.x, p4.y, p2.x, p2.y);
		float d3 = DistancePointToLine(p1.x, p1.y, p2.x, p2.y, p3.x, p3.y);
		float d4 = DistancePointToLine(p1.x, p1.y, p2.x, p2.y, p4.x, p4.y);

		float m = Mathf.Abs(d1) / (Mathf.Abs(d1) + Mathf.Abs(d2));
		
		Vector3 result = new Vector3(p1.x, p1.y, 0);
		result += g1 * m;
		return result;
	}
	
	/// <summary>
	/// For each current subwave, finds the first pts segment that crosses one of eight edges and
	/// returns that crossing raised 2000 in y, or pts[0] unchanged when nothing crosses. Edges are
	/// tested per segment in a fixed order, so the earliest segment wins, then the first edge
	/// within it.
	/// </summary>
	public List<Vector3> GetCurrentAttackersPositions()
	{
		List<Vector3> result = new List<Vector3>();

		Vector3 position = new Vector3();
		
		foreach (SubWave subWave in waves[currentWave].subWaves)
		{
			BSpline bSpline = Splines[subWave.pathId];
			position = bSpline.pts[0];

			// World units per pixel: orthographicSize 384 on a 768-pixel-high screen gives 1, so
			// Screen.width * posScale is the visible world width.
			float posScale = Camera.main.orthographicSize * 2/Screen.height;
			
			float TopY = Camera.main.orthographicSize-90;
			
			float TopMinY = Camera.main.orthographicSize-150;
			float TopMinX = -(Screen.width * posScale)/2 + 50;
			float TopMaxY = Camera.main.orthographicSize-130;
			float TopMaxX = (Screen.width * posScale)/2 - 50;
			
			float BottomMaxX = (Screen.width * posScale)/2 - 130;
			float BottomMinX = -(Screen.width * posScale)/2 + 150;
			
			float leftX = -(Screen.width * posScale)/2 + 50;
			float rightX = (Screen.width * posScale)/2 - 50;
			
			// p1–p2–p3–p6–p5–p4 form a stepped top line, p7–p8 a line near the bottom, and p1–p7
			// and p4–p8 the sides.
			Vector3 p1 = new Vector3(leftX, TopMinY, 0);
			Vector3 p2 = new Vector3(BottomMinX, TopMinY, 0);
			Vector3 p3 = new Vector3(BottomMinX, TopY, 0);
			Vector3 p4 = new Vector3(TopMaxX, TopMaxY, 0);
			Vector3 p5 = new Vector3(BottomMaxX, TopMaxY, 0);
			Vector3 p6 = new Vector3(BottomMaxX, TopY, 0);
			Vector3 p7 = new Vector3(leftX, -Camera.main.orthographicSize+150, 0);
			Vector3 p8 = new Vector3(TopMaxX, -Camera.main.orthographicSize+150, 0);
			
			
			float lastleftX = bSpline.pts[0].x;
			float lastleftY = bSpline.pts[0].y;
			float lastRightX = bSpline.pts[1].x;
			float lastRightY = bSpline.pts[1].y;
			
			// pts must hold at least two entries, because pts[1] is read above.
			for(int i = 0; i < bSpline.pts.Length-1; i++)
		    {
				
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p1, p2))
				{
				    position = SegmentsIntersectionPoint(bSpline.pts[i], bSpline.pts[i+1], p1, p2);
					position.y += 2000;
		            break;
				}
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p2, p3))
				{
					position = SegmentsIntersectionPoint(bSpline.pts[i], bSpline.pts[i+1], p2, p3);
					position.y += 2000;
		            break;
				}
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p3, p6))
				{
					position = SegmentsIntersectionPoint(bSpline.pts[i], bSpline.pts[i+1], p3, p6);
					position.y += 2000;
		            break;
				}
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p6, p5))
				{
					position = SegmentsIntersectionPoint(bSpline.pts[i], bSpline.pts[i+1], p6, p5);
					position.y += 2000;
		            break;
				}
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p5, p4))
				{
					position = SegmentsIntersectionPoint(bSpline.pts[i], bSpline.pts[i+1], p5, p4);
					position.y += 2000;
		            break;
				}
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p7, p8))
				{
					position = SegmentsIntersectionPoint(bSpline.pts[i], bSpline.pts[i+1], p7, p8);
					position.y += 2000;
		            break;
				}
				
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p1, p7))
				{
					position = SegmentsIntersectionPoint(bSpline.pts[i], bSpline.pts[i+1], p1, p7);
					position.y += 2000;
		            break;
				}
				
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p4, p8))
				{
					position = SegmentsIntersectionPoint(bSpline.pts[i], bSpline.pts[i+1], p4, p8);
					position.y += 2000;
		            break;
				}
			}
			result.Add(position);
		}
		return result;
	}
	
	/// <summary>
	/// Runs the same segment search and returns the crossing segment's atan slope in degrees, plus
	/// 180 when x increases; it returns 0 if no segment crosses. A segment from (0,0) to (10,10)
	/// gives 45, then 225. A vertical segment has an infinite slope, which gives ±90.
	/// </summary>
	public List<float> GetCurrentAttackersAngles()
	{
		List<float> result = new List<float>();
		
		Vector3 position = new Vector3();
		
		foreach (SubWave subWave in waves[currentWave].subWaves)
		{
			BSpline bSpline = Splines[subWave.pathId];
			float angle = 0;
			
			float posScale = Camera.main.orthographicSize * 2/Screen.height;
			
			float TopY = Camera.main.orthographicSize-90;
			
			float TopMinY = Camera.main.orthographicSize-150;
			float TopMinX = -(Screen.width * posScale)/2 + 50;
			float TopMaxY = Camera.main.orthographicSize-130;
			float TopMaxX = (Screen.width * posScale)/2 - 50;
			
			float BottomMaxX = (Screen.width * posScale)/2 - 130;
			float BottomMinX = -(Screen.width * posScale)/2 + 150;
			
			float leftX = -(Screen.width * posScale)/2 + 50;
			float rightX = (Screen.width * posScale)/2 - 50;
			
			Vector3 p1 = new Vector3(TopMinX, TopMinY, 0);
			Vector3 p2 = new Vector3(BottomMinX, TopMinY, 0);
			Vector3 p3 = new Vector3(BottomMinX, TopY, 0);
			Vector3 p4 = new Vector3(TopMaxX, TopMaxY, 0);
			Vector3 p5 = new Vector3(BottomMaxX, TopMaxY, 0);
			Vector3 p6 = new Vector3(BottomMaxX, TopY, 0);
			Vector3 p7 = new Vector3(leftX, -Camera.main.orthographicSize+150, 0);
			Vector3 p8 = new Vector3(rightX, -Camera.main.orthographicSize+150, 0);
			
			
			float lastleftX = bSpline.pts[0].x;
			float lastleftY = bSpline.pts[0].y;
			float lastRightX = bSpline.pts[1].x;
			float lastRightY = bSpline.pts[1].y;
			
			for(int i = 0; i < bSpline.pts.Length-1; i++)
		    {
				
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p1, p2))
				{
					float m = (bSpline.pts[i+1].y-bSpline.pts[i].y)/(bSpline.pts[i+1].x-bSpline.pts[i].x);
					angle = (float)System.Math.Atan(m) *180/(float)System.Math.PI;
					if (bSpline.pts[i+1].x > bSpline.pts[i].x)
					{
						angle += 180;
					}
		            break;
				}
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p2, p3))
				{
					float m = (bSpline.pts[i+1].y-bSpline.pts[i].y)/(bSpline.pts[i+1].x-bSpline.pts[i].x);
					angle = (float)System.Math.Atan(m) *180/(float)System.Math.PI;
					if (bSpline.pts[i+1].x > bSpline.pts[i].x)
					{
						angle += 180;
					}
		            break;
				}
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p3, p6))
				{
					float m = (bSpline.pts[i+1].y-bSpline.pts[i].y)/(bSpline.pts[i+1].x-bSpline.pts[i].x);
					angle = (float)System.Math.Atan(m) *180/(float)System.Math.PI;
					if (bSpline.pts[i+1].x > bSpline.pts[i].x)
					{
						angle += 180;
					}
		            break;
				}
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p6, p5))
				{
					float m = (bSpline.pts[i+1].y-bSpline.pts[i].y)/(bSpline.pts[i+1].x-bSpline.pts[i].x);
					angle = (float)System.Math.Atan(m) *180/(float)System.Math.PI;
					if (bSpline.pts[i+1].x > bSpline.pts[i].x)
					{
						angle += 180;
					}
		            break;
				}
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p5, p4))
				{
					float m = (bSpline.pts[i+1].y-bSpline.pts[i].y)/(bSpline.pts[i+1].x-bSpline.pts[i].x);
					angle = (float)System.Math.Atan(m) *180/(float)System.Math.PI;
					if (bSpline.pts[i+1].x > bSpline.pts[i].x)
					{
						angle += 180;
					}
		            break;
				}
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p7, p8))
				{
					float m = (bSpline.pts[i+1].y-bSpline.pts[i].y)/(bSpline.pts[i+1].x-bSpline.pts[i].x);
					angle = (float)System.Math.Atan(m) *180/(float)System.Math.PI;
					if (bSpline.pts[i+1].x > bSpline.pts[i].x)
					{
						angle += 180;
					}
		            break;
				}
				
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p1, p7))
				{
					float m = (bSpline.pts[i+1].y-bSpline.pts[i].y)/(bSpline.pts[i+1].x-bSpline.pts[i].x);
					angle = (float)System.Math.Atan(m) *180/(float)System.Math.PI;
					if (bSpline.pts[i+1].x > bSpline.pts[i].x)
					{
						angle += 180;
					}
		            break;
				}
				
				if (SegmentsIntersects(bSpline.pts[i], bSpline.pts[i+1], p4, p8))
				{
					float m = (bSpline.pts[i+1].y-bSpline.pts[i].y)/(bSpline.pts[i+1].x-bSpline.pts[i].x);
					angle = (float)System.Math.Atan(m) *180/(float)System.Math.PI;
					if (bSpline.pts[i+1].x > bSpline.pts[i].x)
					{
						angle += 180;
					}
		            break;
				}
			}
			result.Add(angle);
		}
		return result;
	}
	
	/// <summary>
	/// Start times of the current subwaves, in the same order as the other per-subwave lists.
	/// </summary>
	public List<float> GetCurrentAttackersTimes()
	{
		List<float> result = new List<float>();
		result.Clear();
		foreach (SubWave subWave in waves[currentWave].subWaves)
		{
			result.Add(subWave.startTime);
		}
		return result;
	}
	
	
    /// <summary>
    /// Sorts attackers by ascending RemainingDistance at most once per frame, so repeated calls in
    /// one frame cost a single sort. Index 0 then holds the smallest remaining distance.
    /// </summary>
    public void UpdateSorting()
    {
        if(Time.frameCount != lastFrameUpdate)
        {
            lastFrameUpdate = Time.frameCount;
            attackers.Sort(delegate(EnemyUnit a, EnemyUnit b) { return a.RemainingDistance().CompareTo(b.RemainingDistance()); });
        }
    }
	
    /// <summary>
    /// Loads a prefab by name from Resources. isGirl picks a variant only for walker and
    /// halfwalker, and any type without its own case gets Soldier. In the spawn path,
    /// NewSubwaveManager then calls Init and TickEventHandler calls AddUnit.
    /// </summary>
    public EnemyUnit CreateUnit(EnemyType enemyType, bool isGirl)
    {
        GameObject go = null;
		
		switch (enemyType)
		{
		case EnemyType.walker:
			string walkerId = isGirl? "DeadGirl" : "Walker";
			go = Instantiate(Resources.Load(walkerId)) as GameObject;  
			break;
		case EnemyType.halfwalker:
			string halfwalkerId = isGirl? "HalfDeadGirl" : "Halfwalker";
		    go = Instantiate(Resources.Load(halfwalkerId)) as GameObject;  
		    break;
		case EnemyType.dogwalker:
		    go = Instantiate(Resources.Load("Dogwalker")) as GameObject;  
		    break;
		case EnemyType.dog:
		    go = Instantiate(Resources.Load("Dog")) as GameObject;  
		    break;    
		case EnemyType.demoman:
		    go = Instantiate(Resources.Load("Demoman")) as GameObject;  
		    break;
		case EnemyType.toxic:
		    go = Instantiate(Resources.Load("Toxic")) as GameObject;  
		    break;    
		case EnemyType.hulk:
		    go = Instantiate(Resources.Load("Hulk")) as GameObject;  
		    break;    
		case EnemyType.phoenix:
		    go = Instantiate(Resources.Load("Phoenix")) as GameObject;  
		    break;    
		case EnemyType.crows:
		    go = Instantiate(Resources.Load("Crows")) as GameObject;  
		    break;    
		case EnemyType.wings:
		    go = Instantiate(Resources.Load("Wings")) as GameObject;  
		    break;    
		case EnemyType.flyingfat:
		    go = Instantiate(Resources.Load("FlyingFat")) as GameObject;  
		    break;    
		default:
		    go = Instantiate(Resources.Load("Soldier")) as GameObject;
		    
			
		    break;        
		}

        var newUnit = go.GetComponent<EnemyUnit>();
		
		newUnit.IsGirl = isGirl;
		return newUnit;
    }

	/// <summary>
	/// Per-type count of units made so far, used for shootability. Init fills it and StartNextWave
	/// does not reset it.
	/// </summary>
	public Dictionary<EnemyType, int> shootPeriod = new Dictionary<EnemyType, int>();
}
