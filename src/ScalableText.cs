using UnityEngine;

[AddComponentMenu("MelreTor/ScalableText")]
public class ScalableText : SpriteText 
{
	private bool resizing = false;

	public float maxCharacterSize = 1;

	protected override void DoSingleLineTruncation()
	{
		if( maxWidth > 0 )
		{
			float pixelWidth = spriteFont.GetWidth(displaySB, 0, displaySB.Length - 1) * worldUnitsPerTexel * characterSpacing;
			float textWidth = maxWidthInPixels ? maxWidth * worldUnitsPerScreenPixel : maxWidth;
			
			if (!resizing)
			{
				if (pixelWidth > textWidth || (maxCharacterSize > characterSize && pixelWidth < textWidth))	//It has to be bigger. or it's smaller but it can be bigger, and it's smaller than the area we want
				{
					resizing = true;
					SetCharacterSize(characterSize * textWidth / pixelWidth); //Makes the string the right size for the box
					if(characterSize > maxCharacterSize)														//But if it would be too big...
					{
						SetCharacterSize(maxCharacterSize);													// Make it its maximum size.
					}
					resizing = false;
				}
			}
		}
			
		
		if( password )
		{
			for( int i = 0; i < displaySB.Length; i++ )
			{
				displaySB[i] = maskingCharacter[0];
			}
		}
	}
}
