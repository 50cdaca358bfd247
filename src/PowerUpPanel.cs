using UnityEngine;
using Baklava;

/// <summary>
/// The in-game power-up panel (GameController.powerUpPanel): a button a power-up, showing how many
/// the player has, locked until unlocked. Pressing one the player has arms it for the next touch on
/// the board (the mixer acts at once); with none left it opens the purchase popup, as the level
/// start popup does.
/// </summary>
public class PowerUpPanel : MonoBehaviour
{
	public PowerUpButton gloveButton;
	public PowerUpButton spongeButton;
	public PowerUpButton spatulaButton;
	public PowerUpButton knifeButton;
	public PowerUpButton mixerButton;

	void Start()
	{
		UIResources resources = UIController.shared.resources;
		gloveButton.SetPowerUpSprite(resources.PowerUpIconForType(PowerUpType.Glove), PowerUpType.Glove);
		spongeButton.SetPowerUpSprite(resources.PowerUpIconForType(PowerUpType.Sponge), PowerUpType.Sponge);
		spatulaButton.SetPowerUpSprite(resources.PowerUpIconForType(PowerUpType.Spatula), PowerUpType.Spatula);
		knifeButton.SetPowerUpSprite(resources.PowerUpIconForType(PowerUpType.Knife), PowerUpType.Knife);
		mixerButton.SetPowerUpSprite(resources.PowerUpIconForType(PowerUpType.Mixer), PowerUpType.Mixer);
		UpdatePowerUpButtons();
		EventManager.OnUserDataUpdated += UpdatePowerUpButtons;
	}

	void OnDestroy()
	{
		EventManager.OnUserDataUpdated -= UpdatePowerUpButtons;
	}

	void UpdatePowerUpButtons()
	{
		UserData userData = UserData.current;
		foreach (PowerUpButton button in new PowerUpButton[] {gloveButton, spongeButton, spatulaButton, knifeButton, mixerButton})
		{
			button.UpdateItemAvailability(userData.AmountLeftForPowerUp(button.puType));
			button.SetLocked(!userData.IsPowerUpUnlocked(button.puType));
		}
	}

	void GloveButtonPressed()
	{
		PowerUpButtonPressed(PowerUpType.Glove);
	}

	void SpongeButtonPressed()
	{
		PowerUpButtonPressed(PowerUpType.Sponge);
	}

	void SpatulaButtonPressed()
	{
		PowerUpButtonPressed(PowerUpType.Spatula);
	}

	void KnifeButtonPressed()
	{
		PowerUpButtonPressed(PowerUpType.Knife);
	}

	void MixerButtonPressed()
	{
		PowerUpButtonPressed(PowerUpType.Mixer);
	}

	void PowerUpButtonPressed(PowerUpType puType)
	{
		UserData userData = UserData.current;
		Board board = GameController.shared.board;
		BoardInput boardInput = board.GetComponent<BoardInput>();
		// A locked one does nothing, and none is used while the board takes no touches
		if (!userData.IsPowerUpUnlocked(puType) || !boardInput.IsTakingInput())
		{
			return;
		}
		if (userData.AmountLeftForPowerUp(puType) == 0)
		{
			UIController.shared.ShowPowerUpPurchasePopup(puType, true);
		}
		else if (puType == PowerUpType.Mixer)
		{
			board.UsePowerUp(puType, null, null);
		}
		else
		{
			boardInput.ArmPowerUp(puType);
		}
	}
}
