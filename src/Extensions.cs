/*
 * Random shuffles and picks using UnityEngine.Random, recursive layer setting and an approximate
 * Vector3 comparison.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
	public static void Shuffle<T>(this List<T> pList)
	{
		// Fisher–Yates: each position from the end swaps with one at or before it; the int Range
		// excludes its top, hence i + 1.
		for (int i = pList.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T temp = pList[i];
			pList[i] = pList[j];
			pList[j] = temp;
		}
	}

	public static T RandomItem<T>(this List<T> pList)
	{
		return pList[Random.Range(0, pList.Count)];
	}

	// pSeedOffset varies the seed, so picks made in one loop differ.
	public static T RandomItem<T>(this List<T> pList, int pSeedOffset)
	{
		// The seed adds the offset, milliseconds since level load and a Unity random number,
		// wrapping on overflow.
		System.Random rnd = new System.Random(unchecked(pSeedOffset + (int)(Time.timeSinceLevelLoad * 1000) + Random.Range(0, int.MaxValue)));
		return pList[rnd.Next(pList.Count)];
	}

	public static bool GetRandomBoolean(int pPercent)
	{
		// Range(0, 100) gives 0 to 99, so 30 is true about three times in ten, 0 never and 100
		// always.
		return Random.Range(0, 100) < pPercent;
	}

	public static void SetLayer(this GameObject pObject, int pLayer, bool pChildren)
	{
		pObject.layer = pLayer;
		if (!pChildren) return;
		for (int i = 0; i < pObject.transform.childCount; i++)
		{
			pObject.transform.GetChild(i).gameObject.SetLayer(pLayer, true);
		}
	}

	public static bool Vector3Equal(this Vector3 pA, Vector3 pB)
	{
		const float epsilon = 0.0001f;
		return Mathf.Abs(pA.x - pB.x) < epsilon && Mathf.Abs(pA.y - pB.y) < epsilon && Mathf.Abs(pA.z - pB.z) < epsilon;
	}
}
