/*
 * Builds Spanish hint sentences that relate an element of one variable to an element of another,
 * either affirmed or negated. BuildHintText joins four pieces in order: a subject prefix chosen by
 * the source variable, the source element name, a verb phrase chosen mainly by the target
 * variable, and the target element name. Both names are fetched in Spanish from the game manager's
 * translation manager and wrapped in white colour tags. Two sport element indices change both the
 * prefix and the verb, and an unrecognised variable yields an empty prefix or verb rather than an
 * error.
 */
using UnityEngine;

public class EinsteinHintsGrammarSpanish : EinsteinBaseHintGrammar
{
    private EinsteinGameManager einsteinGame;

    /// <summary>
    /// These sport element indices take verbs other than the default "juega": ballet uses "baila"
    /// and boxing uses "practica", in both the prefix and the connection text.
    /// </summary>
    private readonly int ELEM_INDEX_BALLET = 1;
    private readonly int ELEM_INDEX_BOXING = 6;

    public EinsteinHintsGrammarSpanish(EinsteinGameManager einsteinGame)
    {
        this.einsteinGame = einsteinGame;
    }

    public string BuildHintText(int fromElementIndex, int toElementIndex, EinsteinVariableType fromVariable, EinsteinVariableType toVariable, bool isPositive)
    {
        string contents = BuildConnectionText(fromVariable, isPositive, toVariable, fromElementIndex, toElementIndex).Trim();

        string prefixFrom = getPrefixText(fromVariable, toVariable, fromElementIndex);
        string elemFrom = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.ES, fromVariable, fromElementIndex) + "</color>";
        string elemTo = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.ES, toVariable, toElementIndex) + "</color>";

        // For example, DRINK to PET, positive, gives "El que bebe " + source name + " tiene " +
        // target name. With NAME as the source the prefix is empty and the sentence starts with
        // the coloured name, and if no verb matches the two names are separated by two spaces.
        return prefixFrom + elemFrom + " " + contents + " " + elemTo;
    }


    /// <summary>
    /// The if blocks test disjoint target variables, so at most one of them sets contents and their
    /// order does not change the result; a target with no block returns an empty string.
    /// </summary>
    private string BuildConnectionText(EinsteinVariableType fromVariable, bool isPositive, EinsteinVariableType toVariable, int fromElementIndex, int toElementIndex)
    {
        string contents = string.Empty;

        if (toVariable == EinsteinVariableType.NAME)
        {
            if (isPositive)
            {
                contents = "se llama";
            }
            else
            {
                contents = "no se llama";
            }
        }
        if (toVariable == EinsteinVariableType.MUSIC_INSTRUMENT)
        {
            if (isPositive)
            {
                contents = "toca";
            }
            else
            {
                contents = "no toca";
            }
        }
        // Targets HAT and PERSON_VISUAL share "usa" and "no usa", the same words that TOOL uses.
        if (toVariable == EinsteinVariableType.PERSON_VISUAL || toVariable == EinsteinVariableType.HAT)
        {
            if (isPositive)
            {
                contents = "usa";
            }
            else
            {
                contents = "no usa";
            }

            // When both source and target are wearables (HAT or PERSON_VISUAL) the positive
            // becomes "también usa", while the negative stays "no usa".
            if (fromVariable == EinsteinVariableType.HAT || fromVariable == EinsteinVariableType.PERSON_VISUAL)
            {
                if (isPositive)
                {
                    contents = "también usa";
                }
                else
                {
                    contents = "no usa";
                }
            }
        }

        if (toVariable == EinsteinVariableType.PET || toVariable == EinsteinVariableType.CASH)
        {
            // Likewise, between PET and CASH the positive becomes "también tiene", while any other
            // source gets plain "tiene".
            if (fromVariable == EinsteinVariableType.PET || fromVariable == EinsteinVariableType.CASH)
            {
                if (isPositive)
                {
                    contents = "también tiene";
                }
                else
                {
                    contents = "no tiene";
                }
            }
            else if (isPositive)
            {
                contents = "tiene";
            }
            else
            {
                contents = "no tiene";
            }
        }
        if (toVariable == EinsteinVariableType.WEATHER)
        {
            if (isPositive)
            {
                contents = "disfruta";
            }
            else
            {
                contents = "no disfruta";
            }
        }
        if (toVariable == EinsteinVariableType.NATIONALITY || toVariable == EinsteinVariableType.PROFESSION)
        {
            if (isPositive)
            {
                contents = "es";
            }
            else
            {
                contents = "no es";
            }
        }
        if (toVariable == EinsteinVariableType.DRINK)
        {
            if (isPositive)
            {
                contents = "bebe";
            }
            else
            {
                contents = "no bebe";
            }
        }
        if (toVariable == EinsteinVariableType.EAT)
        {
            if (isPositive)
            {
                contents = "come";
            }
            else
            {
                contents = "no come";
            }
        }
        // The verb depends on the target sport element: index 6 gives "practica", index 1 gives
        // "baila" and any other index gives "juega", each preceded by "no" when negative.
        if (toVariable == EinsteinVariableType.SPORT)
        {
            if (isPositive)
            {
                if (toElementIndex == ELEM_INDEX_BOXING)
                {
                    contents = "practica";
                }
                else if (toElementIndex == ELEM_INDEX_BALLET)
                {
                    contents = "baila";
                }
                else
                {
                    contents = "juega";
                }
            }
            else
            {
                if (toElementIndex == ELEM_INDEX_BOXING)
                {
                    contents = "no practica";
                }
                else if (toElementIndex == ELEM_INDEX_BALLET)
                {
                    contents = "no baila";
                }
                else
                {
                    contents = "no juega";
                }
            }
        }
        if (toVariable == EinsteinVariableType.TRANSPORT)
        {
            if (isPositive)
            {
                contents = "tiene";
            }
            else
            {
                contents = "no tiene";
            }
        }
        if (toVariable == EinsteinVariableType.TOOL)
        {
            if (isPositive)
            {
                contents = "usa";
            }
            else
            {
                contents = "no usa";
            }
        }
        if (toVariable == EinsteinVariableType.HOSPITAL)
        {
            if (isPositive)
            {
                contents = "es tratado con";
            }
            else
            {
                contents = "no es tratado con";
            }
        }
        if (toVariable == EinsteinVariableType.SOCIAL_APP)
        {
            if (isPositive)
            {
                contents = "tiene una cuenta en";
            }
            else
            {
                contents = "no tiene cuenta en";
            }
        }
        if (toVariable == EinsteinVariableType.PLAY_GAME)
        {
            if (isPositive)
            {
                contents = "juega con";
            }
            else
            {
                contents = "no juega con";
            }
        }



        return contents;
    }

    /// <summary>
    /// Returns the subject phrase for the source variable, each ending in a space so the element
    /// name can follow directly; fromElementIndex matters only for SPORT, and a source with no
    /// case, such as NAME, returns an empty prefix.
    /// </summary>
    private string getPrefixText(EinsteinVariableType fromVariable, EinsteinVariableType toVariable, int fromElementIndex)
    {
        if (fromVariable == EinsteinVariableType.NATIONALITY || fromVariable == EinsteinVariableType.PROFESSION)
        {
            return "El ";
        }
        if (fromVariable == EinsteinVariableType.WEATHER)
        {
            return "El que disfruta ";
        }
        if (fromVariable == EinsteinVariableType.PET || fromVariable == EinsteinVariableType.CASH)
        {
            return "El que tiene ";
        }
        if (fromVariable == EinsteinVariableType.PERSON_VISUAL)
        {
            return "El que usa ";
        }
        if (fromVariable == EinsteinVariableType.MUSIC_INSTRUMENT)
        {
            return "La persona que toca ";
        }
        if (fromVariable == EinsteinVariableType.HAT)
        {
            return "El que usa ";
        }
        if (fromVariable == EinsteinVariableType.DRINK)
        {
            return "El que bebe ";
        }
        if (fromVariable == EinsteinVariableType.EAT)
        {
            return "El que come ";
        }
        // Sport prefixes mirror the verbs in BuildConnectionText: the ballet index gives "El que
        // baila ", the boxing index "El que practica " and any other "El que juega ".
        if (fromVariable == EinsteinVariableType.SPORT)
        {
            if (fromElementIndex == ELEM_INDEX_BALLET)
            {
                return "El que baila ";
            }
            else if (fromElementIndex == ELEM_INDEX_BOXING)
            {
                return "El que practica ";
            }
            return "El que juega ";
        }
        // As a source, TRANSPORT is phrased as ownership with "El dueño de ", while as a target it
        // uses "tiene".
        if (fromVariable == EinsteinVariableType.TRANSPORT)
        {
            return "El dueño de ";
        }
        if (fromVariable == EinsteinVariableType.TOOL)
        {
            return "El que usa ";
        }
        if (fromVariable == EinsteinVariableType.HOSPITAL)
        {
            return "La persona que és tratada con ";
        }
        if (fromVariable == EinsteinVariableType.SOCIAL_APP)
        {
            return "El que tienes una cuenta en ";
        }
        if (fromVariable == EinsteinVariableType.PLAY_GAME)
        {
            return "La persona que juega con ";
        }
        return string.Empty;
    }

}
