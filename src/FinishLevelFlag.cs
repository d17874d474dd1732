/*
 * Shows an end-of-level banner, then opens the result window. Init plays the sound and effect,
 * shows the English or Russian text, starts Show and listens for mouse presses. Show fades the
 * banner in, waits four seconds, then calls Skip, which opens the victory or game-over window
 * according to _isWin and destroys the banner. A mouse press sets skip, which cuts the fade or the
 * wait short.
 */
using System.Collections;
using UnityEngine;

class FinishLevelFlag : BaseBehaviour
{
    public tk2dSprite sprite;
    public tk2dTextMesh textMesh;

    public string SoundName = "mission_completed";
    public string EffectName = "mission_completed";

    /// <summary>
    /// Set by MouseDownHandler and checked every frame by Show during the fade and by WaitCoroutine
    /// during the wait.
    /// </summary>
    bool skip = false;

    public GameObject EngText;
    public GameObject RuText;

    public string saveHeroesText;

    bool _isWin;

    public void Init( bool isWin )
    {
      _isWin = isWin;

      if( !string.IsNullOrEmpty( SoundName ) )
      {
        GameService.instance.soundManager.PlaySound( SoundName );
      }

      if( !string.IsNullOrEmpty( EffectName ) )
      {
        GameService.instance.effectManager.PlayEffect( EffectName );
      }

      EngText.SetActive( LanguageParser.CurrentTranslition() != SystemLanguage.Russian );
      RuText.SetActive( LanguageParser.CurrentTranslition() == SystemLanguage.Russian );

      StartCoroutine( Show() );
      MouseDispatcher.instance.onMouseDown += MouseDownHandler;
    }

    void OnDestroy()
    {
      // Unsubscribes so that presses after the banner is destroyed no longer reach
      // MouseDownHandler.
      MouseDispatcher.instance.onMouseDown -= MouseDownHandler;
    }

    IEnumerator Show()
    {
      while( sprite.color.a < 1f )
      {
        if( skip )
        {
          EarlySkip();
          yield break;
        }

        var color = sprite.color;
        // Alpha rises by 2 per second, so a fade starting from alpha 0 takes about half a second.
        color.a += Time.deltaTime * 2f;
        sprite.color = color;
        textMesh.color = color;
        yield return null;
      }

      // If a press ends the wait early, Skip still runs immediately afterwards.
      yield return StartCoroutine( WaitCoroutine( 4f ) );
      Skip();
      Destroy( gameObject );
    }

    IEnumerator WaitCoroutine( float time )
    {
      var timer = time;

      while( timer > 0f )
      {
        yield return null;
        timer -= Time.deltaTime;

        if( skip )
        {
          break;
        }
      }
    }

    void EarlySkip()
    {
      Skip();
    }

    void Skip()
    {
      // Stopping the coroutines here keeps a press-triggered Skip from being followed by a second
      // one from Show.
      StopAllCoroutines();

      if( _isWin )
      {
        var wpc = WindowManager.instance.OpenWindow( WindowTypes.VictoryWindow );
        Debug.Log( "( wpc.mainWindowScript as VictoryWindow).Init();" );
        ( wpc.mainWindowScript as VictoryWindow ).Init();
      }
      else
      {
        var wpc = WindowManager.instance.OpenWindow( WindowTypes.GameOverWindow );
        Debug.Log( "( wpc.mainWindowScript as GameOverWindow).Init();" );
        ( wpc.mainWindowScript as GameOverWindow ).Init();
      }

      Destroy( gameObject );
    }

    void MouseDownHandler( int i, Vector3 mPos, MouseEventReceiver mouseEventReceiver )
    {
      skip = true;
    }
}
