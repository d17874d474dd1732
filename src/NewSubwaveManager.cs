/*
 * Spawns the units of one subwave over time and fires one-shot tutorial events for it.
 * NewWaveManager builds one instance when the subwave's start time arrives and then calls
 * TickHandler every tick. Each call may hand back one new unit, made through the wave manager's
 * CreateUnit, splines and shared per-type shootPeriod counters. The constructor uses the current
 * level type and wave index to decide which tutorial events this subwave owes.
 */
using UnityEngine;
using System.Collections.Generic;

class NewSubwaveManager
{
	private static Dictionary<EnemyType, int[]> NewEnemiesTutorial;
	private static int[] FreezeTutorStartParams = new []{2, 2, 18} /*{ {levelType}, {waveIndex}, {startDelay} }*/;
	private static int[] BombingTutorStartParams = new []{3, 2, 15} /*{ {levelType}, {waveIndex}, {startDelay} }*/;
	// One generator for all subwaves: generators made in the same clock tick give the same values.
	private static System.Random rand = new System.Random();
	
	public SubWave subwave;
	public int createdUnits;
	float timeCounter;
	
	float commonTimer;
	
	bool enableCreate = true;
	
	NewWaveManager waveManager;
	
	float tutorialDelay, tutorialDelay1;
	bool isNewEnemySubwave;
	bool isFreezeSubwave;
	bool isBombingSubwave;
	
	bool isBosses;
	float BossesTutorStartDelay = 8;
	
	static NewSubwaveManager()
	{
		Dictionary<EnemyType, int[]> dic = new Dictionary<EnemyType, int[]>();
		
		// dogwalker, toxic, dog, demoman, crows, hulk, wings, phoenix, flyingfat
        //										{levelType}, {waveIndex}, {startDelay}                   Each {} is one level params
		dic.Add(EnemyType.dogwalker,	new [] { 0, 1, 19 }); 
		dic.Add(EnemyType.toxic,		new [] { 1, 2, 14 });
		dic.Add(EnemyType.dog, 			new [] { 2, 5,  7 } );
		dic.Add(EnemyType.demoman,		new [] { 2, 3, 14 });
		dic.Add(EnemyType.crows,		new [] { 3, 3,  7 });
		dic.Add(EnemyType.hulk,			new [] { 4, 2, 15 });    
		// Six values hold two triples, so this type's event can fire on two level and wave pairs;
		// the constructor reads indices 3 to 5 only when Length > 3.
		dic.Add(EnemyType.wings,		new [] { 7, 2,  9, 6, 2, 9} );
		dic.Add(EnemyType.phoenix,		new [] { 8, 1, 15 });
		dic.Add(EnemyType.flyingfat,	new [] { 10, 3, 8 });  
		
		NewEnemiesTutorial = dic;
	}
	
	
	public NewSubwaveManager(NewWaveManager _waveManager, SubWave _subwave)
	{
		subwave = _subwave;
		waveManager = _waveManager;
		
		isBosses = subwave.boss;
		
		if (NewEnemiesTutorial.ContainsKey(subwave.type))
		{
			Debug.Log(subwave.type.ToString());
			Debug.Log(((int)ProfileService.instance.currentLevelData.levelType).ToString());
			Debug.Log(_waveManager.waveIndex.ToString());
			
			if ((NewEnemiesTutorial[subwave.type][0] == (int)ProfileService.instance.currentLevelData.levelType)&
			(NewEnemiesTutorial[subwave.type][1] == _waveManager.waveIndex))
			{
				isNewEnemySubwave = true;
				Debug.Log("isNewEnemySubwave");
				
				tutorialDelay = NewEnemiesTutorial[subwave.type][2];
			}
			
			// When both triples match, this later check wins and its delay replaces the first
			// one's.
			if (NewEnemiesTutorial[subwave.type].Length > 3 && NewEnemiesTutorial[subwave.type][3] == (int)ProfileService.instance.currentLevelData.levelType &&
				NewEnemiesTutorial[subwave.type][4] == _waveManager.waveIndex)
			{
				isNewEnemySubwave = true;
				Debug.Log("isNewEnemySubwave");
				tutorialDelay = NewEnemiesTutorial[subwave.type][5];
			}
		}
		
		// Freeze and bombing tutorials depend only on level and wave, so every subwave started in
		// that wave sets its own flag and fires its own event.
		if (FreezeTutorStartParams[0] == (int)ProfileService.instance.currentLevelData.levelType &&
				FreezeTutorStartParams[1] == _waveManager.waveIndex)
		{
			isFreezeSubwave = true;
		}
		
		if (BombingTutorStartParams[0] == (int)ProfileService.instance.currentLevelData.levelType &&
				BombingTutorStartParams[1] == _waveManager.waveIndex)
		{
			isBombingSubwave = true;
		}
		
	}
	
	

