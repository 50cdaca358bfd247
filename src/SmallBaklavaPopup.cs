using UnityEngine;

/// <summary>
/// Base of the small popups: they get the small chrome (SmallPopupCommon) without stars or the
/// social panel, and no dashboard unless they ask for it.
/// </summary>
public class SmallBaklavaPopup : BaklavaPopup
{
	public GameObject smallPopupCommonPrefab;

	public new void Awake()
	{
		base.Awake();
		_wantsDashboard = false;
	}

	protected override void ProvideCommon()
	{
		GameObject p = (GameObject)Instantiate(smallPopupCommonPrefab);
		p.transform.parent = popupBackground.transform;
		p.transform.localScale = Vector3.one;
		p.transform.localPosition = Vector3.zero;

		common = p.GetComponent<SmallPopupCommon>();
		common.Init(this);
	}

	protected override void ConfigureCommon()
	{
		common.DisplayStars(false);
		common.DisplayFacebook(false);
	}
}
