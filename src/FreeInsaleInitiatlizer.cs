/*
 * Shows the assigned FreeInsaleUI half a second after this component starts, by running Start as a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreeInsaleInitiatlizer : MonoBehaviour
{
    [SerializeField] private FreeInsaleUI _freeInsaleUI;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        _freeInsaleUI.Show();
    }
}
