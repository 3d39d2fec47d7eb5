// Stand-in for the UI kit's PackedSprite (an animated sprite from a packed atlas; nothing is drawn).
public class PackedSprite : AutoSpriteBase
{
}
