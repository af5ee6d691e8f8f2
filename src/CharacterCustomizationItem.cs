/*
 * Component describing a customization item: type, id, unlock code, default color and menu display
 * placement.
 */
using UnityEngine;

public class CharacterCustomizationItem : MonoBehaviour
{
	public CustomizationType Type;
	public int Id;
	public string UnlockCode;
	public int DefaultColorIndex;
	
	public bool IsEmptyAsset = false;
	
	[Header("Menu settings")]
	public float MenuOffset;
	public Vector3 MenuRotation;
	public float MenuScale = 1;
}
