/*
 * Declares the scene references of the level win/lose dialog: three star sprites, labels for
 * stars, gold, overall result and social text, and the login and share buttons. Init's body is
 * empty.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Описывает поведение модального окна победы/поражения на уровне.
/// </summary>
internal class LevelFinishMenu : MainWindowScript
{
    #region Serialized fields

    public tk2dSprite star_1;
    public tk2dSprite star_2;
    public tk2dSprite star_3;
    public tk2dTextMesh levelStarsText;
    public tk2dTextMesh levelGoldText;
    public tk2dTextMesh commonResultText;
    public tk2dTextMesh facebookText;
    public tk2dButton facebookLoginButton;
    public tk2dButton facebookShareButton;
    public tk2dButton twitterShareButton;

    #endregion

    #region Public methods

    public void Init()
    {
    }

    #endregion
}
