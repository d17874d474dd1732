/*
 * Tournament end window holding a list of result rows; Init does nothing.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
internal class TournamentEndWindow : MainWindowScript {
    public List<TournamentEndLine> lines = new List<TournamentEndLine>();

    public void Init() {
    }
}
