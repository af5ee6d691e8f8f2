/*
 * Sends a level_start custom event to Unity Analytics with the level number and the name of the
 * payment model, read at send time.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public class PukkAnalytics
{
	private GameData _gameData;

	public PukkAnalytics(GameData pData)
	{
		_gameData = pData;
	}

	public void SendLevelStartEvent(int pLevel)
	{
		Analytics.CustomEvent("level_start", new Dictionary<string, object>
		{
			{ "level", pLevel },
			{ "payment_model", _gameData.ApplicationData.GetPaymentModel().ToString() }
		});
	}
}
