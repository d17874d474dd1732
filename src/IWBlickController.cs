/*
 * Plays a moving glint across a mesh by swapping in a glint material and sliding its _OffsetBlickX
 * value each frame, then restoring the original shared material. StartScript caches the renderer
 * and launches a loop that replays the glint after blickDelay while isRepeat is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("IWUI/IWBlickController")]
public class IWBlickController : MonoBehaviour {
	
	public bool isRepeat = false;
	public Material blickMaterial;
	private Material sharedMaterial;
	private MeshRenderer mRenderer;
	public bool isPlaying = false;
	
	public float blickDelay = 1.0f;
	public float speed = 1.0f;
	private float offsetScale = 1.0f;
	public float startOffset = 1.5f;
	public float endOffset = 1.5f;
	
	void Start(){
		
		tk2dSpriteDefinition currentSprite = GetComponent<tk2dSprite>().GetCurrentSpriteDef();
		sStart();
	}
	
	void sStart() {
		
		mRenderer = GetComponent<MeshRenderer>();
		sharedMaterial = mRenderer.sharedMaterial;
	}
	
	/// <summary>
	/// Caches the renderer itself because it can be called right after AddComponent, before Start
	/// has run; the loop coroutine is started only while the object is active in the hierarchy.
	/// </summary>
	public void StartScript(){
		
		sStart();
		if (gameObject.activeInHierarchy) 
		{
			StartCoroutine( BlickAnimationController());
		}
	}
	
	public void PlayBlick() {
		
		if (isPlaying) {
			
			return;
		}
		
		mRenderer.material = blickMaterial;
		mRenderer.material.mainTexture = sharedMaterial.mainTexture;
		
		
		float scaleFactor = mRenderer.material.GetFloat("_ScaleBlick");
	
		offsetScale = (0.5f - 0.005f * (scaleFactor / 0.01f)) * -1;
		
	
		StartCoroutine(BlickAnimation(startOffset, endOffset, scaleFactor));
	}
	
	/// <summary>
	/// isPlaying is set before the first yield, so a second PlayBlick in the same frame returns
	/// early. With speed -2, scaleFactor 0.1 and a 0.02 s frame, the offset drops by 0.004 per
	/// frame until it passes endX.
	/// </summary>
	IEnumerator BlickAnimation(float startX, float endX, float scaleFactor) {
		
		isPlaying = true;		
		float nextOffset = startX;
		
		while(speed > 0 ?  nextOffset < endX : nextOffset > endX){
			mRenderer.material.SetFloat("_OffsetBlickX", nextOffset);
			nextOffset += (speed * Time.deltaTime* scaleFactor);
			
			yield return null;
		}
		EndAnimationPlay();
		isPlaying = false;
		yield return null;
	}
	IEnumerator BlickAnimationController(){
		
		while (true) 
		{
			if (isRepeat && !isPlaying)
			{
				
				yield return new WaitForSeconds(blickDelay);
				PlayBlick();
			}
			else
			{
				yield return new WaitForSeconds(1);
			}
		}
	}
		
	public void EndAnimationPlay(){
		
		// Reading material during the glint made a copy of blickMaterial; it is destroyed once the
		// shared material is back.
		Material blickInstance = mRenderer.sharedMaterial;
		mRenderer.sharedMaterial = sharedMaterial;			
		if (blickInstance != blickMaterial && blickInstance != sharedMaterial)
			Destroy(blickInstance);
	}
}
