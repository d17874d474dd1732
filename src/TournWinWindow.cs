/*
 * Tournament victory window holding score, award and social bonus labels plus a place sprite; Init
 * and both share handlers are empty.
 */
using UnityEngine;

internal class TournWinWindow : MainWindowScript {
    public tk2dTextMesh scoreLabel;
    public tk2dTextMesh awardLabel;
    public tk2dTextMesh facebookBonusLabel;
    public tk2dTextMesh twitterBonusLabel;

    public tk2dSprite placeSprite;

    public void Init() {
    }

    public void FacebookButtonClick() {
    }
    public void TwitterButtonClick() {
    }
}
