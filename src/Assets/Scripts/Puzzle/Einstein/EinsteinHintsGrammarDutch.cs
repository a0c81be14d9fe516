/*
 * Builds the Dutch sentence for one hint from three parts: a subject phrase naming the from
 * element, a verb phrase for the to variable, and the to element's name. Both names are fetched in
 * NL from the game's translation manager and wrapped in a white color tag. BuildHintText drives
 * the calls: BuildConnectionText picks the verb and negation by toVariable, and getPrefixText
 * picks the subject wording by fromVariable. Both ask GetDeOrHetConnector for the article "de" or
 * "het" that fits a given element, and the ELEM_INDEX fields mark the element positions that need
 * other wording or another article.
 */
using UnityEngine;

public class EinsteinHintsGrammarDutch : EinsteinBaseHintGrammar
{
    /// <summary>
    /// Element positions within a variable's own list, used to pick special wording or articles;
    /// readonly fields without an initializer hold 0, so ELEM_INDEX_BANANA, ELEM_INDEX_COFFEE,
    /// ELEM_INDEX_RABBIT, ELEM_INDEX_WHEELBARROW, ELEM_INDEX_CASH1C and ELEM_INDEX_BLOODBAG all
    /// equal 0.
    /// </summary>
    readonly int ELEM_INDEX_BANANA;
    readonly int ELEM_INDEX_BOXING = 6;
    readonly int ELEM_INDEX_RUGBY = 8;
    readonly int ELEM_INDEX_BALLET = 1;
    readonly int ELEM_INDEX_COFFEE;

    int ELEM_INDEX_CHEESE = 1;
    int ELEM_INDEX_CHERRY = 2;
    int ELEM_INDEX_CORN = 3;
    int ELEM_INDEX_MUSHROOM = 4;
    int ELEM_INDEX_PASTA = 5;
    int ELEM_INDEX_PINNEAPLE = 6;
    int ELEM_INDEX_STEAK = 7;
    int ELEM_INDEX_TOMATO = 8;

    /// <summary>
    /// Drink positions; GetDeOrHetConnector gives "het" to 1, 3 and 4 and "de" to every other
    /// drink.
    /// </summary>
    int ELEM_INDEX_LEMONJUICE = 1;
    int ELEM_INDEX_MILKSHAKE = 2;
    int ELEM_INDEX_BEER = 3;
    int ELEM_INDEX_WATER = 4;
    int ELEM_INDEX_MILK = 5;
    int ELEM_INDEX_COKE = 6;
    int ELEM_INDEX_WINE = 7;
    int ELEM_INDEX_WHISKY = 8;

    readonly int ELEM_INDEX_RABBIT;
    readonly int ELEM_INDEX_FROG = 5;

    int ELEM_INDEX_BASEBALLCAP = 2;
    int ELEM_INDEX_CROWN = 7;
    readonly int ELEM_INDEX_WHEELBARROW;
    readonly int ELEM_INDEX_CASH1C;
    readonly int ELEM_INDEX_DIME = 2;

    int ELEM_INDEX_RAIN = 1;
    int ELEM_INDEX_THUNDERSTORM = 2;
    int ELEM_INDEX_CLOUDS = 3;
    int ELEM_INDEX_ECLIPSE = 4;
    int ELEM_INDEX_SNOW = 5;
    int ELEM_INDEX_NIGHT = 6;
    int ELEM_INDEX_TORNADO = 8;
    int ELEM_INDEX_HANDSAW = 1;
    int ELEM_INDEX_CLAMP = 3;
    readonly int ELEM_INDEX_DRILL = 4;
    int ELEM_INDEX_TABLESAW = 5;
    int ELEM_INDEX_SHOVEL = 6;
    int ELEM_INDEX_ADJUSTABLEWRENCH = 7;

    int ELEM_INDEX_BANDAGECROSS = 2;
    int ELEM_INDEX_SYRINGE = 4;
    int ELEM_INDEX_PILULE = 7;
    readonly int ELEM_INDEX_ORTOPEDICCAST = 8;

    int ELEM_INDEX_TRUMPET = 1;
    int ELEM_INDEX_FLUTE = 4;
    int ELEM_INDEX_KEYBOARD = 6;
    int ELEM_INDEX_HARP = 7;
    int ELEM_INDEX_GUITAR = 8;

    int ELEM_INDEX_CASH5C = 1;

    /// <summary>
    /// Every check tests the variable type before the index, so a number shared across groups, such
    /// as 2 for ELEM_INDEX_CASH10C, ELEM_INDEX_HANDHELD and ELEM_INDEX_DIME, doesn't clash.
    /// </summary>
    int ELEM_INDEX_CASH10C = 2;
    int ELEM_INDEX_HANDHELD = 2;
    readonly int ELEM_INDEX_BLOODBAG;
    int ELEM_INDEX_DRIVINGWHEEL = 5;



