// Stand-in for the UI kit's SimpleSprite (a single-image sprite; nothing is drawn).
public class SimpleSprite : SpriteBase
{
}
