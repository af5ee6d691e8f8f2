/*
 * Asset holding the list of wall entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class Walls: ScriptableObject
{
	public List<Wall> Entries;
}
