using UnityEngine;
using TMPro;
using I2.Loc;

/// <summary>
/// Localises the TextMeshPro label on its object: a term shows its translation (or the term itself
/// where there is none, as with server text), an override shows the literal text. Both are applied
/// again on every language change.
/// </summary>
[RequireComponent(typeof(TextMeshPro))]
public class BLocalizeTMPro : MonoBehaviour
{
	string term = null;
	string overrideText = null;

	void Awake()
	{
		LocalizationManager.OnLocalizeEvent += OnLocalize;
	}

	void OnDestroy()
	{
		LocalizationManager.OnLocalizeEvent -= OnLocalize;
	}

	public void UpdateStringKey(string key)
	{
		term = key;
		overrideText = null;
		OnLocalize();
	}

	public void UpdateWithStringOverride(string text)
	{
		term = null;
		overrideText = text;
		OnLocalize();
	}

	void OnLocalize()
	{
		string text = overrideText;
		if(term != null)
		{
			text = LocalizationManager.GetTermTranslation(term);
			if(string.IsNullOrEmpty(text))
			{
				text = term;
			}
		}

		if(text != null)
		{
			GetComponent<TextMeshPro>().text = text;
		}
	}
}
