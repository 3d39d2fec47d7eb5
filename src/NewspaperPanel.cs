using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Globalization;
using UnityEngine;

/// Panel showing the daily newspaper with today's date and the headlines read from an RSS feed
public class NewspaperPanel : AFUIPanel
{
	public SpriteText dateSprite = null;
	private static string url { get { return Settings.NEWS_FEED_URL; } }
	
	public UIBtnWWW[] headlines = new UIBtnWWW[5];

	public override void Init()
	{
		base.Init();

		if (Camera.main.aspect < 1.4f)
		{
			this.transform.localScale *= 0.9f;
		}
		
		if (this.dateSprite != null)
		{
			DateTime now = System.DateTime.Now.ToUniversalTime();

			this.dateSprite.Text = now.ToString("D", CultureInfo.CreateSpecificCulture("en-US"));
		}

		StartCoroutine(ReadRSSFeed());

		OCTrackingSingleton.PageView("MS:iBraveBex:Instructions");
	}

	override protected void ButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) 
		{
			return;
		}

		UIButton target = (ptr.targetObj as UIButton);

		if(target == null || !target.enabled)
		{
			return;
		}

		switch (target.name.ToLower())
		{
		case "donebutton":
			OnDoneButtonPressed();
			break;
		default:
			break;
		}
	}


	private void OnDoneButtonPressed()
	{
		UIPanelManager.instance.Dismiss();

		if (globalDataModel.SeenNewspaperOnce == false)
		{
			UIPanelManager.instance.BringIn("QuestsPanel");
		}
		globalDataModel.SeenNewspaperOnce = true;
	}

	/// <summary>
	/// A headline was touched; its button opens the article's link itself.
	/// </summary>
	private void onNewsSelect(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Debug.Log("News article selected: " + (ptr.targetObj as UIBtnWWW).urlStr);
		}
	}

	/// <summary>
	/// reads in the rss feed and fills the headline buttons with its items
	/// </summary>
	IEnumerator ReadRSSFeed()
	{
		WWW rssWww = new WWW(url);
		yield return rssWww;
		if (rssWww.error != null)
		{
			yield break;
		}
		//define reader.
		XMLReader reader = new XMLReader();
		//define root node.
		XMLNode root = reader.read(rssWww.text);
		//define new path instance.
		XPath path = new XPath();
		//define node collection
		XMLNodeList channels = path.parse(root, "rss/channel");
		//the channel's children, its items among them.
		XMLNodeList itemList = channels[0].children;
		//item nav renderer.
		UIGridContainer navGrid = transform.Find("Articles").GetComponent<UIGridContainer>();
		if (navGrid)
		{
			//put each item into the next headline button, while there are buttons left.
			int count = 0;
			foreach(XMLNode childNode in itemList)
			{
				if(childNode.name == "item" && count < headlines.Length)
				{
					UIBtnWWW itemButton = headlines[count];
					if (itemButton)
					{
						itemButton.controlIsEnabled = true;
						itemButton.SetClick(this.onNewsSelect);
						itemButton.urlStr = childNode["link"].innerText;
						string[] titleSplit = UIBtnWWW.FormatText(childNode["title"].innerText,false).Split(':');
						if (titleSplit.Length > 0)
						{
							itemButton.headlineText = titleSplit[0];
						}
						itemButton.SetText();
						itemButton.Show();
					}
					count++;
				}
			}
		}
	}
}
