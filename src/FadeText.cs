/*
 * Coroutines that fade a text's alpha or a canvas group's alpha toward a target, hold for an
 * optional time, or just wait. All are timed with unscaled time, so they run while the game is
 * paused. A left click sets the shared skipped flag, which ends the current fade or wait early.
 * Each coroutine clears the flag when it finishes, so a click skips the step running then and not
 * the ones after it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FadeText : MonoBehaviour
{
    bool skipped;

    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
            skipped = true;
    }

    public IEnumerator fadeText(TextMeshProUGUI textItem, float targetValue, float duration, float waitDuration = 0)
    {
        float startValue = textItem.color.a;
        float time = 0;

        while (time < duration)
        {
            Color newColor = textItem.color;
            // Linear fade from the starting alpha: with start 0, target 1 and duration 2, alpha is
            // 0.5 once 1 second has passed.
            newColor = new Color(newColor.r, newColor.g, newColor.b, Mathf.Lerp(startValue, targetValue, time / duration));
            textItem.color = newColor;
            time += Time.unscaledDeltaTime;
            if (skipped) break;
            yield return null;
        }

        // The last loop sample falls short of the target, and a skip can stop the fade midway, so
        // the alpha is then set to the target exactly.
        Color c = textItem.color;
        textItem.color = new Color(c.r, c.g, c.b, targetValue);

        // A skip during the fade also cancels the hold, and a zero waitDuration means no hold at
        // all.
        if (waitDuration != 0 && !skipped)
        {
            float waitTime = 0;

            while (waitTime < waitDuration)
            {
                waitTime += Time.unscaledDeltaTime;
                if (skipped) break;
                yield return null;
            }
        }

        skipped = false;
        yield break;
    }

    public IEnumerator fadeText(CanvasGroup group, float targetValue, float duration, float waitDuration = 0)
    {
        float startValue = group.alpha;
        float time = 0;

        while (time < duration)
        {
            group.alpha = Mathf.Lerp(startValue, targetValue, time / duration);
            time += Time.unscaledDeltaTime;
            if (skipped) break;
            yield return null;
        }

        group.alpha = targetValue;

        if (waitDuration != 0 && !skipped)
        {
            float waitTime = 0;

            while (waitTime < waitDuration)
            {
                waitTime += Time.unscaledDeltaTime;
                if (skipped) break;
                yield return null;
            }
        }

        skipped = false;
        yield break;
    }

    public IEnumerator waitForSecondsRealtime(float duration)
    {
        float waitTime = 0;

        while (waitTime < duration)
        {
            waitTime += Time.unscaledDeltaTime;
            if (skipped) break;
            yield return null;
        }

        skipped = false;
        yield break;
    }
}
