/*
 * Counts engine speed boosts. On reaching the configured tutorial count, it saves the first
 * tutorial as complete, stops listening so later boosts are ignored, and raises the completion
 * event once.
 */
using System;

public class SpeedBoostTutorial
{
    GameLoopManager _loopMan;
    LevelConfigScriptableObject _objectivesConfig;
    int _currentSpeedBoosts;
    LevelData _levelData;

    public Action OnSpeedBoostTutorialComplete;

    public SpeedBoostTutorial(GameLoopManager pLoopMan, LevelConfigScriptableObject pObjectiveConfig, LevelData pData)
    {
        _levelData = pData;
        _loopMan = pLoopMan;
        _objectivesConfig = pObjectiveConfig;
        _currentSpeedBoosts = 0;
        _loopMan.Engine.OnSpeedBoost += HandleSpeedBoost;
    }

    void HandleSpeedBoost()
    {
        _currentSpeedBoosts++;
        if (_currentSpeedBoosts >= _objectivesConfig.TutorialSpeedBoosts)
        {
            _levelData.SetFirstTutorialComplete();
            _loopMan.Engine.OnSpeedBoost -= HandleSpeedBoost;
            if (OnSpeedBoostTutorialComplete != null) { OnSpeedBoostTutorialComplete.Invoke(); }
        }
    }
}
