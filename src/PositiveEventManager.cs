/*
 * The household's good-news events (PositiveEventType, from the Settings XML): an event the
 * household qualifies for pays its benefit ("coins" into the bank, "positives" to every member,
 * value of them) and shows its popup (popUpTitle, popUpDescription). A requirement names an
 * insurance policy the household must hold. The RandomEventManager decides when one comes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PositiveEventManager : System.IDisposable {

	// singleton instance
	public static PositiveEventManager instance;

	private Household _houseHold;

	public PositiveEventManager(Household houseHold)
	{
		_houseHold = houseHold;
		instance = this;
	}

	public void init()
	{
	}

	public void Dispose()
	{
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// True when the household meets every requirement of the event.
	/// </summary>
	public bool meetsRequirements( PositiveEventType positiveEvent )
	{
		if (positiveEvent.requirements == null) {
			return true;
		}
		foreach (string requirement in positiveEvent.requirements) {
			InsuranceType insurance = InsuranceType.getTypeByName( requirement );
			if (insurance == null) {
				Debug.Log("PositiveEventManager - unknown requirement " + requirement + " of " + positiveEvent.name);
				return false;
			}
			if (!_houseHold.hasInsuranceType( insurance )) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The events the household qualifies for now (none before the Settings XML is read).
	/// </summary>
	public List< PositiveEventType > getAvailableEvents()
	{
		List< PositiveEventType > available = new List< PositiveEventType >();
		if (PositiveEventType.allTypes == null) {
			return available;
		}
		foreach (PositiveEventType positiveEvent in PositiveEventType.allTypes) {
			if (positiveEvent.benefit != null && meetsRequirements( positiveEvent )) {
				available.Add( positiveEvent );
			}
		}
		return available;
	}

	/// <summary>
	/// Pays the event's benefit and shows its popup; false (nothing paid) when the household
	/// does not qualify or the benefit is unknown.
	/// </summary>
	public bool triggerEvent( PositiveEventType positiveEvent )
	{
		if (positiveEvent == null || positiveEvent.benefit == null || !meetsRequirements( positiveEvent )) {
			return false;
		}

		if (positiveEvent.benefit == "coins") {
			_houseHold.AddToBankBalance( positiveEvent.value );
		} else if (positiveEvent.benefit == "positives") {
			_houseHold.AddPositives( positiveEvent.value );
		} else {
			Debug.Log("PositiveEventManager - unknown benefit " + positiveEvent.benefit + " of " + positiveEvent.name);
			return false;
		}

		EZGUIController.AddPopup( positiveEvent.title, positiveEvent.description );
		return true;
	}
}
