/*
 * Replaces a UI Text's content with the text field when the system language is Spanish, Basque or
 * Catalan.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpanishText: MonoBehaviour
{
    public string text;

    void Start()
    {
        // Destroy is deferred until the end of the frame, so the rest of Start still runs. The
        // component applies itself once and then removes itself.
        Destroy(this);

        if (Application.systemLanguage == SystemLanguage.Spanish || Application.systemLanguage == SystemLanguage.Basque || Application.systemLanguage == SystemLanguage.Catalan)
        {
            Text t = GetComponent<Text>();
            if (t != null)
            {
                t.text = text;
            }
        }
    }
}
