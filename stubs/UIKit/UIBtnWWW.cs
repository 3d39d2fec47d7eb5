// Stand-in for the UI kit's UIBtnWWW (a button that opens its link on a tap).
using System.Text.RegularExpressions;
using UnityEngine;

public class UIBtnWWW : UIButton
{
	// the link the button opens
	public string urlStr = string.Empty;
	// the headline the button shows after SetText
	public string headlineText = string.Empty;

	// The click handler: it gets the button's pointer events like any input delegate.
	public void SetClick(EZInputDelegate del)
	{
		SetInputDelegate(del);
	}

	public void SetText()
	{
		Text = headlineText;
	}

	public void Show()
	{
		Hide(false);
	}

	// Feed text made plain for a label: character references decoded, tags removed, runs of spaces
	// made one; line breaks are kept only when keepLineBreaks is true.
	public static string FormatText(string text, bool keepLineBreaks)
	{
		if (text == null)
		{
			return string.Empty;
		}
		string s = Regex.Replace(text, "<[^>]*>", string.Empty);
		s = System.Net.WebUtility.HtmlDecode(s);
		s = s.Replace("\r\n", "\n").Replace('\r', '\n').Replace('\t', ' ');
		if (!keepLineBreaks)
		{
			s = s.Replace('\n', ' ');
		}
		s = Regex.Replace(s, " {2,}", " ");
		return s.Trim();
	}

	protected override void DoControlAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && !string.IsNullOrEmpty(urlStr))
		{
			Application.OpenURL(urlStr);
		}
	}
}
