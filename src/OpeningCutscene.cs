using UnityEngine;
using System.Collections;
using TMPro;

public class OpeningCutscene : MonoBehaviour
{

    // FadeText text fader script attached to the object
    public FadeText fader;
    public TextMeshProUGUI firstLine;
    public TextMeshProUGUI secondLine;
    public TextMeshProUGUI thirdLine;
    public CanvasGroup secondThirdGroup;
    public TextMeshProUGUI fourthLine;
    public TextMeshProUGUI fifthLine;
    public CanvasGroup fourthFifthGroup;
    public TextMeshProUGUI sixthLine;
    public TextMeshProUGUI seventhLine;
    public TextMeshProUGUI eighthLine;
    public CanvasGroup sixthSeventhEighthGroup;
    public TextMeshProUGUI ninthLine;
    public TextMeshProUGUI tenthLine;
    public CanvasGroup ninthTenthGroup;
    public TextMeshProUGUI eleventhLine;
    public TextMeshProUGUI twelfthLine;
    public TextMeshProUGUI thirteenthLine;
    public TextMeshProUGUI fourteenthLine;
    public CanvasGroup eleventhTwelfthThirteenthFourteenthGroup;
    public TextMeshProUGUI fifteenthLine;
    public TextMeshProUGUI sixteenthLine;
    public CanvasGroup fifteenthSixteenthGroup;

    // Method that displays after begin is called
    public IEnumerator PlayOpeningCutscene()
    {
        // Each line fades in alone, then its CanvasGroup fades to 0.
        yield return fader.fadeText(firstLine, 1.0f, 1.0f, 2.0f); // fade in first text during padding time
        yield return fader.fadeText(firstLine, 0.0f, 1.0f, 1.0f);

        // show second and third text together
        yield return fader.fadeText(secondLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(thirdLine, 1.0f, 1.0f, 2.0f);
        // A group's alpha multiplies its children's, so each line must sit under its group for
        // this fade to hide it. The group stays at 0 afterwards.
        yield return fader.fadeText(secondThirdGroup, 0.0f, 1.0f, 1.0f);

        // show fourth and fifth text together
        yield return fader.fadeText(fourthLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(fifthLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(fourthFifthGroup, 0.0f, 1.0f, 1.0f);

        // show sixth, seventh, and eighth text together
        yield return fader.fadeText(sixthLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(seventhLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(eighthLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(sixthSeventhEighthGroup, 0.0f, 1.0f, 1.0f);

        // show ninth and tenth text together
        yield return fader.fadeText(ninthLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(tenthLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(ninthTenthGroup, 0.0f, 1.0f, 1.0f);

        // show eleventh, twelfth, thirteenth, and fourteenth text together
        yield return fader.fadeText(eleventhLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(twelfthLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(thirteenthLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(fourteenthLine, 1.0f, 1.0f, 2.0f);
        // Four lines fade in one after another before the whole group fades out together.
        yield return fader.fadeText(eleventhTwelfthThirteenthFourteenthGroup, 0.0f, 1.0f, 1.0f);

        // show fifteenth and sixteenth text together
        yield return fader.fadeText(fifteenthLine, 1.0f, 1.0f, 2.0f);
        yield return fader.fadeText(sixteenthLine, 1.0f, 1.0f, 2.0f);
        // The caller fades the whole cutscene canvas after this returns.
        yield return fader.fadeText(fifteenthSixteenthGroup, 0.0f, 1.0f, 1.0f);
    }
}
