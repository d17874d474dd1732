/*
 * Checks the text lookup. A TranslatableText label swaps its key for the build language's string
 * after one frame. GetString follows the build language when one is set, so Belarusian gives the
 * Russian text and French gives English even under a ru-RU culture. When the build language is
 * Unknown, it follows the UI culture. A key with no entry comes back unchanged. Each test sets
 * CurrentLanguage on the BuildVersions singleton before looking anything up.
 */
using System.Globalization;
using Common;
using UnityEngine;
using Xunit;

public class LanguageTests : TestGame
{
	[Fact]
	public void TranslatableText_ShowsTheBuildLanguagesTranslationWithLineBreaks()
	{
		SingletonMonoBehaviour<BuildVersions>.Instance.CurrentLanguage = SystemLanguage.Russian;
		TranslatableText label = new GameObject("label").AddComponent<TranslatableText>();
		label.textMesh = label.gameObject.AddComponent<tk2dTextMesh>();
		label.textMesh.text = "ClickToRepair";

		// One frame lets the label replace the key held in its text mesh; the expected text holds
		// a real \n line break.
		Engine.Step(1);

		Assert.Equal("Эта башня повреждена.\nНажмите на неё.", label.textMesh.text);
	}

	[Theory]
	[InlineData(SystemLanguage.Unknown, "ru-RU", "Ремонт")]
	[InlineData(SystemLanguage.Unknown, "de-DE", "Repair")]
	[InlineData(SystemLanguage.Belarusian, "en-US", "Ремонт")]
	[InlineData(SystemLanguage.French, "ru-RU", "Repair")]
	public void GetString_UsesTheBuildLanguageElseTheSystemOne_RussianOrElseEnglish(SystemLanguage buildLanguage, string systemCulture, string expected)
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		// CurrentUICulture is process-wide, so the finally block restores it; otherwise ru-RU or
		// de-DE would leak into later tests.
		CultureInfo.CurrentUICulture = new CultureInfo(systemCulture);
		try
		{
			SingletonMonoBehaviour<BuildVersions>.Instance.CurrentLanguage = buildLanguage;

			Assert.Equal(expected, LanguageDispatcher.instance.GetString("bonus_repair_title"));
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void GetString_OfAMissingKey_GivesTheKey()
	{
		Assert.Equal("no_such_key", LanguageDispatcher.instance.GetString("no_such_key"));
	}
}
