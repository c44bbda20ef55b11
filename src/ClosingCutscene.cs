using UnityEngine;
using System.Collections;
using TMPro;

public class ClosingCutscene : MonoBehaviour
{
    public FadeText fader;

    public TextMeshProUGUI firstLine;
    public TextMeshProUGUI secondLine;
    public TextMeshProUGUI thirdLine;
    public TextMeshProUGUI fourthLine;
    public CanvasGroup secondThirdFourthGroup;
    public TextMeshProUGUI fifthLine;
    public TextMeshProUGUI sixthLine;
    public CanvasGroup fifthSixthGroup;
    public TextMeshProUGUI seventhLine;
    public TextMeshProUGUI eighthLine;
    public CanvasGroup creditsTitle;
    public CanvasGroup soundsGroup;
    public CanvasGroup uiGroup;
    public CanvasGroup prefabTitle;
    public CanvasGroup firstPrefabGroup;
    public CanvasGroup secondPrefabGroup;
    public CanvasGroup lightingGroup;
    public TextMeshProUGUI thankYouLine;

    public float fadeSpeed;

    /// <summary>
    /// Each fade is awaited, so the steps run strictly one after another. When playCredits is false
    /// the sequence ends after the eighth line.
    /// </summary>
    public IEnumerator PlayClosingCutscene(bool playCredits)
    {
        // For the first line, fade in, hold, and then fade out
        yield return fader.fadeText(firstLine, 1.0f, 1.0f, 2.0f);
        // The first line belongs to no group, so it is faded out on its own element.
        yield return fader.fadeText(firstLine, 0.0f, 1.0f, 1.0f);

        // For the second line, fade in
        yield return fader.fadeText(secondLine, 1.0f, 1.0f, 2.0f);

        // For the third and fourth line, fade them in and then fade out the group together
        yield return fader.fadeText(thirdLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(fourthLine, 1.0f, 1.0f, 2.0f);
        // Fading the group hides the second, third and fourth lines at once. The second line stays
        // visible until this point.
        yield return fader.fadeText(secondThirdFourthGroup, 0.0f, 1.0f, 1.0f);

        // For the fifth and sixth line, fade them in and then fade out the group together
        yield return fader.fadeText(fifthLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(sixthLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(fifthSixthGroup, 0.0f, 1.0f, 1.0f);

        // For the seventh and eighth line, fade each in and out in turn
        yield return fader.fadeText(seventhLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(seventhLine, 0.0f, 1.0f, 1.0f);
        // Same pattern as the seventh line, but with 3.0f in place of 2.0f as the last argument.
        yield return fader.fadeText(eighthLine, 1.0f, 1.0f, 3.0f);
        yield return fader.fadeText(eighthLine, 0.0f, 1.0f, 1.0f);
        
        // the credits play only the first time they are seen
        if (!playCredits)
        {
            // Ends the coroutine, so the caller resumes right after the eighth line fades out.
            yield break;
        }

        // CREDITS SEQUENCE
        yield return fader.fadeText(creditsTitle, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(creditsTitle, 0.0f, 1.0f, 1.0f);

        yield return fader.fadeText(soundsGroup, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(soundsGroup, 0.0f, 1.0f, 1.0f);

        yield return fader.fadeText(uiGroup, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(uiGroup, 0.0f, 1.0f, 1.0f);

        // The prefab title is faded in here and stays up while both prefab groups cycle. It is
        // only faded out at the end of that block.
        yield return fader.fadeText(prefabTitle, 1.0f, 1.0f, 0.0f);

        yield return fader.fadeText(firstPrefabGroup, 1.0f, 1.0f, 2.0f);
        // The prefab groups pass 0.0f as the last argument on fade-out, unlike the other credit
        // groups.
        yield return fader.fadeText(firstPrefabGroup, 0.0f, 1.0f, 0.0f);

        yield return fader.fadeText(secondPrefabGroup, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(secondPrefabGroup, 0.0f, 1.0f, 0.0f);

        yield return fader.fadeText(prefabTitle, 0.0f, 1.0f, 1.0f);

        yield return fader.fadeText(lightingGroup, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(lightingGroup, 0.0f, 1.0f, 1.0f);

        yield return fader.fadeText(thankYouLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(thankYouLine, 0.0f, 1.0f, 1.0f);
    }
}
