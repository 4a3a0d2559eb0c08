using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Several UI texts filled from one list of values: each label formats the whole list with its own
/// format string, so "{0}" shows the first value and "{1} / {2}" the next two.
/// </summary>
public class UIFormatMultiLabel : MonoBehaviour
{
    [Serializable]
    public class FormatLabel
    {
        public Text label;
        public string formatString = "{0}";
    }

    public FormatLabel[] formatlabels = new FormatLabel[0];

    public void SetText(params string[] values)
    {
        object[] args = values;
        foreach (FormatLabel formatLabel in formatlabels)
        {
            if (formatLabel.label != null)
            {
                formatLabel.label.text = string.Format(formatLabel.formatString, args);
            }
        }
    }

    /// <summary>
    /// Changes the case of the text the labels now show.
    /// </summary>
    public void ApplyCase(StringUtils.ModifyCase modifyCase)
    {
        foreach (FormatLabel formatLabel in formatlabels)
        {
            if (formatLabel.label == null)
            {
                continue;
            }
            switch (modifyCase)
            {
                case StringUtils.ModifyCase.Upper:
                    formatLabel.label.text = formatLabel.label.text.ToUpperInvariant();
                    break;
                case StringUtils.ModifyCase.Lower:
                    formatLabel.label.text = formatLabel.label.text.ToLowerInvariant();
                    break;
            }
        }
    }
}
