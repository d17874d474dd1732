/*
 * Fades a shop tab's sprites and text meshes in or out and swaps between its active and passive
 * tab objects. Click tells the controller first, then clicks the icon. Show and Hide each stop any
 * running fade before starting their own coroutine, so only one fade runs at a time. Close makes
 * everything transparent at once. Element clicks are passed on to the controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class ShopTab : BaseBehaviour
{
    public ShopTabsController controller;
	
	public ShopBuyElement icon;
	public GameObject content;
	
	public GameObject activeTab;
	public GameObject passiveTab;

	public List<tk2dBaseSprite> sprites = new List<tk2dBaseSprite>();
	public List<tk2dTextMesh> textMeshes = new List<tk2dTextMesh>();
	public List<ShopBuyElement> elements = new List<ShopBuyElement>();

	/// <summary>
	/// Fade progress from 0 to 1, shared by both coroutines and Close. It starts at 1, so a Show
	/// before any Hide or Close skips the fade loop and only swaps the tab objects.
	/// </summary>
	private float alpha = 1;
	
	#region Public methods
	public void Click()
	{
		controller.TabClicked(this);
		icon.Click();
	}

	public void Show()
	{
		// Stopping first keeps an unfinished hide from fighting this show over the same colors.
		StopAllCoroutines();
		StartCoroutine("ShowProcess");

		CustomShow();
	}
	/// <summary>
	/// Hook for subclasses, run right after the fade coroutine starts.
	/// </summary>
	public virtual void CustomShow()
	{
	}

	public void Hide()
	{
		StopAllCoroutines();
		StartCoroutine("HideProcess");
	}

	/// <summary>
	/// The instant version of Hide: alpha drops straight to 0, so a later Show fades in from fully
	/// transparent.
	/// </summary>
	public void Close()
	{
		activeTab.SetActive(false);
		passiveTab.SetActive(true);
		
		StopAllCoroutines();
		
		content.SetActive(false);
		foreach(tk2dBaseSprite sprite in sprites)
		{
            if (sprite != null)
            {
                Color color = sprite.color;
                color.a = 0;
                sprite.color = color;
            }
            else
            {
                Debug.Log("There is a null sprite in ShopTabs");
            }
		}
		foreach(tk2dTextMesh textMesh in textMeshes)
		{
			Color color = textMesh.color;
			color.a = 0;
			textMesh.color = color;
			
			textMesh.Commit();
		}
		
		alpha = 0;
	}

	public virtual void BonusElementClicked(ShopBonusElement clickedElement)
	{
		controller.BonusElementClicked(clickedElement);
	}

	public void UpgradeElementClicked(ShopUpgradeElement clickedElement)
	{
		controller.UpgradeElementClicked(clickedElement);
	}

	public void CastleElementClicked(ShopCastleElement clickedElement)
	{
		controller.CastleElementClicked(clickedElement);
    }
    #endregion

    #region Coroutines
    IEnumerator ShowProcess()
    {
        activeTab.SetActive(true);
        passiveTab.SetActive(false);

        // Time.deltaTime is read once, so every frame adds the same amount: a showHideTime of 0.5
        // and a deltaTime of 0.02 give a step of 2 and 0.04 per frame, about 25 frames from 0 to
        // 1.
        float step = 1.0f / controller.showHideTime;
        float deltaTime = Time.deltaTime;

        content.SetActive(true);

        while (alpha < 1)
        {
            foreach (tk2dBaseSprite sprite in sprites)
            {
                Color color = sprite.color;
                color.a += step * deltaTime;
                sprite.color = color;
            }
			
			foreach (tk2dTextMesh textMesh in textMeshes)
			{
				Color color = textMesh.color;
				
				color.a += step * deltaTime;
				textMesh.color = color;

				textMesh.Commit();
			}

			alpha += step * deltaTime;
            yield return null;
        }
    }

	IEnumerator HideProcess()
	{
		activeTab.SetActive(false);
		passiveTab.SetActive(true);
		
		float step = 1.0f / controller.showHideTime;
		float deltaTime = Time.deltaTime;
		
		while(alpha > 0)
		{
			foreach(tk2dBaseSprite sprite in sprites)
			{
				Color color = sprite.color;
				
				color.a -= step * deltaTime;
				sprite.color = color;
			}
			
			foreach(tk2dTextMesh textMesh in textMeshes)
			{
				Color color = textMesh.color;
				
				color.a -= step * deltaTime;
				textMesh.color = color;
				
				textMesh.Commit();
			}
			
			alpha -= step * deltaTime;
			yield return null;
		}
		
		// Runs only after the fade finishes. A Show that interrupts the hide stops this coroutine,
		// so the content stays active.
		content.SetActive(false);
	}
    #endregion
}
