/*
 * Shows one achievement row in a popup that slides down, waits and slides back. Init fills the row
 * and starts a coroutine that moves content down at speed units per second until it reaches
 * endPos, snaps to it and waits two seconds. It then moves up until it reaches startPos and snaps
 * there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class GetAchievementWindow:MainWindowScript{

	public AchievementWindowItem item;

    public Transform content;

    float speed = 100;
    float startPos = 550;
    float endPos = 390;

    public void Init(MyAchievement ach){
        item.Init(ach);
        StartCoroutine(ShowCoroutine());
    }

    IEnumerator ShowCoroutine()
    {
        do
        {
            content.Translate(0, -speed * Time.deltaTime, 0);
            yield return null;        
        }
        while (content.localPosition.y > endPos) ;

        content.Translate(0, endPos - content.localPosition.y, 0);

        yield return new WaitForSeconds(2);
        do
        {
            content.Translate(0, speed * Time.deltaTime, 0);
            yield return null;            
        }
        while (content.localPosition.y < startPos);

        content.Translate(0, startPos -content.localPosition.y, 0);
    }
}
