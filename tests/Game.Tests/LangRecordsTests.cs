/*
 * Checks that LangRecords returns each line in the language held in globals.langue, which is read
 * from PlayerPrefs at start and can be changed later. A language without records of its own falls
 * back to English, and each of the four record sets holds indices 0 to 186.
 */
using System;
using UnityEngine;
using Xunit;

public class LangRecordsTests : EngineTest
{
    [Fact]
    public void RecordsComeInTheChosenLanguageAndInEnglishForAnyOther()
    {
        PlayerPrefs.SetInt("Language", (int)SystemLanguage.Turkish);
        // Turkish is saved before the globals exist, so it is the starting language.
        GlobalDataManager globals = FirstScene.LayOutGlobals().GetComponent<GlobalDataManager>();
        LangRecords lang = globals.GetComponent<LangRecords>();
        Assert.Equal("Uygula", lang.GetLine(112));

        // As the video panel's Apply sets it.
        globals.langue = SystemLanguage.French;
        Assert.Equal("Appuyez sur start", lang.GetLine(110));
        globals.langue = (SystemLanguage)22; // Japanese in the engine
        Assert.Equal("Press start", lang.GetLine(110));

        // 187 records in each file: 0 to 186.
        foreach (SystemLanguage language in new[] { SystemLanguage.French, SystemLanguage.English, SystemLanguage.Turkish, SystemLanguage.German })
        {
            globals.langue = language;
            Assert.NotEqual("", lang.GetLine(186));
            // An index one past the last record throws.
            Assert.Throws<IndexOutOfRangeException>(() => lang.GetLine(187));
        }
        Assert.Equal("Gamepad-Steuerung - Spieler 2", lang.GetLine(186));
        Assert.Empty(EngineHost.Exceptions);
    }
}
