/*
 * Asset holding a list of colors, used for the customization palettes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterCustomizationColors : ScriptableObject
{
	public List<Color> Colors;
}
