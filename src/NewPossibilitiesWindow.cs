/*
 * Announces a newly unlocked bonus: Init credits the bonus to the player's purchases, then shows
 * its count, localized name, description and icon.
 */
using UnityEngine;

class NewPossibilitiesWindow : MainWindowScript {
  public tk2dSprite sprite;
  public tk2dTextMesh countLabel;
  public tk2dTextMesh possName;
  public tk2dTextMesh possDescription;
  BonusDescriptor bonusDescriptor;

  public void Init(BonusDescriptor _bonusDescriptor) {
    bonusDescriptor = _bonusDescriptor;

    // Each call to Init adds unlockBonus again and sets bought, so it changes the profile every
    // time it runs.
    ProfileService.instance.purchasesData.GetBonusItem(bonusDescriptor.type).count += bonusDescriptor.unlockBonus; 
    ProfileService.instance.purchasesData.GetBonusItem(bonusDescriptor.type).bought = true;

    countLabel.text = "+" + bonusDescriptor.unlockBonus.ToString();

    possName.text = LanguageDispatcher.instance.GetString(bonusDescriptor.name);
    possDescription.text = LanguageDispatcher.instance.GetString(bonusDescriptor.description);

    sprite.SetSprite(GetSpriteName());
  }

  /// <summary>
  /// Needs Init to have set bonusDescriptor first; types without a case get an empty sprite name.
  /// </summary>
  public string GetSpriteName() {
    switch (bonusDescriptor.type) {
      case BonusTypes.Repair:
        return "infobar_35";
      case BonusTypes.Ressurection:
        return "infobar_37";
      case BonusTypes.Freeze:
        return "infobar_38";
      case BonusTypes.Meteor:
        return "infobar_36";
      default:
        return string.Empty;
    }
  }	
}
