/// <summary>
/// GameOverState and OutroTutorialState act only on entering GameOver and OutroTutorial.
/// </summary>
public enum GameLoopState { NotGameLoop, Titlescreen, Intro, IntroTutorial, Gameplay, Paused, Outro, OutroTutorial, GameOver }
