/// <summary>
/// Enums shared by the game's scripts. The first member of each is the default of an unset field.
/// </summary>
public enum PlayerTag { People, Computer, People2 }

// Waiting first: the receiving player keeps its default state until a serve.
public enum PlayerState { Waiting, Bounce, Serve, GoBack, DropOut }

public enum PlayState { RoundPlaying, RoundEnd }

public enum GameState { OpeningAnimation, GameTutorial, IsGaming, Pause, GameOver }

// Values are used only by name (PlayerPrefs key prefixes); the progress weights 3, 4, 5 are literals in GameManager.
public enum FieldMode { Hard, Clay, Grass }

public enum PlayerMode { QuickGame, Promotion, TwoPlayer }

// MainUI first: the menu opens on it until something else is stored.
public enum MainMenuUI { MainUI, ChoosePlayerUI, ModelSelectUI, PromotionUI, CoinTossUI, QuicklyGameUI, EquipUI, SettingUI, QuitUI }

public enum CameraState { FaceToFace, Crisscross, SameSide }

// Love..Forty are 0..3: SceneController casts a point score to this enum.
public enum E_AudioClip_Referee { Love, Fifteen, Thirty, Forty, Advantage, All, Deuce, Fault, DoubleFault, Out, Out2, Receiver, Server, None }

public enum E_AudioClip_Audience { Surprise, WinGland, WinOneGame, TennisCrapNet, Lause }

public enum E_AudioClip_Button { NoremalButton, SelectButton }
