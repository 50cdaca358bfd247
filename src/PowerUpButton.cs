using UnityEngine;
using TMPro;
using Baklava;

/// <summary>
/// A power-up on the level start popup: its icon, how many the player has ("+" for none, to buy),
/// and a lock until it is unlocked. Its Button is enabled only while a press makes sense.
/// </summary>
[RequireComponent(typeof(Button))]
public class PowerUpButton : MonoBehaviour
{
	public SpriteRenderer iconRenderer;
	public TextMeshPro countLabel;
	public GameObject lockIcon;

	public PowerUpType puType = PowerUpType.None;

	int amount = 0;
	bool onlyPressableIfZero = false;
	bool locked = false;

	public void SetPowerUpSprite(Sprite sprite, PowerUpType aPuType)
	{
		iconRenderer.sprite = sprite;
		puType = aPuType;
	}

	public void UpdateItemAvailability(int anAmount)
	{
		amount = anAmount;
		countLabel.text = amount > 0 ? amount.ToString() : "+";
		UpdateState();
	}

	public void SetOnlyPressableIfZero(bool onlyIfZero)
	{
		onlyPressableIfZero = onlyIfZero;
		UpdateState();
	}

	public void SetLocked(bool isLocked)
	{
		locked = isLocked;
		UpdateState();
	}

	void UpdateState()
	{
		lockIcon.SetActive(locked);
		iconRenderer.gameObject.SetActive(!locked);
		countLabel.gameObject.SetActive(!locked);
		GetComponent<Button>().enabled = !locked && (!onlyPressableIfZero || amount == 0);
	}
}
