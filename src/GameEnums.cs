// Values of Global.mainState: Intro until the title screen is tapped; GameScene once past it, so
// the main menu skips the intro when it is entered again.
public enum State { Intro, GameScene }

public class MainState
{
	public const int GAME = (int)State.GameScene;
}

// Indices into SoundManager.audioResource.
public enum Sound_Eff { UI_Pop, UI_Fail }

public enum Sound_BGM { Menu }
