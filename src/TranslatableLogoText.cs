/*
 * Chooses logo text from the device system language, ignoring the BuildVersions setting. Russian
 * shows the single mesh with russianName. Every other language, Belarusian included, hides that
 * mesh and shows two meshes filled from englishName.
 */
using UnityEngine;

internal class TranslatableLogoText : TranslatableText
{
    public tk2dTextMesh textMesh1;
    public tk2dTextMesh textMesh2;
    public string russianName;
    public string[] englishName;

    protected override void TranslateThis()
    {
        var lang = Application.systemLanguage;
        switch (lang)
        {
            case SystemLanguage.Russian:
                textMesh.text = russianName;
                textMesh.gameObject.SetActive(true);
                textMesh1.gameObject.SetActive(false);
                textMesh2.gameObject.SetActive(false);
                break;
            default:
                // englishName needs at least two entries.
                textMesh1.text = englishName[0];
                textMesh2.text = englishName[1];
                textMesh.gameObject.SetActive(false);
                textMesh1.gameObject.SetActive(true);
                textMesh2.gameObject.SetActive(true);
                break;
        }
    }
}
