/*
 * On Start, uses the mesh's current text as a key, replaces it with LanguageDispatcher's string,
 * and then rescales if a ScalableText is attached.
 */
using UnityEngine;

internal class TranslatableText : BaseBehaviour
{
    public tk2dTextMesh textMesh;
    public ScalableText scalableText;

    private void Start()
    {
        TranslateThis();
        if (scalableText != null)
            scalableText.Rescale();
    }

    protected virtual void TranslateThis()
    {
        textMesh.text = LanguageDispatcher.instance.GetString(textMesh.text);
    }
}
