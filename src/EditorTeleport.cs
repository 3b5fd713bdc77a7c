/*
 * Shows a counter on the same object's TextMesh; the num setter and incNum both refresh the
 * displayed text.
 */
using UnityEngine;

public class EditorTeleport : MonoBehaviour
{

    int _num;
    TextMesh _textMesh;

    public int num
    {
        get
        {
            return _num;
        }
        set
        {
            _num = value;
            _textMesh.text = _num.ToString();
        }
    }

    void Awake()
    {
        // Only the field is reset here, so the text keeps its original content until num is set or
        // incNum runs.
        _num = 0;
        _textMesh = GetComponent<TextMesh>();
    }

    public void incNum()
    {
        _num++;

        // The counter cycles through 0 to 12, so 12 goes to 13 and wraps to 0.
        if (_num > 12)
        {
            _num = 0;
        }
        _textMesh.text = _num.ToString();
    }
}
