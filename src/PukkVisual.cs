/*
 * Dresses the pukk from a customization set. For each slot it clears the node when the set has no
 * item, or places the item and tints it. It then tints the head with the first skin colour.
 */
using UnityEngine;

/// <summary>
/// The pukk's look: one node per customization type, items coloured from the catalogue's palettes.
/// </summary>
public class PukkVisual : MonoBehaviour
{
    [SerializeField] private AllCustomizationItems _allItems;
    [SerializeField] private Transform _helmetNode;
    [SerializeField] private Transform _helmetAttachmentNode;
    [SerializeField] private Transform _eyesNode;
    [SerializeField] private Transform _noseNode;
    [SerializeField] private Transform _mouthNode;
    [SerializeField] private Transform _head;

    public void Set(CharacterCustomizationSet pSet)
    {
        // In CustomizationType order.
        Transform[] nodes = { _helmetNode, _helmetAttachmentNode, _eyesNode, _noseNode, _mouthNode };
        for (int i = 0; i < nodes.Length; i++)
        {
            // The cast pairs each array index with the enum value of the same number, so index 0
            // reads the helmet slot and index 2 the eyes.
            CharacterCustomizationItem item = pSet.GetItem((CustomizationType)i);
            if (item == null)
            {
                Helpers.DestroyCurrentItem(nodes[i]);
                continue;
            }
            GameObject newItem = Helpers.SetItemOnNode(item, nodes[i]);
            // Noses take the skin-and-nose palette, and every other item takes the item palette.
            CharacterCustomizationColors colors = item.Type == CustomizationType.Nose ? _allItems.SkinAndNoseColors : _allItems.ItemColors;
            Helpers.SetColorOnItem(newItem.transform, GetColor(colors, item.DefaultColorIndex));
        }
        Helpers.SetHeadColor(_head, GetColor(_allItems.SkinAndNoseColors, 0));
    }

    private static Color GetColor(CharacterCustomizationColors pColors, int pIndex)
    {
        // Out-of-range indexes fall back to white: -1, or index 5 in a four-colour palette, both
        // give white.
        return pIndex >= 0 && pIndex < pColors.Colors.Count ? pColors.Colors[pIndex] : Color.white;
    }
}
