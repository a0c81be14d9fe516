/*
 * Builds puzzle hint sentences in the player's chosen language. The constructor creates one
 * grammar object per supported language, all sharing the game manager. Each call to BuildHintText
 * picks the grammar that matches the game's current SelectedLanguage and passes its arguments
 * through unchanged. When a debug option is on, the constructor also writes sample hints to a text
 * file.
 */
using System.Collections.Generic;
using UnityEngine;

public class EinsteinHintsManager
{
    private EinsteinGameManager einsteinGame;

    private EinsteinBaseHintGrammar hintGrammarEnglish;
    private EinsteinBaseHintGrammar hintGrammarPortuguese;
    private EinsteinBaseHintGrammar hintGrammarSpanish;
    private EinsteinBaseHintGrammar hintGrammarFrench;
    private EinsteinBaseHintGrammar hintGrammarDutch;
    private EinsteinBaseHintGrammar hintGrammarRussian;
    private EinsteinBaseHintGrammar hintGrammarGerman;

    /// <summary>
    /// 
    /// </summary>
    public EinsteinHintsManager(EinsteinGameManager einsteinGameManager)
    {
        einsteinGame = einsteinGameManager;

        // All seven grammars are built up front, so changing language never creates new objects.
        hintGrammarEnglish = new EinsteinHintsGrammarEnglish(einsteinGame);
        hintGrammarPortuguese = new EinsteinHintsGrammarPortuguese(einsteinGame);
        hintGrammarSpanish = new EinsteinHintsGrammarSpanish(einsteinGame);
        hintGrammarFrench = new EinsteinHintsGrammarFrench(einsteinGame);
        hintGrammarDutch = new EinsteinHintsGrammarDutch(einsteinGame);
        hintGrammarRussian = new EinsteinHintsGrammarRussian(einsteinGame);
        hintGrammarGerman = new EinsteinHintsGrammarGerman(einsteinGame);

        // The dump pairs every variable type from 0 to 16 with every other one. It tries each from
        // and to element index of 0 or 1, in both the positive and negative form.
        if (EinsteinDebugOptions.IsDebugDumpHintsToText())
        {
            List<string> debugPrinitsList = new List<string>();
            // variable index from, variable index to, index element from, index element to, a/b substring b, verb negacao etc, is positive.
            for (int i = 0; i < 17; i++)
            {
                // That gives 17 × 16 × 2 × 2 × 2 = 2176 cases, and each case adds three lines, for
                // 6528 lines in total.
                for (int j = 0; j < 17; j++)
                {
                    // A variable type is never paired with itself.
                    if (j == i) continue;

                    for (int d = 0; d < 2; d++)
                    {
                        for (int e = 0; e < 2; e++)
                        {
                            for (int positive = 0; positive <= 1; positive++)
                            {
                                // When positive is 0 the call passes isPositive as true, so each
                                // case writes the positive form first. Only English and French are
                                // written, followed by a blank separator line.
                                debugPrinitsList.Add(hintGrammarEnglish.BuildHintText(d, e, (EinsteinVariableType)i, (EinsteinVariableType)j, positive == 0));
                                debugPrinitsList.Add(hintGrammarFrench.BuildHintText(d, e, (EinsteinVariableType)i, (EinsteinVariableType)j, positive == 0));
                                debugPrinitsList.Add(string.Empty);
                            }
                        }
                    }
                }
            }

            string path = System.IO.Path.Combine(Application.persistentDataPath, "hints_dump.txt");
            Debug.Log("Hints dump: "+path);
            // File.CreateText overwrites any dump left by an earlier run.
            System.IO.StreamWriter writer = System.IO.File.CreateText(path);
            for(int i = 0; i < debugPrinitsList.Count; i++){ writer.WriteLine(debugPrinitsList[i]); }
            writer.Close();
        }
    }

    /// <summary>
    /// 
    /// </summary>
	public string BuildHintText(int fromElementIndex, int toElementIndex, EinsteinVariableType fromVariable, EinsteinVariableType toVariable, bool isPositive)
    {
        // The language is read on every call, so a change made through SetSelectedLanguage applies
        // to the next hint built.
        return GetHintGrammarForCurrentLanguage().BuildHintText(fromElementIndex, toElementIndex, fromVariable, toVariable, isPositive);
    }

    /// <summary>
    /// 
    /// </summary>
	private EinsteinBaseHintGrammar GetHintGrammarForCurrentLanguage()
    {
        switch (einsteinGame.SelectedLanguage)
        {
            case EinsteinLanguageType.EN: return hintGrammarEnglish;
            case EinsteinLanguageType.PT: return hintGrammarPortuguese;
            case EinsteinLanguageType.ES: return hintGrammarSpanish;
            case EinsteinLanguageType.FR: return hintGrammarFrench;
            case EinsteinLanguageType.NL: return hintGrammarDutch;
            case EinsteinLanguageType.RU: return hintGrammarRussian;
            case EinsteinLanguageType.DE: return hintGrammarGerman;
            // Any language value without its own case falls back to English.
            default: return hintGrammarEnglish;
        }
    }


}
