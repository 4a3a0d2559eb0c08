/*
 * Shows one credits line. Its localised strings are turned into text, passed to a multi-label
 * formatter, case-adjusted, and refreshed whenever the language changes. Start subscribes to the
 * language event and OnDestroy unsubscribes, so the handler lives only as long as the component.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CreditsLineItem : MonoBehaviour, IEditModeBehaviour
{
	public LocalisedString[] stringList;
	public UIFormatMultiLabel labels;
	private const string DoubleString = "{1} / {2}";
	private const string SingleString = "{1}";

	public StringUtils.ModifyCase changeCase;

	private void Start()
	{
		Localisation.OnLanguageDidChange += HandleLanguageDidChange;
		UpdateText();
	}

	private void OnDestroy()
	{
		Localisation.OnLanguageDidChange -= HandleLanguageDidChange;
	}

	private void HandleLanguageDidChange(GameLanguage newLanguage)
	{
		UpdateText();
	}
	
	public void ApplyLabels(params string[] text)
	{
		// The old list is replaced, not merged, so the label count always matches the number of
		// texts passed in.
		stringList = new LocalisedString[text.Length];
		for (int i = 0; i < stringList.Length; i++)
		{
			ref var localisedString = ref stringList[i];
			localisedString = new LocalisedString(text[i]);
		}

		// Fix format if needed
		if (labels.formatlabels.Length == 2)
		{
			// Two texts, or three with an empty third, switch the second label to the single-value
			// format. A non-empty third switches it to the two-value format. Only a format string
			// equal to one of the two constants is swapped, so any other format is left alone.
			if (text.Length == 2 || (text.Length == 3 && string.IsNullOrEmpty(text[2])))
			{
				if (labels.formatlabels[1].formatString == DoubleString)
				{
					labels.formatlabels[1].formatString = SingleString;
				}
			}
			else if (text.Length == 3 && !string.IsNullOrEmpty(text[2]))
			{
				if (labels.formatlabels[1].formatString == SingleString)
				{
					labels.formatlabels[1].formatString = DoubleString;
				}
			}
		}

		UpdateText();
	}

	private void UpdateText()
	{
		labels.SetText(GetSafeList());
		labels.ApplyCase(changeCase);
	}

	private string[] GetSafeList()
	{
		string[] safeString = new string[stringList.Length];
		for (int i = 0; i < stringList.Length; i++)
		{
			// An invalid localised string shows its raw key, so the label is never blank.
			if (stringList[i].IsValid())
			{
				safeString[i] = stringList[i].ToString();
			}
			else
			{
				safeString[i] = stringList[i].Key;
			}
		}
		return safeString;
	}
}
