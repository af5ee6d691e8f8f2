/*
 * Types a heading and then pops in one pooled entry per objective of a level config, one every
 * 0.23s. Show starts a fresh entry list and the typewriter, and the objective coroutine starts
 * from the typewriter's completion callback. Hide clears the text, returns each entry to the pool
 * and stops the coroutine. Awake calls Hide so the panel starts empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NextLevelObjectivesPanel : MonoBehaviour {

    [SerializeField]
    private SimpleObjectPool _pool;

    [SerializeField]
	private Blocks _blocks;

    [SerializeField]
    private string _text = "Level Objectives";

    [SerializeField]
    private Transform _objectiveParent;

    [SerializeField]
    private UITextTypeWriter _typeWriter;

    private List<GameOverObjective> _uiEntries;

    private LevelConfig _currentObjectives;

    private	Coroutine _animateObjectivesCoroutine;

    void Awake() {
        Hide();
    }

    public void Show(LevelConfig pLevelObjectives) {
        _uiEntries = new List<GameOverObjective>();
        _currentObjectives = pLevelObjectives;
        _typeWriter.TypeText(_text, HandleTypewriterComplete);
    }

 	private void HandleTypewriterComplete() {
 		_animateObjectivesCoroutine = StartCoroutine(AnimateObjectives());
 	}

    private IEnumerator AnimateObjectives() {
        // A null config shows only the heading.
        if ( _currentObjectives == null ) {
            yield break;
        }
    	foreach( Objective objective in _currentObjectives.Objectives ) {

            GameObject go = _pool.GetObject();
            GameOverObjective goObjective = go.GetComponent<GameOverObjective>();
            go.transform.SetParent(_objectiveParent);
            // Scale is reset after reparenting so the entry keeps unit scale under its new parent.
            go.transform.localScale = Vector3.one;
            _uiEntries.Add(goObjective);

            // The block for each objective type is looked up through _blocks and shown with the
            // required amount.
            goObjective.ShowObjective(_blocks.GetBlock(objective.BlockObjectiveType),objective.Amount);

            yield return new WaitForSeconds(0.23f);
    	}
    }

    public void Hide() {
        _typeWriter.SetText(string.Empty);

        if ( _uiEntries != null ) {
            foreach( GameOverObjective obj in _uiEntries ) {
                // Entries go back to the pool rather than being destroyed, so the next Show can
                // reuse them.
                _pool.ReturnObject(obj.gameObject);
            }
            _uiEntries.Clear();
            _uiEntries = null;
        }

        if ( _currentObjectives != null ) {
            _currentObjectives = null;
        }

        if ( _animateObjectivesCoroutine != null ) {
            StopCoroutine(_animateObjectivesCoroutine);
        }
    }
}
