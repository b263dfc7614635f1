/*
 * On Awake, replaces the text of the Text on the same object with LanguageManager's string for
 * textKey. It runs once, so a later language change won't update this label.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class I18NTextComponent : MonoBehaviour {

    public string textKey;

    private Text _textComponent;

	// Use this for initialization
	void Awake () 
    {
        _textComponent = GetComponent<Text>();
        _textComponent.text = LanguageManager.Instance.GetText(textKey);
	}
}
