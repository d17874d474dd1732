/*
 * Tournament loss window exposing Init and resume, restart and next button handlers, all with
 * empty bodies.
 */
using Common.Helpers;
using UnityEngine;

// ReSharper disable once CheckNamespace
class TournLoseWindow : MainWindowScript {
    public void Init() {
    }

    public void ResumeButtonClick() {
    }

    public void RestartButtonClick() {
    }
    
    public void NextButtonClick() {
    }
}
