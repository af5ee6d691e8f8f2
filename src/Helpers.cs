/*
 * Static helpers for character customization and debugging: they recolor the MatcapComp-shaded
 * materials under an object, swap the one customization item under a node, and spawn marker
 * spheres. Head and non-head renderers are told apart only by whether the renderer's name contains
 * "_Head". SetHeadColor and SetColorOnItem therefore touch disjoint renderers under the same root.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.Purchasing;

public static class Helpers
{
	public static Color GetColorWithSetAlpha(Color pColor, float pAlpha)
	{
		// Color is a struct, so the caller's value is left untouched; red with alpha 0.5 returns
		// (1, 0, 0, 0.5).
		Color newColor = pColor;
		newColor.a = pAlpha;
		return newColor;
	}
	
	public static void SetHeadColor(Transform pTransform, Color pColor)
	{
		// Passing true includes inactive children. Reading materials yields per-renderer material
		// instances, so other users of the shared material keep their color.
		MeshRenderer[] itemMeshRenderers = pTransform.GetComponentsInChildren<MeshRenderer>(true);
		foreach (MeshRenderer itemR in itemMeshRenderers) {
			if (!itemR.name.Contains("_Head"))
				continue;
			foreach (Material itemM in itemR.materials) {
				Shader itemShader = itemM.shader;
				if (itemShader.name.Equals("Custom/MatcapComp")) {
					itemM.SetColor("_DiffuseColor", pColor);
				}
			}
		}
	}
	
	public static void SetColorOnItem(Transform pItemTransform, Color pColor)
	{
		MeshRenderer[] itemMeshRenderers = pItemTransform.GetComponentsInChildren<MeshRenderer>(true);
		foreach (MeshRenderer itemR in itemMeshRenderers) {
			if (itemR.name.Contains("_Head"))
				continue;
			foreach (Material itemM in itemR.materials) {
				Shader itemShader = itemM.shader;
				if (itemShader.name.Equals("Custom/MatcapComp")) {
					itemM.SetColor("_DiffuseColor", pColor);

					// Materials whose _Metal flag is exactly 1 also take the color as their
					// reflection tint.
					if (itemM.GetInt("_Metal") == 1)
					{
						itemM.SetColor("_ReflectionColor", pColor);
					}
				}
			}
		}
	}

	internal static GameObject SetItemOnNode(CharacterCustomizationItem pItemPrefab, Transform pParent)
	{
		// The old item is removed first so only one CharacterCustomizationItem lives under the
		// node; Destroy itself is deferred to the end of the frame.
		DestroyCurrentItem(pParent);
		GameObject newItem = GameObject.Instantiate (pItemPrefab.gameObject);
		newItem.transform.SetParent (pParent);
		// The transform is reset after parenting so the prefab sits exactly on the node.
		newItem.transform.localScale = Vector3.one;
		newItem.transform.localPosition = Vector3.zero;
		newItem.transform.localRotation = Quaternion.identity;
		newItem.SetLayer (pParent.gameObject.layer, true);
		return newItem;
	}

	internal static void DestroyCurrentItem(Transform pParent)
	{
		CharacterCustomizationItem currentItem = pParent.GetComponentInChildren<CharacterCustomizationItem>();
		if (currentItem != null)
			GameObject.Destroy (currentItem.gameObject);
	}

	public static void CreateDebugSphere(Vector3 aPos, Color aColor, float aScale = 0.25f, bool pUseCollider = false)
	{
		GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		sphere.transform.localScale = Vector3.one * aScale;
		sphere.GetComponent<Renderer>().material.color = aColor;
		sphere.transform.position = aPos;
		// The collider stays off by default so the marker doesn't take part in physics or
		// raycasts.
		sphere.GetComponent<Collider>().enabled = pUseCollider;
	}
}