	public bool allCreated
	{
		get
		{
			return !enableCreate;
		}
	}
	
	
	/// <summary>
	/// Returns at most one unit per call, otherwise null. A unit appears when the accumulated time
	/// strictly exceeds subwave.deltaTime, and the excess is dropped on reset: with deltaTime 1 and
	/// ticks of 0.4, a unit comes every third tick, 1.2 seconds apart.
	/// </summary>
	public void TickHandler(float deltaTime, out EnemyUnit enemyUnit)
	{
		enemyUnit = null;
		if (enableCreate)
		{
			
			timeCounter += deltaTime;
			if (timeCounter > subwave.deltaTime)
			{
				enemyUnit = CreateUnit();
				timeCounter = 0;
				createdUnits ++;
				// Checked only after a unit is made, so a count of zero or less still yields one
				// unit.
				if (createdUnits >= subwave.count)
				{
					enableCreate = false;
				}
				
			}
		
			
			// commonTimer counts from this manager's construction. It and the event checks sit
			// inside the enableCreate block, so an event whose delay has not passed by the last
			// unit never fires.
			commonTimer += deltaTime;
			
			if (isNewEnemySubwave && commonTimer >= tutorialDelay)
			{
				isNewEnemySubwave = false;
				
				EventDispatcher.instance.FireEvent(EventTypes.NewEnemyAppear, subwave.type); 
				
				Debug.Log("NewEnemiesTutorial FIRE --------------------------------------------");
			}
			
			if (isFreezeSubwave && commonTimer >= FreezeTutorStartParams[2])
			{
				isFreezeSubwave = false;
				
				EventDispatcher.instance.FireEvent(EventTypes.FreezeTutorStart);
			}
			
			if (isBombingSubwave && commonTimer >= BombingTutorStartParams[2])
			{
				isBombingSubwave = false;
				
				EventDispatcher.instance.FireEvent(EventTypes.BombingTutorStart);
			}
			
			if (isBosses && commonTimer >= BossesTutorStartDelay)
			{
				isBosses = false;
				
				EventDispatcher.instance.FireEvent(EventTypes.BossesAppear);
			}
			
		}
		
		

	}
	
	
	
	/// <summary>
	/// Picks either variant with even odds. Shooting follows the shared per-type counter: with
	/// period 3, counter values 0, 3 and 6 divide evenly, so the 1st, 4th and 7th units of that
	/// type are shootable. The period must be at least 1, because an integer modulo by zero throws.
	/// </summary>
	EnemyUnit CreateUnit()
	{
		bool isGirl = rand.Next(2) == 0;
		
		EnemyUnit unit = waveManager.CreateUnit(subwave.type, isGirl);

		
		unit.gameObject.GetComponent<EnemyUnit>().SetSubwaveStartTime(subwave.startTime);  
		
		int period = (int)GameService.instance.enemyUnitDescriptorCollection.GetDescriptor(subwave.type).shootPeriod;
		bool isShootable = (waveManager.shootPeriod[subwave.type]%period==0);
		waveManager.shootPeriod[subwave.type]++;
		
		unit.Init(subwave, subwave.type, waveManager.Splines[subwave.pathId], isShootable);

		return unit;
	}
}
