// Stand-in for the UI kit's AutoSprite (a plain animated sprite, e.g. a text field's caret; nothing is drawn).
public class AutoSprite : AutoSpriteBase
{
}
