/*
 * One row of a tournament results list: an icon, a place badge and text meshes for place, name,
 * score and award.
 */
using UnityEngine;

class TournamentEndLine : BaseBehaviour {
    public tk2dSprite icon;

    public tk2dSprite placeIcon;

    public tk2dTextMesh place;
    public tk2dTextMesh name;
    public tk2dTextMesh score;
    public tk2dTextMesh award;

    public void Init() {
    }
}
