/*
 * Closes the rate prompt; Later restarts its counters, while No and Yes turn the prompt off for
 * good.
 */
using UnityEngine;

internal class RateMe : MainWindowScript
{
	
	public void LaterButtonClick ()
	{
		windowController.Close();
		ProfileService.instance.rateMeData.Reset();
	}
	
	
	public void NoButtonClick ()
	{
		windowController.Close();
		ProfileService.instance.rateMeData.Stop();
	}
	
	
	public void YesButtonClick ()
	{
		windowController.Close();
		ProfileService.instance.rateMeData.Stop();
	}
}
