/*
 * Shows or hides the special offer badge from the profile's purchase data and picks the badge
 * sprite for the offer's bonus level. SpecialOfferData is the serializable record of seconds and
 * bonus type.
 */
using UnityEngine;
using System.Runtime.Serialization;


public enum SpecialOfferTypes
{
    Bonus30 = 0,
    Bonus50 = 1,
    Bonus80 = 2,
    Bonus100 = 3,
    None = 4,
}

[DataContract]
[System.Serializable]
public class SpecialOfferData
{
    [DataMember]
    public float seconds;
    [DataMember]
    public SpecialOfferTypes bonusType;
}

internal class SpecialOfferBlock : MonoBehaviour
{
    public tk2dSprite bonusSprite;

    public string bonusSpriteName30 = "bonus_icon_1";
    public string bonusSpriteName50 = "bonus_icon_2";
    public string bonusSpriteName80 = "bonus_icon_3";
    public string bonusSpriteName100 = "bonus_icon_4";

    /// <summary>
    /// Returns whether an offer exists so the caller can lay out around the badge; a null record
    /// hides the whole object and returns false.
    /// </summary>
    public bool Init()
    {
        SpecialOfferData data = ProfileService.instance.purchasesData.GetSpecialOfferData();

        if (data == null)
        {
            gameObject.SetActive(false);
            return false;
        }

        gameObject.SetActive(true);

        // None, or any value without a case, leaves the block active with its previous sprite and
        // still returns true.
        switch (data.bonusType)
        {
            case SpecialOfferTypes.Bonus30:
            bonusSprite.SetSprite(bonusSpriteName30);
            break;
            
            case SpecialOfferTypes.Bonus50:
            bonusSprite.SetSprite(bonusSpriteName50);
            break;
            
            case SpecialOfferTypes.Bonus80:
            bonusSprite.SetSprite(bonusSpriteName80);
            break;
            
            case SpecialOfferTypes.Bonus100:
            bonusSprite.SetSprite(bonusSpriteName100);
            break;
        }

        return true;
    }
}
