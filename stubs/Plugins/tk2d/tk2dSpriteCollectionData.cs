// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: the sprites of one atlas, by id. The atlas
// art is not here; a collection holds only the definitions given to it.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public bool premultipliedAlpha;
}
