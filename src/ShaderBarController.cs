/*
 * Feeds a bar shader its _Cutoff value and the current sprite's UV corners, read from its tk2d
 * sprite definition.
 */
using UnityEngine;


internal class ShaderBarController : BaseBehaviour
{
    /// <summary>
    /// Starting at -1 means the first assignment of any other value reaches the material.
    /// </summary>
    private float _value = -1f;

    public float Value
    {
        get { return _value; }
        set
        {
            if(_value != value)
            {
                _value = value;
                cachedRenderer.material.SetFloat("_Cutoff", value);
            }
        }
    }

    void Start()
    {
        SetParams();
    }

    public void SetParams()
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        tk2dSpriteDefinition spriteDef = sprite.Collection.spriteDefinitions[sprite.spriteId];
        // For circle shaders the centre is the midpoint of UV corners 0 and 3; for example, (0.2,
        // 0.4) and (0.6, 0.8) give (0.4, 0.6). The third component is 1 when corners 0 and 1 share
        // an x.
        if(renderer.material.shader.name.Contains("Circle"))
        {
            float centerX = (spriteDef.uvs[0].x + spriteDef.uvs[3].x)/2f;
            float centerY = (spriteDef.uvs[0].y + spriteDef.uvs[3].y)/2f;
            bool rightDirection = spriteDef.uvs[1].x == spriteDef.uvs[0].x;
            renderer.material.SetVector("_Params", new Vector4(centerX, centerY, rightDirection ? 1 : 0, 0));
        }
        else
        {
            renderer.material.SetVector("_LeftBottomRightTop", 
                new Vector4(
                    spriteDef.uvs[0].x,
                    spriteDef.uvs[0].y,
                    spriteDef.uvs[3].x,
                    spriteDef.uvs[3].y
                    ));
        }
        
    }
}
