using UnityEngine;
using System.Collections;

internal class TimeManager : MonoBehaviour
{
	//A delegate is a special function that can be stored and passed
	//in the same manner as variables
	public delegate void TickDelegate(float deltaTime);
	
	//This is the event of type TickDelegate - anything that calls the tick event
	//will call the functions that are stored in the variable tickEvent
	public event TickDelegate tickEvent;
	
	public float LastDeltaTime { get; private set;}
	
	public float _timeScale = 1;
	public float timeScale {
		get{return _timeScale;}
		set{
			// SpeedChanged fires on every assignment, even an unchanged value.
			_timeScale = value;
			
			//Notify all listening objects of SpeedChanged event
			EventDispatcher.instance.FireEvent(EventTypes.SpeedChanged);
		}
	}
	
	//Keep track of time since level start
	private float _currentLevelTime = 0;
	
	void Awake()
	{
		GameService.instance.timeManager = this;
	}
	
	void Update () {
		if(GameService.instance.mode == GameModes.Play) {
			// Scaled frame time, e.g. a 0.02 s frame at timeScale 2 gives 0.04 s.
			LastDeltaTime = Time.deltaTime*timeScale;
			_currentLevelTime += LastDeltaTime;
			
			//This will tick all the functions that are being stored in
			//the delegate tickEvent.  If nothing is being stored,
			//nothing should happen
			if(tickEvent != null) {
				tickEvent(LastDeltaTime);
			}
		}
		else {
			// Zero outside play, so readers of LastDeltaTime see no time passing.
			LastDeltaTime = 0;
		}
	}
	
	public static IEnumerator WaitForGameSeconds(float seconds)
	{
		// Zero or negative seconds ends at once without waiting a frame.
		while(seconds > 0)
		{
			seconds -= GameService.GameDeltaTime();
			yield return null;
		}
	}
}
