/*
 * Holds at most one collected powerup and one active powerup. The first collision with a block
 * that awards a powerup fills the inventory slot, replacing whatever was there. TriggerPowerup
 * moves it into the active slot, applies its modifiers and spawns its effect. An active powerup
 * ends after its duration, after its allowed number of collision overrides, when another powerup
 * is triggered, or when the loop enters Outro.
 */
using System;
using System.Collections;
using UnityEngine;

public class PukkPowerup : MonoBehaviour
{
    public Action<PowerupSettings> OnPickedUpPowerup;
    public Action<PowerupSettings> OnActivatedPowerup;
    public Action<PowerupSettings> OnFinishedPowerup;

    GameObject _activeEffect;

    [SerializeField]
    AllPowerups _allPowerups;

    PukkModifiers _modifiers;

    GameLoopManager _loopMan;


    PowerupSettings _inventoryPowerup;
    PowerupSettings _activePowerup;
    int _collisionOverridesLeft;
    Coroutine _timerRoutine;

    public PowerupSettings InventoryPowerup { get { return _inventoryPowerup; } }
    public PowerupSettings ActivePowerup { get { return _activePowerup; } }

    internal void Init(GameLoopManager pLoopMan, PukkModifiers pModifiers)
    {
        _loopMan = pLoopMan;
        _modifiers = pModifiers;

        _loopMan.Engine.OnCollision += HandleCollision;
        _loopMan.OnChangedState += HandleChangedState;
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        if (pNewState == GameLoopState.Outro)
        {
            FinishActivePowerup();
        }
    }

    void HandleCollision(Block pBlock, CollisionType pCollisionType)
    {
        if (pBlock.AwardPowerupType != PowerupType.None && pBlock.IsFirstCollision)
        {
            _inventoryPowerup = _allPowerups.GetPowerup(pBlock.AwardPowerupType);
            if(OnPickedUpPowerup != null)
            {
                OnPickedUpPowerup.Invoke(_inventoryPowerup);
            }
        }
    }

    internal void TriggerPowerup()
	{
        if(_inventoryPowerup != null)
        {
            // Ending the current powerup first resets the modifiers and stops its timer before the
            // new one is applied.
            FinishActivePowerup();
            _modifiers.ApplyPowerup(_inventoryPowerup);

			_activePowerup = _inventoryPowerup;

            if(_activePowerup.EffectPrefab != null)
            {
                _activeEffect = Instantiate(_activePowerup.EffectPrefab, transform);
                _activeEffect.transform.localPosition = Vector3.zero;
            }
            
			_inventoryPowerup = null;

			// A nonzero duration takes precedence over a collision count. With neither, the
			// powerup stays active until another is triggered or the loop reaches Outro.
			if (_activePowerup.Duration != 0.0f)
			{
                _timerRoutine = StartCoroutine(DisablePowerupTimer(_activePowerup.Duration));
			}
            else if (_activePowerup.CollisionAmount > 0)
            {
                _collisionOverridesLeft = _activePowerup.CollisionAmount;
                _modifiers.OnOverrideUsed += HandleOverrideUsed;
            }

            if (OnActivatedPowerup != null)
            {
                OnActivatedPowerup.Invoke(_activePowerup);
            }
        }
        else
        {
            Debug.Log("Clicked powerup button but there is no powerup");
        }
    }

    void HandleOverrideUsed()
    {
        // Example: a CollisionAmount of 3 finishes the powerup on the third override the modifiers
        // report.
        _collisionOverridesLeft--;

        if(_collisionOverridesLeft <= 0)
        {
            FinishActivePowerup();
        }
    }

    private IEnumerator DisablePowerupTimer(float pDuration)
    {
        yield return new WaitForSeconds(pDuration);
        FinishActivePowerup();
    }

    /// <summary>
    /// Returns at once when nothing is active, so repeated calls from the timer, the override count
    /// and state changes do nothing. It unsubscribes however the powerup was timed, because
    /// removing a handler that was never added has no effect.
    /// </summary>
    private void FinishActivePowerup()
    {
        if (_activePowerup == null)
            return;

        if (_timerRoutine != null)
        {
            StopCoroutine(_timerRoutine);
            _timerRoutine = null;
        }

        _modifiers.OnOverrideUsed -= HandleOverrideUsed;
        _modifiers.ResetModifiers();

        if (OnFinishedPowerup != null)
        {
            // Raised before the active slot is cleared, so listeners get the powerup that is
            // ending.
            OnFinishedPowerup.Invoke(_activePowerup);
        }

        if (_activeEffect != null)
        {
            Destroy(_activeEffect);
        }

        _collisionOverridesLeft = 0;
        _activePowerup = null;
    }
}
