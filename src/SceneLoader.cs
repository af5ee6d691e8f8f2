using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads its scenes additively, one after the other; OnAllScenesLoaded comes one frame after the
/// last, so every Start in them has run.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    [SerializeField] private List<string> _scenes;

    public Action OnAllScenesLoaded;

    private IEnumerator Start()
    {
        foreach (string scene in _scenes)
        {
            AsyncOperation load = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
            while (!load.isDone)
            {
                yield return null;
            }
        }

        yield return null;

        if (OnAllScenesLoaded != null)
        {
            OnAllScenesLoaded();
        }
    }
}
