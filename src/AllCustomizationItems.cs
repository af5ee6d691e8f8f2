/*
 * Asset grouping the five customization item catalogs (helmets, helmet attachments, eyes, noses,
 * mouths) with an item color palette and a skin-and-nose palette.
 */
using UnityEngine;

public class AllCustomizationItems : ScriptableObject
{
	[Header("Assets")] 
	public CharacterCustomizationItems AllHelmets;
	public CharacterCustomizationItems AllHelmetAttachments;
	public CharacterCustomizationItems AllEyes;
	public CharacterCustomizationItems AllNoses;
	public CharacterCustomizationItems AllMouths;
		
	public CharacterCustomizationColors ItemColors; 
	public CharacterCustomizationColors SkinAndNoseColors; 
}