    /// <summary>
    /// Source of the translation manager used to look up Dutch element names; set once by the
    /// constructor.
    /// </summary>
    EinsteinGameManager einsteinGame;
    public EinsteinHintsGrammarDutch(EinsteinGameManager einsteinGame)
    {
        this.einsteinGame = einsteinGame;
    }

    /// <summary>
    /// Joins prefix, connection and target name with single spaces. Example: fromVariable NAME and
    /// toVariable DRINK at index 3, positive, give the tagged name, then "drinkt het", then the
    /// tagged drink name, since NAME needs no prefix words and drink 3 takes "het".
    /// </summary>
    public string BuildHintText(int fromElementIndex, int toElementIndex, EinsteinVariableType fromVariable, EinsteinVariableType toVariable, bool isPositive)
    {

        string connectionText = BuildConnectionText(fromVariable, isPositive, toVariable, fromElementIndex, toElementIndex);
        // Strips surrounding whitespace so the spaces added while joining the parts don't double
        // up.
        connectionText = connectionText.Trim();
        // The color tags become part of the returned string, so the hint is rich text rather than
        // plain text.
        string fromElementName = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.NL, fromVariable, fromElementIndex) + "</color>";
        string toElementName = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.NL, toVariable, toElementIndex) + "</color>";
        // The prefix receives the already tagged name, so any wording placed around it stays
        // outside the color tag.
        string prefixText = getPrefixText(fromVariable, toVariable, fromElementIndex, fromElementName);

        string wholeHintText = prefixText + " " + connectionText + " " + toElementName;
        return wholeHintText;
    }

    /// <summary>
    /// Each if tests a separate set of toVariable values, so at most one block assigns bridgeWords,
    /// and a toVariable none of them lists returns the empty string. Negation inserts "niet" after
    /// the verb, or uses "geen" for most sports, transport and the social app.
    /// </summary>
    string BuildConnectionText(EinsteinVariableType fromVariable, bool isPositive, EinsteinVariableType toVariable, int fromElementIndex, int toElementIndex)
    {
        string bridgeWords = string.Empty;


        if (toVariable == EinsteinVariableType.NAME)
        {
            if (isPositive)                                     bridgeWords = "heet";
            else                                                bridgeWords = "heet niet";
        }

        if (toVariable == EinsteinVariableType.MUSIC_INSTRUMENT)
        {
            if (isPositive)                                     bridgeWords = "speelt " + GetDeOrHetConnector(toVariable, toElementIndex);
            else                                                bridgeWords = "speelt niet " + GetDeOrHetConnector(toVariable, toElementIndex);
        }

        if (toVariable == EinsteinVariableType.PERSON_VISUAL || toVariable == EinsteinVariableType.WEATHER)
        {
            if (isPositive)                                     bridgeWords = "houdt van " + GetDeOrHetConnector(toVariable, toElementIndex);
            else                                                bridgeWords = "houdt niet van " + GetDeOrHetConnector(toVariable, toElementIndex);
        }

        if (toVariable == EinsteinVariableType.PET || toVariable == EinsteinVariableType.CASH || toVariable == EinsteinVariableType.HAT)
        {
            if (isPositive)                                     bridgeWords = "heeft " + GetDeOrHetConnector(toVariable, toElementIndex);
            else                                                bridgeWords = "heeft niet " + GetDeOrHetConnector(toVariable, toElementIndex);
        }

        if (toVariable == EinsteinVariableType.NATIONALITY || toVariable == EinsteinVariableType.PROFESSION)
        {
            if (isPositive)                                     bridgeWords = "is " + GetDeOrHetConnector(toVariable, toElementIndex);
            else                                                bridgeWords = "is niet " + GetDeOrHetConnector(toVariable, toElementIndex);
        }

        if (toVariable == EinsteinVariableType.DRINK)
        {
            if (isPositive)                                     bridgeWords = "drinkt " + GetDeOrHetConnector(toVariable, toElementIndex);
            else                                                bridgeWords = "drinkt niet " + GetDeOrHetConnector(toVariable, toElementIndex);
        }


        if (toVariable == EinsteinVariableType.EAT)
        {
            if (isPositive)                                     bridgeWords = "eet " + GetDeOrHetConnector(toVariable, toElementIndex);
            else                                                bridgeWords = "eet niet " + GetDeOrHetConnector(toVariable, toElementIndex);
        }

        // Sports skip the article: boxing (6) uses "doet aan", ballet (1) uses "danst", and every
        // other index uses "speelt"; the negative forms follow the same split.
        if (toVariable == EinsteinVariableType.SPORT)
        {

            if (isPositive)
            {
                if (toElementIndex == ELEM_INDEX_BOXING) 	    bridgeWords = "doet aan";
                else if (toElementIndex == ELEM_INDEX_BALLET)	bridgeWords = "danst";
                else											bridgeWords = "speelt";
            }
            else
            {
                if (toElementIndex == ELEM_INDEX_BOXING)		bridgeWords = "doet niet aan";
                else if (toElementIndex == ELEM_INDEX_BALLET)	bridgeWords = "danst geen";
                else											bridgeWords = "speelt geen";                
            }

        }

        // Transport takes the indefinite "een", or "geen" when negative, instead of asking for de
        // or het.
        if (toVariable == EinsteinVariableType.TRANSPORT)
        {
            if (isPositive)                                     bridgeWords = "heeft een";
            else                                                bridgeWords = "heeft geen";
        }

        if (toVariable == EinsteinVariableType.TOOL)
        {
            if (isPositive)                                     bridgeWords = "gebruikt " + GetDeOrHetConnector(toVariable, toElementIndex);
            else                                                bridgeWords = "gebruikt niet " + GetDeOrHetConnector(toVariable, toElementIndex);
        }
        if (toVariable == EinsteinVariableType.HOSPITAL)
        {
            if (isPositive)                                     bridgeWords = "behandeld met " + GetDeOrHetConnector(toVariable, toElementIndex);
            else                                                bridgeWords = "niet behandeld met " + GetDeOrHetConnector(toVariable, toElementIndex);
        }
        // No article here, since "account op" goes straight before the app name.
        if (toVariable == EinsteinVariableType.SOCIAL_APP)
        {
            if (isPositive)                                     bridgeWords = "heeft een account op";
            else                                                bridgeWords = "heeft geen account op";
        }
        if (toVariable == EinsteinVariableType.PLAY_GAME)
        {
            if (isPositive)                                     bridgeWords = "speelt met " + GetDeOrHetConnector(toVariable, toElementIndex);
            else                                                bridgeWords = "speelt niet met " + GetDeOrHetConnector(toVariable, toElementIndex);
        }


        // Returned untrimmed; BuildHintText trims it.
        return bridgeWords;
    }



    /// <summary>
    /// Returns the subject phrase with the tagged from name already placed in it, testing
    /// fromVariable in order and returning on the first match. Example: DRINK at index 2 gives "De
    /// drinker van de" plus the name, because drink 2 isn't one of the "het" drinks.
    /// </summary>
    string getPrefixText(EinsteinVariableType fromVariable, EinsteinVariableType toVariable, int fromElementIndex, string fromElementName)
    {
        // A name is its own subject, so it is returned without any words around it.
        if (fromVariable == EinsteinVariableType.NAME) { return fromElementName; }
        if (fromVariable == EinsteinVariableType.NATIONALITY || fromVariable == EinsteinVariableType.PROFESSION) { return "De " + fromElementName; }
        // These relative clauses put the verb after the name, as Dutch subordinate clauses do, so
        // the phrases end with "houdt", "speelt", "heeft", "gebruikt" or "wordt behandeld".
        if (fromVariable == EinsteinVariableType.WEATHER || fromVariable == EinsteinVariableType.PERSON_VISUAL) { return "Diegene die van " + GetDeOrHetConnector(fromVariable, fromElementIndex) + " " + fromElementName + " houdt"; }
        if (fromVariable == EinsteinVariableType.MUSIC_INSTRUMENT) { return "Diegene die " + GetDeOrHetConnector(fromVariable, fromElementIndex) + " " + fromElementName + " speelt"; }
        if (fromVariable == EinsteinVariableType.PET || fromVariable == EinsteinVariableType.CASH || fromVariable == EinsteinVariableType.HAT)
        {
            string prefix = "Diegene die ";
            prefix += GetDeOrHetConnector(fromVariable, fromElementIndex) + " " + fromElementName + " heeft";
            return prefix;
        }
        if (fromVariable == EinsteinVariableType.DRINK) { return "De drinker van " + GetDeOrHetConnector(fromVariable, fromElementIndex) + " " + fromElementName; }
        // Food names are used here without an article.
        if (fromVariable == EinsteinVariableType.EAT) { return "De eter van " + fromElementName; }
        if (fromVariable == EinsteinVariableType.SPORT) 
        {
            // Ballet (1) gets a fixed noun that replaces the name, so fromElementName isn't part
            // of the result in that case.
            if (fromElementIndex == ELEM_INDEX_BALLET)      return "De Balletdanser";
            else											return "De speler van " + fromElementName;
        }
        if (fromVariable == EinsteinVariableType.TRANSPORT) { return "De eigenaar van " + GetDeOrHetConnector(fromVariable, fromElementIndex) + " " + fromElementName; }
        if (fromVariable == EinsteinVariableType.TOOL) { return "Diegene die " + GetDeOrHetConnector(fromVariable, fromElementIndex) + " " + fromElementName + " gebruikt"; }
        if (fromVariable == EinsteinVariableType.HOSPITAL) { return "Diegene die met " + GetDeOrHetConnector(fromVariable, fromElementIndex) + " " + fromElementName + " wordt behandeld"; }
        if (fromVariable == EinsteinVariableType.SOCIAL_APP) { return "Diegene die een account op " + fromElementName + " heeft"; }
        if (fromVariable == EinsteinVariableType.PLAY_GAME) { return "Diegene die met " + GetDeOrHetConnector(fromVariable, fromElementIndex) + " " + fromElementName + " speelt"; }
        // An unmatched fromVariable gives an empty prefix, and the hint then begins with the
        // separating space that BuildHintText adds.
        return string.Empty;
    }


    /// <summary>
    /// Returns the Dutch definite article for an element: types whose elements all share one
    /// article return at once, the rest check the few element positions that differ, and types not
    /// listed, such as NAME and SOCIAL_APP, get the empty string.
    /// </summary>
    string GetDeOrHetConnector(EinsteinVariableType refVariable, int refElementIndex)
    {
        // easily return
        if (refVariable == EinsteinVariableType.PERSON_VISUAL )
        {
            // Every PERSON_VISUAL element takes "het" regardless of index.
            return "het";
        }
        if (refVariable == EinsteinVariableType.NATIONALITY ||
            refVariable == EinsteinVariableType.EAT ||
            refVariable == EinsteinVariableType.PROFESSION ||
            refVariable == EinsteinVariableType.TRANSPORT ||
            refVariable == EinsteinVariableType.TOOL)
        {
            return "de";
        }

        // tougher

        if (refVariable == EinsteinVariableType.DRINK)
        {
            if (refElementIndex == ELEM_INDEX_LEMONJUICE ||
                refElementIndex == ELEM_INDEX_BEER ||
                refElementIndex == ELEM_INDEX_WATER)
            {
                return "het";
            }
            else
            {
                return "de";
            }
        }
        if (refVariable == EinsteinVariableType.PET)
        {
            // ELEM_INDEX_RABBIT has no initializer, so this matches pet index 0; every other pet
            // gets "de".
            if (refElementIndex == ELEM_INDEX_RABBIT)
            {
                return "het";
            }
            else
            {
                return "de";
            }
        }
        if (refVariable == EinsteinVariableType.CASH)
        {
            // Here "de" is the exception: ELEM_INDEX_CASH1C (0) and ELEM_INDEX_CASH5C (1) take it,
            // while index 2 or any other index gets "het".
            if (refElementIndex == ELEM_INDEX_CASH1C ||
                refElementIndex == ELEM_INDEX_CASH5C)
            {
                return "de";
            }
            else
            {
                return "het";
            }
        }
        if (refVariable == EinsteinVariableType.WEATHER)
        {
            if (refElementIndex == ELEM_INDEX_THUNDERSTORM)
            {
                return "het";
            }
            else
            {
                return "de";
            }
        }

        if (refVariable == EinsteinVariableType.HAT)
        {
            if (refElementIndex == ELEM_INDEX_BASEBALLCAP)
            {
                return "het";
            }
            else
            {
                return "de";
            }
        }

        if (refVariable == EinsteinVariableType.SPORT)
        {
            // Sport defaults to "het" and only rugby (8) takes "de".
            if (refElementIndex == ELEM_INDEX_RUGBY)
            {
                return "de";
            }
            else
            {
                return "het";
            }
        }
        if (refVariable == EinsteinVariableType.HOSPITAL)
        {
            // ELEM_INDEX_BANDAGECROSS (2) and ELEM_INDEX_ORTOPEDICCAST (8) take "het"; other
            // hospital elements take "de".
            if (refElementIndex == ELEM_INDEX_BANDAGECROSS ||
                refElementIndex == ELEM_INDEX_ORTOPEDICCAST)
            {
                return "het";
            }
            else
            {
                return "de";
            }
        }

        if (refVariable == EinsteinVariableType.PLAY_GAME)
        {
            // ELEM_INDEX_HANDHELD (2) and ELEM_INDEX_DRIVINGWHEEL (5) take "het"; other game
            // elements take "de".
            if (refElementIndex == ELEM_INDEX_HANDHELD ||
                refElementIndex == ELEM_INDEX_DRIVINGWHEEL)
            {
                return "het";
            }
            else
            {
                return "de";
            }
        }

        if (refVariable == EinsteinVariableType.MUSIC_INSTRUMENT)
        {
            // Only the keyboard (6) takes "het"; every other instrument takes "de".
            if (refElementIndex == ELEM_INDEX_KEYBOARD)
            {
                return "het";
            }
            else
            {
                return "de";
            }
        }

        return string.Empty;
    }

}
