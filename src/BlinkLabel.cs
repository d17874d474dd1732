/*
 * Plays, pauses or hides a blinking label as the game mode changes. It also copies the alpha field
 * into the label's color on frames when that field has changed.
 */
using UnityEngine;
using System.Collections.Generic;

class BlinkLabel : BaseBehaviour
{
	public List<GameModes> enableModes;
	public List<GameModes> disableModes;
	public Animation thisAnimation;
	public GameObject thisGO;
	public tk2dTextMesh label;
	public float alpha;

	private float prevAlpha;
	private float pausedTime;

	void Start()
	{
		EventDispatcher.instance.Subscribe(EventTypes.GameModeChanged, GameModeChangedHandler);

		thisGO.SetActive(false);

		prevAlpha = 0;
		alpha = 0;
		pausedTime = 0;
	}

	void GameModeChangedHandler()
	{
		if(enableModes.Contains(GameService.instance.mode)) {
			if(!thisAnimation.isPlaying) {
				thisGO.SetActive(true);
				thisAnimation.Play();
				thisAnimation["BlinkLabel"].time = pausedTime;
			}
		} else if(disableModes.Contains(GameService.instance.mode)) {
			// pausedTime is kept, so a later enable mode resumes from the last pause rather than
			// from zero.
			thisAnimation.Stop();
			thisGO.SetActive(false);
		} else {
			// In any other mode the clip is paused. Its time is saved before Stop and written back
			// after, and reused when an enable mode resumes play.
			pausedTime = thisAnimation["BlinkLabel"].time;
			thisAnimation.Stop();
			thisAnimation["BlinkLabel"].time = pausedTime;
		}
	}
	
	void Update()
	{
		if(prevAlpha != alpha)
		{
			prevAlpha = alpha;
			Color c = label.color;
			c.a = alpha;
			label.color = c;
		}
	}
}
