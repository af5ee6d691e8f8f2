using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a fixed number of rows ahead of the pukk, built from letter patterns ("e" is empty), with
/// a gate row before each level and before endless mode.
/// </summary>
public class LevelBuilder : MonoBehaviour
{
    [SerializeField] private LevelMover _levelMover;
    [SerializeField] private WallBuilder _wallBuilder;
    [SerializeField] private BlockPool _blockPool;
    [SerializeField] private Row _rowPrefab;
    [SerializeField] private List<string> _rowPatterns;
    [SerializeField] private string _gatePattern = "GGGGG";
    [SerializeField] private int _rowCount = 6;
    [SerializeField] private float _rowSpacing = 12f;
    [SerializeField] private float _firstRowDistance = 20f;

    private List<Row> _activeRows = new List<Row>();
    private GameData _gameData;
    private GameLoopManager _loopMan;
    private int _level;
    private bool _pendingGate;

    public List<Row> ActiveRows { get { return _activeRows; } }

    internal void Init(GameLoopManager pLoopMan, LevelManager pLevelManager, GameData pGameData)
    {
        _gameData = pGameData;
        _loopMan = pLoopMan;

        // Subscribed before the walls, so the clear at Intro runs before they are laid again.
        pLoopMan.OnChangedState += HandleChangedState;
        pLevelManager.OnLevelInit += HandleLevelInit;
        pLevelManager.OnEndlessModeInit += HandleEndlessModeInit;
        pLevelManager.OnLevelComplete += HandleLevelComplete;

        _levelMover.Init(pLoopMan);
        _wallBuilder.Init(_levelMover, pLoopMan);
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        if (pNewState == GameLoopState.Intro)
        {
            Clear();
            FillRows();
        }
        else if (pNewState == GameLoopState.NotGameLoop)
        {
            Clear();
            _pendingGate = false;
        }
    }

    void HandleLevelInit(Level pLevel)
    {
        _level = pLevel.Config.Level;
        QueueGate();
    }

    void HandleEndlessModeInit(EndlessModeConfig pConfig)
    {
        _level = _gameData.LevelData.GetMaxCompletedLevel();
        QueueGate();
    }

    /// <summary>
    /// The next row built is a gate; with no rows yet (after the tutorial) building starts now. At
    /// Intro the level is set before this builder clears, so the clear builds the rows.
    /// </summary>
    void QueueGate()
    {
        _pendingGate = true;
        if (_activeRows.Count == 0 && _loopMan.CurrentState != GameLoopState.Intro) { FillRows(); }
    }

    /// <summary>
    /// The next gate is not built yet, so every active row turns into coins.
    /// </summary>
    void HandleLevelComplete(Level pLevel)
    {
        foreach (Row row in _activeRows)
        {
            row.MakeCoins(_level);
        }
    }

    /// <summary>
    /// Rows start only once a gate is queued, so the tutorial runs on an empty track.
    /// </summary>
    void FillRows()
    {
        if (!_pendingGate && _activeRows.Count == 0) { return; }

        while (_activeRows.Count < _rowCount)
        {
            AddRow();
        }
    }

    void AddRow()
    {
        string pattern = _pendingGate ? _gatePattern : _rowPatterns.RandomItem();
        _pendingGate = false;

        List<string> letters = new List<string>();
        foreach (char c in pattern)
        {
            letters.Add(c.ToString());
        }

        Row row = Instantiate(_rowPrefab);
        row.transform.SetParent(transform);
        Vector3 pos = _rowPrefab.transform.localPosition;
        pos.z = _activeRows.Count > 0 ? _activeRows[_activeRows.Count - 1].transform.localPosition.z + _rowSpacing : _firstRowDistance;
        row.transform.localPosition = pos;
        row.Setup(letters, _blockPool, _level);

        row.OnOutOfView += HandleRowOutOfView;
        _levelMover.AddMovable(row);
        _activeRows.Add(row);
    }

    void HandleRowOutOfView(Row pRow)
    {
        _activeRows.Remove(pRow);
        pRow.Restore();
        Destroy(pRow.gameObject);
        AddRow();
    }

    void Clear()
    {
        foreach (Row row in _activeRows)
        {
            row.Restore();
            Destroy(row.gameObject);
        }
        _activeRows.Clear();
        _levelMover.Cleanup();
        _wallBuilder.Cleanup();
    }
}
