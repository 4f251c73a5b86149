using UnityEngine;

/// <summary>
/// A menu button: a click sends its event type to the GameController, which drives the menus.
/// </summary>
public class GuiEvents : MonoBehaviour
{
	public enum GuiEventType
	{
		MainMenu,
		TapToStart,
		Options,
		Mission,
		Store,
		IAP,
		IAPPopup,
		IAPPop,
		ToPreviousState,
		Stats,
		CharacterStore,
		CharStoreToStart,
		LeaderBoard,
		Ranking,
		FBRanking,
		DailyBonus,
		WinPrize,
		ConfirmWinPrize,
		GameOver,
		Restart,
		BackMenuFromCharacterStore,
		BackMenuFromGameOver,
		Referral,
		RemoveView,
		AddEnergy,
		Privacy,
		LikeFacebook,
		PostScoreFB,
		Poke,
		Pause,
		Resume,
		Unpause,
		Continue,
		MissionReport,
		FreeGift,
		EarnCoins,
		GooglePlusScore,
		ChangeCamera
	}

	public GuiEventType guiEventType;

	void OnClick()
	{
		GameController.GetInstance().guiEvent(guiEventType);
	}
}
