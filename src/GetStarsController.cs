/*
 * Keeps the star balance label current while the window is open. On open it subscribes to star
 * changes and fills the label at once from the profile's count; on close or destroy it
 * unsubscribes. Of the button handlers, only the tournament one does anything.
 */
using UnityEngine;

/// <summary>
/// добывает звязды
/// </summary>
internal class GetStarsController : MainWindowScript
{
    #region Serialized variables
    public tk2dTextMesh balanse;
    #endregion 

    #region Lifecycle

    protected override void OnChangeStateHandler(bool isOpened, bool isShown)
    {
        if (isOpened)
        {
            CommonEvents.StarsMoneyChanged += this.StarsCountChanedHandler;
            StarsCountChanedHandler(ProfileService.instance.commonData.stars);
        }
        else
        {
            CommonEvents.StarsMoneyChanged -= this.StarsCountChanedHandler;
        }
    }

    void OnDestroy()
    {
        // Running the close branch here drops the subscription even if the window is destroyed
        // while open; removing a handler that was never added has no effect.
        OnChangeStateHandler(false, false);
    }

    private void StarsCountChanedHandler(int currentStars)
    {
        balanse.text = "©" + " " + currentStars;
    }
    #endregion

    #region Button Handlers

    public void Init()
    {
    }

    public void MoreGamesButtonClick()
    {
       
    }

    public void TournamentButtonClick()
    {
        GameService.instance.mainWorkflow.FromLevelToTourn();
    }

    public void TwitterButtonClick()
    {
    }

    public void FacebookButtonClick()
    {
    }

    public void FriendButtonClick()
    {        
    }

    public void SubscribeButtonClick()
    {        
    }
    #endregion

}
