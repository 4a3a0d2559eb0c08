/*
 * Fades every target sprite's colour over time seconds once Begin is called, then invokes
 * onComplete. Each end of the fade is the shared from or to colour unless its ignore flag is set.
 * In that case each sprite's own colour at the start of the fade is used for that end instead.
 */
using System.Collections;
using UnityEngine;

public class FadeSpriteRenderers : MonoBehaviour
{
    public delegate void Callback();

    public bool ignoreSingleFromColor = false;
    public bool ignoreSingleToColor = false;
    public Color from = Color.black;
    public Color to = Color.white;
    public float time = 1.0f;

    public SpriteRenderer[] targets;

    Color[] froms;
    Color[] tos;

    public Callback onComplete;

    public void Begin()
    {
        StartCoroutine(AnimationRoutine());
    }

    IEnumerator AnimationRoutine()
    {
        if (ignoreSingleFromColor)
        {
            froms = new Color[targets.Length];
            for (int i = 0; i < targets.Length; i++)
            {
                Color c = targets[i].color;
                froms[i] = c;
            }
        }
        if (ignoreSingleToColor)
        {
            tos = new Color[targets.Length];
            for (int i = 0; i < targets.Length; i++)
            {
                Color c = targets[i].color;
                tos[i] = c;
            }
        }

        var timer = 0.0f;
        // Progress is timer / time, e.g. time 2 and timer 0.5 give a colour a quarter of the way
        // along. With time at 0 or below the loop never runs and the sprites jump straight to the
        // end colour.
        while (timer < time)
        {
            for (int i = 0; i < targets.Length; i++)
            {
                targets[i].color = Color.Lerp(
                   !ignoreSingleFromColor
                    ? from
                    : froms[i],
                  !ignoreSingleToColor
                    ? to
                    : tos[i], timer / time);
            }
            timer += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        for (int i = 0; i < targets.Length; i++)
        {
            // The final colour is the shared to colour, or each sprite's own colour when
            // ignoreSingleToColor is set.
            targets[i].color = !ignoreSingleToColor ? to : tos[i];
        }

        if(onComplete != null) onComplete();

        yield break;
    }
}
