/*
 * Builds fixtures for the rule tests: customization items on new GameObjects, catalogues holding
 * them, a full set of five catalogues, and game components with their serialized references filled
 * in. Item feeds Items, which feeds Catalogue and All. Make calls itself for fields of component
 * type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Catalogues and scene objects that the rule tests build.
/// </summary>
static class TestObjects
{
    public static CharacterCustomizationItem Item(CustomizationType pType, int pId)
    {
        CharacterCustomizationItem item = new GameObject().AddComponent<CharacterCustomizationItem>();
        item.Type = pType;
        item.Id = pId;
        return item;
    }

    public static List<CharacterCustomizationItem> Items(CustomizationType pType, params int[] pIds)
    {
        // ConvertAll keeps the order of pIds, and no ids gives an empty list.
        return new List<int>(pIds).ConvertAll(id => Item(pType, id));
    }

    public static CharacterCustomizationItems Catalogue(params CharacterCustomizationItem[] pItems)
    {
        CharacterCustomizationItems items = ScriptableObject.CreateInstance<CharacterCustomizationItems>();
        items.Entries = new List<CharacterCustomizationItem>(pItems);
        return items;
    }

    // Every catalogue holds ids 1 to 3.
    public static AllCustomizationItems All()
    {
        AllCustomizationItems all = ScriptableObject.CreateInstance<AllCustomizationItems>();
        all.AllHelmets = Catalogue(Items(CustomizationType.Helmet, 1, 2, 3).ToArray());
        all.AllHelmetAttachments = Catalogue(Items(CustomizationType.HelmetAttachment, 1, 2, 3).ToArray());
        all.AllEyes = Catalogue(Items(CustomizationType.Eyes, 1, 2, 3).ToArray());
        all.AllNoses = Catalogue(Items(CustomizationType.Nose, 1, 2, 3).ToArray());
        all.AllMouths = Catalogue(Items(CustomizationType.Mouth, 1, 2, 3).ToArray());
        return all;
    }

    public static T Make<T>() where T : Component
    {
        return (T)Make(typeof(T));
    }

    /// <summary>
    /// A game component whose empty serialized references get new objects (and empty lists), as a
    /// scene would hold them; it wakes once they are set.
    /// </summary>
    public static Component Make(Type pType)
    {
        GameObject go = new GameObject(pType.Name);
        // The object stays inactive while the component is added, so it does not wake until the
        // fields below are set.
        go.SetActive(false);
        Component component = go.AddComponent(pType);
        // Walks from pType up its base types while they sit in GameData's assembly, so engine base
        // classes are skipped, and DeclaredOnly reads each level's own fields once.
        for (Type type = pType; type.Assembly == typeof(GameData).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type t = field.FieldType;
                // Only private fields marked SerializeField that are still null get a value, so
                // public fields are left as they are.
                if (field.GetValue(component) != null || !field.IsDefined(typeof(SerializeField))) continue;
                if (t == typeof(GameObject)) field.SetValue(component, new GameObject());
                else if (t == typeof(Transform)) field.SetValue(component, new GameObject().transform);
                else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) field.SetValue(component, Make(t));
                else if (t.IsGenericType) field.SetValue(component, Activator.CreateInstance(t));
            }
        }
        // Activating now wakes the component with its references in place.
        go.SetActive(true);
        return component;
    }
}
