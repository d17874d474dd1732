// Stand-in for 2D Toolkit's tk2dTiledSprite: a sprite repeated over an area; see tk2dBaseSprite.
public class tk2dTiledSprite : tk2dBaseSprite
{
}
