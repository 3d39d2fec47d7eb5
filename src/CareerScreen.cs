/*
 * Shows one career's title, description and ten positions with their wages, and lets the player
 * take that career. Init picks the career from a name and fills the labels, and the choose button
 * writes the career id to the player. Both paths then call UpdateEmployed, which places the
 * employed marker beside the player's current position or hides it.
 */
using System;
using UnityEngine;

public class CareerScreen : AFUIPanel
{
	[SerializeField]
	protected SpriteText _titleLabel;
	[SerializeField]
	protected SpriteText _descriptionLabel;
	[SerializeField]
	protected SpriteText[] _positionLabels;
	[SerializeField]
	protected SpriteText[] _wageLabels;
	[SerializeField]
	protected SpriteText _employedText;

	private Career _displayedCareer;

	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || btn.enabled == false) return;
		
		switch(btn.name.ToLower())
		{
			case "choosecareerbutton":
				ChangeCareer();
				break;
			default:
				break;
		}
	}

	private void ChangeCareer()
	{
		globalDataModel.Player.CareerId = _displayedCareer.id;
		UpdateEmployed();
	}

	public void Init(string careerType)
	{
		// Names match case-sensitively, as CareerPanel sends them; any other string falls back to
		// the computing career.
		switch(careerType)
		{
			case "Computing":
				_displayedCareer = CareerManager.GetCareerById(eCareerType.computing);
				break;
			case "Art":
				_displayedCareer = CareerManager.GetCareerById(eCareerType.art);
				break;
			case "Fashion":
				_displayedCareer = CareerManager.GetCareerById(eCareerType.fashion);
				break;
			case "Finance":
				_displayedCareer = CareerManager.GetCareerById(eCareerType.finance);
				break;
			case "Jewelry":
				_displayedCareer = CareerManager.GetCareerById(eCareerType.jewelry);
				break;
			case "Writing":
				_displayedCareer = CareerManager.GetCareerById(eCareerType.writing);
				break;
			default:
				_displayedCareer = CareerManager.GetCareerById(eCareerType.computing);
				break;
		}

		UpdateEmployed();

		_titleLabel.Text = _displayedCareer.name;
		_descriptionLabel.Text = _displayedCareer.description.Trim();

		// Positions are numbered 1 to 10 while the label arrays are 0-based, so each array needs
		// at least ten entries.
		for(int i = 1; i <= 10; i++)
		{
			_positionLabels[i-1].Text = _displayedCareer.GetPosition(i).name;
			_wageLabels[i-1].Text = _displayedCareer.GetPosition(i).rate.ToString() + " coins";
		}
	}

	private void UpdateEmployed()
	{
		if(_displayedCareer.id == globalDataModel.Player.CareerId)
		{
			_employedText.Hide(false);
			// Rows are 16.4 units apart, starting at 67.4 for position 1; position 3 gives y =
			// 67.4 - 2 * 16.4 = 34.6.
			_employedText.transform.localPosition = new Vector3(149, 67.4f - (globalDataModel.Player.PositionId-1) * 16.4f, 0);
		}
		else
		{
			_employedText.Hide(true);
		}
	}
}
