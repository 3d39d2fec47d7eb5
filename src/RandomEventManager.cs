/*
 * Brings the household a good-news event now and then: a timer ("RandomEventTimer", part of the
 * house's level) waits a random time between the disaster intervals of the Settings, then the
 * household's PositiveEventManager pays one event picked at random from those the household
 * qualifies for. No event comes while a mini-game is played; the timer then starts again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomEventManager : System.IDisposable {

	// singleton instance
	public static RandomEventManager instance;

	private Timer eventTimer;
	private GlobalDataModel globalDataModel;

	public RandomEventManager()
	{
		instance = this;
	}

	public void init()
	{
		globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent< GlobalDataModel >();

		GameObject g = new GameObject("RandomEventTimer");
		eventTimer = (Timer) g.AddComponent( typeof(Timer) );
		eventTimer.call = new BraveBexUtils.Action< Timer >( eventCheckHandler );

		startTimer();
	}

	public void Dispose()
	{
		if (instance == this) {
			instance = null;
		}
	}

	private void startTimer()
	{
		eventTimer.stop();
		eventTimer.reset();

		int timeInterval = Settings.MAX_DISASTER_INTERVAL - Settings.MIN_DISASTER_INTERVAL;
		eventTimer.delay = ( (Random.value*timeInterval + Settings.MIN_DISASTER_INTERVAL)/1000 );
		eventTimer.start();
	}

	private void eventCheckHandler( Timer timer )
	{
		causeRandomEvent();
		startTimer();
	}

	/// <summary>
	/// Pays one event the household qualifies for, picked at random; the event, or null when
	/// none comes (a mini-game is on, or the household qualifies for none).
	/// </summary>
	public PositiveEventType causeRandomEvent()
	{
		if (EZGUIController.minigameActive) {
			return null;
		}

		PositiveEventManager positives = globalDataModel.houseHold.positiveEventManager;
		if (positives == null) {
			return null;
		}

		List< PositiveEventType > available = positives.getAvailableEvents();
		if (available.Count == 0) {
			return null;
		}

		PositiveEventType positiveEvent = available[ Random.Range( 0, available.Count ) ];
		positives.triggerEvent( positiveEvent );
		return positiveEvent;
	}
}
