/*
 * Base window panel that opens and closes by activating its GameObject, pauses the game while
 * open, and reports each state change to subscribers and to WindowManager.
 */
using UnityEngine;
using System;

internal class WindowPanelController : BaseBehaviour
{
	public delegate void ChangeWindowStateDelegate(bool isOpened, bool isShown);

	public MainWindowScript mainWindowScript;

	protected bool isOpened;

	protected bool isShown;

	public bool CanBeClosedBuyBack;

	public event ChangeWindowStateDelegate onChangeState;

	public bool IsOpened
	{
		get
		{
			return isOpened;
		}
	}

	public virtual void BeforeOpen()
	{

	}

	public void Open()
	{
		// Listeners get two notifications: one from Show with isOpened still false, then one with
		// both true; AfterOpen runs last.
		BeforeOpen();
		Show();
		isOpened = true;
		if (onChangeState!=null)
		{
			onChangeState(isOpened,isShown);
		}
		AfterOpen();
	}

	public virtual void AfterOpen()
	{
	    GameService.instance.WindowPause();
	}

	public void LateUpdate()
	{
		if (WindowManager.instance.TopWindow == this) {
			WindowManager.instance.SetPositions ();
		}
		// Escape closes only the topmost window, and only when CanBeClosedBuyBack is set.
		if (CanBeClosedBuyBack && Input.GetKeyUp (KeyCode.Escape)) {
			if (WindowManager.instance.TopWindow == this)
				Close ();
		}
	}

	public void Close()
	{
		// Hide reports isOpened still true; the second call reports both false before play resumes
		// and the manager is told.
		Hide();
		isOpened = false;
		if (onChangeState != null)
		{
			onChangeState(isOpened, isShown);
		}
		AfterClose();
		WindowManager.instance.OnWindowClosed(this);
	}

	private void OnDestroy()
	{
		if (WindowManager.HaveInstance())
		{
			WindowManager.instance.OnWindowClosed(this);
		}
	}

	public virtual void AfterClose()
	{
	    GameService.instance.Play();
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
		isShown = true;
		if (onChangeState != null)
		{
			onChangeState(isOpened, isShown);
		}
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
		isShown = false;
		if (onChangeState != null)
		{
			onChangeState(isOpened, isShown);
		}
	}

	public void Subscribe(ChangeWindowStateDelegate del)
	{
		// Skips a delegate already in the list (same method and target), so one listener is never
		// called twice.
		if (onChangeState!=null)
		{
			foreach (var tempDelegate in onChangeState.GetInvocationList())
			{
				if (tempDelegate.Equals(del))
				{
					return;
				}    
			}
			onChangeState += del;
		} else
		{
			onChangeState += del;
		}
	}

}
