/*
 * Extension methods that attach a repeating glint to a tk2d button or sprite, plus an alpha
 * setter. Each Blick makes a copy of the renderer's material on the IWShaders/iwBlick shader,
 * works out the glint's start and end offsets and its direction from the current sprite's UVs, and
 * hands the result to a new IWBlickController whose StartScript starts the loop. If the shader is
 * not found, nothing is attached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

static class tk2dSpriteExtends
{
	public static void Blick(this tk2dButton button)
	{
		Material material = new Material(button.renderer.material);
        Shader shader = Shader.Find("IWShaders/iwBlick");
        if(shader != null)
        {
			material.shader = shader;
			material.SetFloat("_BlickBrightness", 0.3f); // brightness
			// For a 512 by 256 texture the factor is 51.2 / 512 = 0.1; IWBlickController also
			// multiplies its per-frame step by this value.
			float factor = 51.2f / Math.Max (material.mainTexture.width, material.mainTexture.height); // background blick line width
			material.SetFloat("_ScaleBlick", factor);
			material.SetTexture("_BlickTex", Resources.Load ("blick_texture") as Texture);
    
			IWBlickController blickAnimation = button.gameObject.AddComponent<IWBlickController>();
			tk2dSpriteDefinition mainSprite = button.GetComponent<tk2dSprite>().GetCurrentSpriteDef();
			// For unflipped sprites, _Rotation is minus 0.55 scaled by the height-to-width ratio.
			// 1.57 is close to pi/2, so tan(1.57 - a) is about the cotangent of a; for a square
			// texture maxAngle stays 0.55 and the divisor tan(1.02) is about 1.63.
			if (mainSprite.flipped == tk2dSpriteDefinition.FlipMode.None)
			{
				float maxAngle = 0.55f;
				float tangens = (float)material.mainTexture.height / material.mainTexture.width;
				
				maxAngle *= tangens;
				blickAnimation.startOffset = (mainSprite.uvs[2].y / (float)Math.Tan (1.57f - maxAngle)) - mainSprite.uvs[2].x + 0.2f;
				blickAnimation.endOffset = (mainSprite.uvs[1].y / (float)Math.Tan (1.57f - maxAngle)) - mainSprite.uvs[1].x;

				if (material.mainTexture.height != material.mainTexture.width)
				{
					blickAnimation.startOffset = blickAnimation.startOffset / tangens;
					blickAnimation.endOffset = blickAnimation.endOffset / tangens;
				}

				material.SetFloat("_Rotation", -maxAngle);
				// A negative speed makes IWBlickController run while the offset is above
				// endOffset, so if startOffset is not above it, the glint ends on its first frame.
				blickAnimation.speed = -2;    
			}
			else
			{
				// Flipped sprites use a fixed 0.47 angle and a positive speed, which raises the
				// offset from startOffset toward endOffset.
				blickAnimation.endOffset = -mainSprite.uvs[1].x * (float) Math.Tan(0.47f) + mainSprite.uvs[1].y;
				blickAnimation.startOffset = -mainSprite.uvs[2].x * (float) Math.Tan(0.47f) + mainSprite.uvs[2].y - 0.1f;
				material.SetFloat("_Rotation", -1.1f);
				blickAnimation.speed = 2;    
			}
    
			blickAnimation.blickMaterial = material;
			blickAnimation.isRepeat = true;
			blickAnimation.blickDelay = 0;
			blickAnimation.StartScript();
        }
	}
	
	/// <summary>
	/// Same steps as the button version, but the material and sprite definition are read from the
	/// sprite itself.
	/// </summary>
	public static void Blick(this tk2dSprite sprite)
	{
		Material material = new Material(sprite.renderer.material);
		
		
		
        Shader shader = Shader.Find("IWShaders/iwBlick");
        if(shader != null)
        {
			
			material.shader = shader;
			material.SetFloat("_BlickBrightness", 0.3f); // brightness
			float factor = 51.2f / Math.Max (material.mainTexture.width, material.mainTexture.height); // background blick line width
			material.SetFloat("_ScaleBlick", factor);
			material.SetTexture("_BlickTex", Resources.Load ("blick_texture") as Texture);
	
			
			IWBlickController blickAnimation = sprite.gameObject.AddComponent<IWBlickController>();
			tk2dSpriteDefinition mainSprite = sprite.GetCurrentSpriteDef();
			if (mainSprite.flipped == tk2dSpriteDefinition.FlipMode.None)
			{
				
	
				
				float maxAngle = 0.55f;
				
				float tangens = (float)material.mainTexture.height / material.mainTexture.width;
				
				maxAngle *= tangens;
				
				blickAnimation.startOffset = (mainSprite.uvs[2].y / (float)Math.Tan (1.57f - maxAngle)) - mainSprite.uvs[2].x + 0.2f;
				blickAnimation.endOffset = (mainSprite.uvs[1].y / (float)Math.Tan (1.57f - maxAngle)) - mainSprite.uvs[1].x;

				if (material.mainTexture.height != material.mainTexture.width)
				{
					blickAnimation.startOffset = blickAnimation.startOffset / tangens;
					blickAnimation.endOffset = blickAnimation.endOffset / tangens;
				}
					
				material.SetFloat("_Rotation", -maxAngle);
				blickAnimation.speed = -2;
				
			}
			else
			{
				blickAnimation.endOffset = -mainSprite.uvs[1].x * (float) Math.Tan(0.47f) + mainSprite.uvs[1].y;
				blickAnimation.startOffset = -mainSprite.uvs[2].x * (float) Math.Tan(0.47f) + mainSprite.uvs[2].y - 0.1f;
				material.SetFloat("_Rotation", -1.1f);
				blickAnimation.speed = 2;
			}
			
			blickAnimation.blickMaterial = material;
			blickAnimation.isRepeat = true;
			blickAnimation.blickDelay = 0;
			blickAnimation.StartScript();
			
        }
	}
	
	public static void Light(this tk2dSprite sprite, List<GameModes> modes, float maxBrightness, float _threshold = 1)
	{
	}
	
	public static void Light(this tk2dSprite sprite, float maxBrightness, float _threshold = 1)
	{
	}

	public static void StopLight(this tk2dSprite sprite)
	{
	}

	public static void SetAlpha(this tk2dSprite sprite, float alpha)
	{
		// The colour is copied, changed and assigned back because color is a property holding a
		// struct value.
		Color color = sprite.color;
		color.a = alpha;
		sprite.color = color;
	}
}
