// Stand-in for 2D Toolkit's tk2dSpriteAnimationFrame: one frame of a clip. Nothing is drawn, so a
// frame holds no sprite; only the number of frames counts.
public class tk2dSpriteAnimationFrame
{
}
