/*
 * Asset listing powerup settings. GetPowerup returns an Instantiate copy of the first entry with
 * the requested type, so changes to the copy leave the shared asset untouched; when no entry
 * matches, it logs an error and returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllPowerups : ScriptableObject
{
	public List<PowerupSettings> Powerups;
	
	public PowerupSettings GetPowerup(PowerupType pType)
	{
		foreach (PowerupSettings powerup in Powerups)
		{
			if (powerup.PowerupType == pType)
			{
				PowerupSettings instancedPowerup = Instantiate(powerup);
				return instancedPowerup;
			}
		}
		
		Debug.LogError("Did not find powerup among AllPowerups scriptable object " + pType);
		return null;
	}
	
}
