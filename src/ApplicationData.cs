using System.Collections.Generic;
using UnityEngine;

public class ApplicationData
{
	private const string PaymentModelKey = "PaymentModel";
	private const string SeenAdsKey = "SeenAds";
	private const string SeenMessagesKey = "SeenMessages";
	private const string OutroTutorialKey = "OutroTutorialSeen";

	private List<int> _seenMessages = new List<int>();

	public ApplicationData()
	{
		// Seen ids are stored comma-joined, for example "3,7". Parts that don't parse, including
		// the one part of an empty string, are skipped.
		foreach (string id in PlayerPrefs.GetString(SeenMessagesKey, "").Split(','))
		{
			int parsed;
			if (int.TryParse(id, out parsed)) _seenMessages.Add(parsed);
		}
	}

	public PaymentModel GetPaymentModel()
	{
		// This is Free until a model has been stored.
		return (PaymentModel)PlayerPrefs.GetInt(PaymentModelKey, (int)PaymentModel.Free);
	}

	public void SetPaymentModel(PaymentModel pModel)
	{
		PlayerPrefs.SetInt(PaymentModelKey, (int)pModel);
		PlayerPrefs.Save();
	}

	public int GetNumberOfSeenAds()
	{
		return PlayerPrefs.GetInt(SeenAdsKey, 0);
	}

	public void IncrementSeenAds()
	{
		PlayerPrefs.SetInt(SeenAdsKey, GetNumberOfSeenAds() + 1);
		PlayerPrefs.Save();
	}

	public bool HasSeenMessage(int pId)
	{
		return _seenMessages.Contains(pId);
	}

	public void StoreServerMessageID(int pId)
	{
		// Repeated ids are ignored, so the stored list holds each id once.
		if (_seenMessages.Contains(pId)) return;
		_seenMessages.Add(pId);
		PlayerPrefs.SetString(SeenMessagesKey, string.Join(",", _seenMessages));
		PlayerPrefs.Save();
	}

	public bool HasSeenOutroTutorial()
	{
		return PlayerPrefs.GetInt(OutroTutorialKey, 0) == 1;
	}

	public void SetOutroTutorialSeen()
	{
		PlayerPrefs.SetInt(OutroTutorialKey, 1);
		PlayerPrefs.Save();
	}
}
