/*
 * Tournament window listing result lines, with a checkbox whose sprite follows a toggled flag;
 * Init and BeginClick are empty.
 */
using System.Collections.Generic;
using UnityEngine;

internal class TournOvertakeWindow : MainWindowScript {
    public List<TournamentEndLine> lines = new List<TournamentEndLine>();

    public tk2dSprite checkBox;

    public string clickedCheckBox;
    public string notClickedCheckBox;

    bool dontShow;

    public void Init() {
    }

    /// <summary>
    /// Flips dontShow and shows the sprite that matches the new state, so both sprite names must
    /// exist in the checkbox's collection.
    /// </summary>
    public void CheckBoxClick() {
        dontShow = !dontShow;
        if (dontShow) {
            checkBox.SetSprite(clickedCheckBox);
        }
        else {
            checkBox.SetSprite(notClickedCheckBox);
        }
    }

    public void BeginClick() {
    }
}
