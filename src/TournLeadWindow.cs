/*
 * Tournament standings window holding result lines and a checkbox with its two sprite names; Init
 * and both share handlers do nothing.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using UnityEngine;

class TournLeadWindow : MainWindowScript {
	public List<TournamentEndLine> lines = new List<TournamentEndLine>();
    bool dontShow;

    public tk2dSprite checkBox;

    public string clickedCheckBox;
    public string notClickedCheckBox;

    public void Init() {
    }

    public void FacebookClick() {
    }
    public void TwitterClick() {
    }
}
