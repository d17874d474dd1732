/*
 * Shows a wave number that stays hidden for a short delay, then grows from a fifth of its size and
 * fades out before destroying itself.
 */
using System.Collections;
using UnityEngine;

internal class NextWaveIndexLabel : BaseBehaviour
{
    public Transform labelTransform;
    public tk2dTextMesh label;
    
    public float waveIndexTimeDelay = 0.5f;
    /// <summary>
    /// A positive value means the delay is running, and -1 means idle. Init starts it at 0.01 so
    /// the positive check in Update passes.
    /// </summary>
    public float waveIndexTimer = -1;
    
    
    public void Init(int index){
        label.text = index.ToString();
        labelTransform.localScale = new Vector3(0.2f, 0.2f, 1);
        waveIndexTimer = 0.01f;
        renderer.enabled = false;
    }
    
    public void Update(){
        if(waveIndexTimer > 0){
            // The delay uses scaled time, so a paused game holds the label hidden.
            waveIndexTimer += Time.deltaTime;
            if(waveIndexTimer > waveIndexTimeDelay){
                StartCoroutine("Dissolve");
                waveIndexTimer = -1;
                renderer.enabled = true;
            }
        }
    }
    
    
    IEnumerator Dissolve(){
        while(labelTransform.localScale.x < 1){
            // Growth uses unscaled time, going from 0.2 to 1 in about 0.8 seconds. After that, the
            // alpha falls by 1 per second while the label keeps growing.
            labelTransform.localScale += new Vector3(Time.unscaledDeltaTime,Time.unscaledDeltaTime,  0);
            yield return null;
        }
        
        while(label.color.a > 0){
            labelTransform.localScale += new Vector3(Time.unscaledDeltaTime,Time.unscaledDeltaTime,  0);
            label.color -= new Color(0,0,0,Time.unscaledDeltaTime);
            yield return null;
        }
        DestroyObject(gameObject);
    }
    
}
