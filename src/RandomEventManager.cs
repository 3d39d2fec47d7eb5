/*
 * Brings the household a good-news event now and then: a timer ("RandomEventTimer", part of the
 * house's level) waits a random time between the disaster intervals of the Settings, then the
 * household's PositiveEventManager pays one event picked at random from those the household
 * qualifies for. No event comes while a mini-game is played; the timer then starts again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomEventManager {

	private Timer eventTimer;
	private GlobalDataModel globalDataModel;

	public void init()
	{
		globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent< GlobalDataModel >();

		GameObject g = new GameObject("RandomEventTimer");
		eventTimer = (Timer) g.AddComponent( typeof(Timer) );
		eventTimer.call = new BraveBexUtils.Action< Timer >( eventCheckHandler );

		startTimer();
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
	/// Pays one event the household qualifies for, picked at random; none comes while a mini-game
	/// is on, or when the household qualifies for none.
	/// </summary>
	private void causeRandomEvent()
	{
		if (EZGUIController.minigameActive) {
			return;
		}

		PositiveEventManager positives = globalDataModel.houseHold.positiveEventManager;
		if (positives == null) {
			return;
		}

		List< PositiveEventType > available = positives.getAvailableEvents();
		if (available.Count == 0) {
			return;
		}

		PositiveEventType positiveEvent = available[ Random.Range( 0, available.Count ) ];
		positives.triggerEvent( positiveEvent );
	}
}
