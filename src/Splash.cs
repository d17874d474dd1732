/*
 * Fades two splash sprites in, holds them, fades them out, then calls the completion callback and
 * destroys its own object. Show starts the sequence, and Click cuts the hold short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;

class Splash : BaseBehaviour
{
    public tk2dSprite splashSprite;
    public tk2dSprite splashSprite1;
    bool skip = false;
    OnCompleteDelegate onComplete;
    float lightingTime = 3f;
    float onOffTime = 1f;

    public delegate void OnCompleteDelegate();

    public void Show(OnCompleteDelegate _onComplete)
    {
        onComplete = _onComplete;
        // Both sprites take splashSprite's colour, so splashSprite1's own tint is replaced, and
        // every later step reads only splashSprite's alpha.
        Color color = splashSprite.color;
        color.a = 0f;
        splashSprite.color = color;
        splashSprite1.color = color;
        StartCoroutine("ShowSplashProcess");
    }

    IEnumerator ShowSplashProcess()
    {
        yield return StartCoroutine(LightOn());
        yield return StartCoroutine(Lighting());
        yield return StartCoroutine(LightOff());
	
        // onComplete is called without a null check, so Show needs a callback.
        onComplete();
        Destroy (this.gameObject);
	
    }

    IEnumerator LightOn()
    {
        while(splashSprite.color.a < 1f)
        {
            Color color = splashSprite.color;
            color.a += Time.deltaTime / onOffTime;

            splashSprite.color = color;
            splashSprite1.color = color;

            yield return null;
        }
    }

    IEnumerator LightOff()
    {
        while(splashSprite.color.a > 0f)
        {
            Color color = splashSprite.color; 
            color.a -= Time.deltaTime / onOffTime;
          
            splashSprite.color = color;
            splashSprite1.color = color;
          
            yield return null;
        }
    }

    IEnumerator Lighting()
    {
        float timer = 0f;
        // With lightingTime 3 the hold lasts about three seconds; a Click during the fade-in ends
        // the hold at once.
        while(timer < lightingTime && !skip) {
            timer += Time.deltaTime;
            yield return null;
        }
    }

    public void Click() {
        skip = true;
    }
}
