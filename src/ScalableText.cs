/*
 * Scales a text mesh so that its rendered width matches maxWidth, with the scale capped at
 * maxScale.
 */
using System.Collections;
using UnityEngine;

internal class ScalableText : BaseBehaviour
{
    public tk2dTextMesh textMesh;
    public float maxWidth;
    public float maxScale = 100;

    public void Rescale()
    {
        StartCoroutine(RescaleCoroutine());
    }

    private IEnumerator RescaleCoroutine()
    {
        yield return null;
        yield return null;

        // Example: rendered width 300, maxWidth 200, scale 1.2 gives koef 1.5 and a new scale of
        // 0.8.
        var koef = textMesh.renderer.bounds.extents.x*2/maxWidth;
        var futureScale = textMesh.scale.x/koef;
        if (futureScale > maxScale)
            futureScale = maxScale;
        textMesh.scale = new Vector3(futureScale, futureScale, 1);
    }
}
