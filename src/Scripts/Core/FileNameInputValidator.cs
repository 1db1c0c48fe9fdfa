/*
 * Blocks characters reserved in Windows file names, plus tab, as they are typed into a TextMeshPro
 * field.
 */
using TMPro;
using UnityEngine;


public class FileNameInputValidator : TMP_InputValidator
{
    public override char Validate(ref string text, ref int pos, char ch)
    {
        // Returning '\0' rejects the keystroke and leaves text and caret unchanged.
        if ("<>:\"/\\|?*\t".Contains(ch)) return '\0';

        // The validator itself must insert each accepted character and advance the caret.
        text = text.Insert(pos, ch.ToString());
        ++pos;
        return ch;
    }
}
