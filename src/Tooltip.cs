/*
 * Shows a tutorial hint bubble. Open places the arrow, loads the localized text keyed by the
 * TextType name, moves the bubble to the given world position and subscribes Close to the global
 * mouse-down event. The next mouse press anywhere therefore closes it, calling back the attached
 * tutorial if one was given. CloseByCompleted closes without that callback. Both close paths
 * unsubscribe before destroying the object, so the dispatcher keeps no handler to a destroyed
 * tooltip.
 */
using UnityEngine;

internal class Tooltip : BaseBehaviour {
    /// <summary>
    /// Where the pointer arrow sits relative to the bubble; None hides both arrows.
    /// </summary>
    public enum ArrowPos { TopRight, BottomLeft, BottomRight, Right, TopLeft, None }
    /// <summary>
    /// Each member name, through ToString, is the key passed to LanguageDispatcher, so renaming a
    /// member changes which localized string is looked up.
    /// </summary>
    public enum TextType {
        BuyTower, BuyTower1, BuyTower2, BuyTower3, ClickPlay, ClickToRepair, ClickToRepair1, FirstWaveCompleted,
        ClickToUpgrade, ClickToUpgrade1, Rearm, Rearm1, Rearm2, Rearm3, AppearDogwalker, AppearToxic, AppearDog, 
        AppearDemoman, AppearCrows, AppearHulk, AppearPhoenix, AppearWings, AppearFlyingfat, SniperTutor, SniperTutor1, 
        SniperTutor2, RocketmanTutor, RocketmanTutor1, RocketmanTutor2, SaveTower, BuyUpgrade, CommonUpgradesShop, BonusesText,
        ReanimationTutor, ReanimationTutor1, MassHealTutor, FreezeTutor, BombingTutor, BombingTutor1, BossesTutor, SkipWaveTutor,
        ShortWayTutor 
    }

    /// <summary>
    /// Holds the width used by the last Open; the arrow offsets are computed from this width.
    /// </summary>
    public float width;
    public tk2dTiledSprite centerPart;
    public tk2dSprite leftPart;
    public tk2dSprite rightPart;
    public tk2dTextMesh label;

    public Transform topArrow;
    public Transform bottomArrow;

    public BaseTutorial tutorial;

    public string clickPlay;
    public string clickToRepair;
    public string clickToUpgrade;
    public string saveTowerText;
    public string buyUpgradeText;
    public string bonusesText;

    public void Open(float _width, ArrowPos arrowPos, TextType textType, Vector3 pos) {
        Debug.Log("tooltip open");
        _width = 360;//_width is unused
        width = _width;
        // A very large wrap width effectively turns off word wrapping, so line breaks come only
        // from the localized text.
        label.wordWrapWidth = 40000;

        // Arrow x offsets are measured from the bubble centre. With width 360, TopRight puts the
        // top arrow at x = 150 and TopLeft at x = -150, and the unused arrow is deactivated. Right
        // puts the bottom arrow beside the bubble at x = 260 and turns it 90 degrees.
        switch(arrowPos) {
            case ArrowPos.TopRight:
                topArrow.localPosition = new Vector3(_width/2 - 30, 98.5f, -0.02f);
                bottomArrow.gameObject.SetActive(false);
                break;
            case ArrowPos.TopLeft:
                topArrow.localPosition = new Vector3(-_width/2 + 30, 98.5f, -0.02f);
                bottomArrow.gameObject.SetActive(false);
                break;
            case ArrowPos.BottomLeft:
                bottomArrow.localPosition = new Vector3(-_width/2 + 30, -96.5f, -0.02f);
                topArrow.gameObject.SetActive(false);
                break;
            case ArrowPos.BottomRight:
                bottomArrow.localPosition = new Vector3(_width/2 - 30, -96.5f, -0.02f);
                topArrow.gameObject.SetActive(false);
                break;
            case ArrowPos.Right:
                bottomArrow.localPosition = new Vector3(_width/2 + 80, 30, -0.02f);
                bottomArrow.Rotate(0,0,90);
                topArrow.gameObject.SetActive(false);
                break;
            case ArrowPos.None:
                topArrow.gameObject.SetActive(false);
                bottomArrow.gameObject.SetActive(false);
                break;
            default:
                break;
        }


        label.text = LanguageDispatcher.instance.GetString(textType.ToString());

        cachedTransform.position = pos;
        // After this subscription, any mouse press closes the tooltip; Close removes the
        // subscription again.
        MouseDispatcher.instance.onMouseDown += Close;
    }

    /// <summary>
    /// Stores the tutorial before delegating, so it is already set when a mouse press triggers
    /// Close.
    /// </summary>
    public void Open(float _width, ArrowPos arrowPos, TextType textType, Vector3 pos, BaseTutorial tutor) {
        tutorial = tutor;
        Open(_width, arrowPos, textType, pos);
    }
	
	private void Update () {
	
	}

    /// <summary>
    /// The signature matches the mouse-down event; the button, position and receiver arguments are
    /// ignored.
    /// </summary>
    public void Close(int but, Vector3 pos, MouseEventReceiver rec) {
        Debug.Log("tooltip.Close()");
        if (tutorial != null) {
            tutorial.CloseTip();
        }

        MouseDispatcher.instance.onMouseDown -= Close;
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Unlike Close, this does not call tutorial.CloseTip.
    /// </summary>
    public void CloseByCompleted() {
        MouseDispatcher.instance.onMouseDown -= Close;
        Destroy(this.gameObject);
    }
}
