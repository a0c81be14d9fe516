/*
 * Builds the English sentence for one hint by joining a subject prefix chosen by fromVariable, the
 * from element's name, a verb phrase chosen by toVariable, and the to element's name. Both names
 * are fetched in EN from the game's translation manager and wrapped in a white color tag.
 * getPrefixText and BuildConnectionText choose the fixed wording, and getAorANfromWord adds "a" or
 * "an" for pets, cash, hats and transport by looking at the element's English name. Boxing as the
 * from element is handled as a special case in BuildHintText.
 */
using UnityEngine;

public class EinsteinHintsGrammarEnglish : EinsteinBaseHintGrammar
{
    EinsteinGameManager einsteinGame;

    /// <summary>
    /// Sport positions that get their own verbs and subject wording; any other sport index is
    /// treated as a game that is played.
    /// </summary>
    readonly int ELEM_INDEX_BALLET = 1;
    readonly int ELEM_INDEX_BOXING = 6;

    /// <summary>
    /// CASH position that always takes "a", skipping the vowel test in getAorANfromWord.
    /// </summary>
    readonly int ELEM_INDEX_ONE_DOLLAR_BILL = 4;

   
    public EinsteinHintsGrammarEnglish(EinsteinGameManager einsteinGame)
    {
        this.einsteinGame = einsteinGame;
    }

    /// <summary>
    /// Unlike the Dutch builder, the prefix here excludes the name and ends with a space, so the
    /// name follows it directly. Example: fromVariable DRINK and toVariable NAME, positive, yield
    /// "The drinker of " plus the tagged drink name, " is called ", and the tagged name.
    /// </summary>
    public string BuildHintText(int fromElementIndex, int toElementIndex, EinsteinVariableType fromVariable, EinsteinVariableType toVariable, bool isPositive)
    {
        // get connection text
        string connectionText = BuildConnectionText(fromVariable, isPositive, toVariable, fromElementIndex, toElementIndex);
        // Removes surrounding whitespace from the connection text before the spaces are added
        // around it.
        connectionText = connectionText.Trim();
        // build whole hint text from parts
        string prefixText = getPrefixText(fromVariable, toVariable, fromElementIndex);
        string fromElementName = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.EN, fromVariable, fromElementIndex) + "</color>";
        string toElementName = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.EN, toVariable, toElementIndex) + "</color>";
        // A boxing from element replaces the prefix with "The " before the name and "fighter"
        // after it, returning before the general join.
        if (fromVariable == EinsteinVariableType.SPORT && fromElementIndex == ELEM_INDEX_BOXING) { return "The " + fromElementName + " fighter " + connectionText + " " + toElementName; }
        // NAME and any other fromVariable without a prefix give an empty string, so the hint then
        // starts with the tagged name itself.
        string wholeHintText = prefixText + fromElementName + " " + connectionText + " " + toElementName ;
        return wholeHintText;
    }

    /// <summary>
    /// Picks the verb phrase for toVariable; the blocks test separate values, so at most one
    /// assigns, and an unlisted toVariable yields the empty string. fromVariable matters only for
    /// WEATHER and for PET, CASH or HAT targets, where "also" is added when the subject comes from
    /// the same group.
    /// </summary>
    string BuildConnectionText(EinsteinVariableType fromVariable, bool isPositive, EinsteinVariableType toVariable, int fromElementIndex, int toElementIndex)
    {
        string bridgeWords = string.Empty;


        if (toVariable == EinsteinVariableType.NAME)
        {
            if (isPositive)                                     bridgeWords = "is called";
            else                                                bridgeWords = "isn't called";
        }

        if (toVariable == EinsteinVariableType.MUSIC_INSTRUMENT)
        {
            if (isPositive)                                     bridgeWords = "plays the";
            else                                                bridgeWords = "doesn't play the";
        }

        if (toVariable == EinsteinVariableType.PERSON_VISUAL )
        {
            if (isPositive)                                     bridgeWords = "likes";
            else                                                bridgeWords = "doesn't like";
        }

        if (toVariable == EinsteinVariableType.WEATHER)
        {
            // Weather to weather says "also likes" when positive; the negative form is the same
            // whichever variable the subject comes from.
            if (fromVariable == EinsteinVariableType.WEATHER)
            {
                if (isPositive)                                 bridgeWords = "also likes";
                else                                            bridgeWords = "doesn't like";
            }
            else
            {
                if (isPositive)                                 bridgeWords = "likes";
                else                                            bridgeWords = "doesn't like";
            }
        }

        if (toVariable == EinsteinVariableType.PET || toVariable == EinsteinVariableType.CASH || toVariable == EinsteinVariableType.HAT)
        {
            if (fromVariable == EinsteinVariableType.PET || fromVariable == EinsteinVariableType.CASH || fromVariable == EinsteinVariableType.HAT)
            {
                if (isPositive)                                 bridgeWords = "also has ";
                else                                            bridgeWords = "doesn't have ";
            }
            else
            {
                if (isPositive)                                 bridgeWords = "has ";
                else                                            bridgeWords = "doesn't have ";
            }

            // The trailing space in the verb lets the article follow; the name is uppercased only
            // for the vowel test, and the tagged element name itself is added later by
            // BuildHintText. Example: a pet whose English name starts with E gives "has an".
            string toElementName = einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.EN, toVariable, toElementIndex);

            bridgeWords = bridgeWords + getAorANfromWord(toElementName.ToUpper(), toVariable, toElementIndex);
        }
        if (toVariable == EinsteinVariableType.NATIONALITY ||  toVariable == EinsteinVariableType.PROFESSION)
        {
            if (isPositive)                                     bridgeWords = "is";
            else                                                bridgeWords = "isn't";
        }

        if (toVariable == EinsteinVariableType.DRINK)
        {
            if (isPositive)                                     bridgeWords = "drinks";
            else                                                bridgeWords = "doesn't drink";
        }

        if (toVariable == EinsteinVariableType.EAT)
        {
            if (isPositive)                                     bridgeWords = "eats";
            else                                                bridgeWords = "doesn't eat";
        }

        if (toVariable == EinsteinVariableType.SPORT)
        {

            if (isPositive)
            {
                if (toElementIndex == ELEM_INDEX_BOXING)        bridgeWords = "practices";
                else if (toElementIndex == ELEM_INDEX_BALLET)   bridgeWords = "dances";
                else											bridgeWords = "plays";
            }
            else
            {
                if (toElementIndex == ELEM_INDEX_BOXING)        bridgeWords = "doesn't practice";
                else if (toElementIndex == ELEM_INDEX_BALLET)   bridgeWords = "doesn't dance";
                else											bridgeWords = "doesn't play";
            }

        }

        if (toVariable == EinsteinVariableType.TRANSPORT)
        {
            if (isPositive)                                     bridgeWords = "owns ";
            else                                                bridgeWords = "doesn't own ";

            string toElementName = einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.EN, toVariable, toElementIndex);

            // Same article step as for pets, so transport reads "owns a" or "owns an" before the
            // name.
            bridgeWords =  bridgeWords + getAorANfromWord(toElementName.ToUpper(), toVariable, toElementIndex);
        }

        if (toVariable == EinsteinVariableType.TOOL)
        {
            if (isPositive)                                     bridgeWords = "uses the";
            else                                                bridgeWords = "doesn't use the";
        }
        if (toVariable == EinsteinVariableType.HOSPITAL)
        {
            if (isPositive)                                     bridgeWords = "is treated with";
            else                                                bridgeWords = "isn't treated with";
        }
        if (toVariable == EinsteinVariableType.SOCIAL_APP)
        {
            if (isPositive)                                     bridgeWords = "has an account on";
            else                                                bridgeWords = "doesn't have an account on";
        }
        if (toVariable == EinsteinVariableType.PLAY_GAME)
        {
            if (isPositive)                                     bridgeWords = "plays with the";
            else                                                bridgeWords = "doesn't play with the";
        }


        // Returned untrimmed; BuildHintText trims it.
        return bridgeWords;
    }



    /// <summary>
    /// Each prefix ends with a space, since BuildHintText puts the tagged from name right after it.
    /// </summary>
    string getPrefixText(EinsteinVariableType fromVariable, EinsteinVariableType toVariable, int fromElementIndex)
    {
        if (fromVariable == EinsteinVariableType.NATIONALITY || fromVariable == EinsteinVariableType.PROFESSION) { return "The "; }
        if (fromVariable == EinsteinVariableType.WEATHER || fromVariable == EinsteinVariableType.PERSON_VISUAL ) { return "The one that likes "; }
        if (fromVariable == EinsteinVariableType.MUSIC_INSTRUMENT) { return "The one that plays the "; }
        // Only this branch looks up the name, to choose "a" or "an"; example: a hat whose name
        // begins with U gives "The one that has an ".
        if (fromVariable == EinsteinVariableType.PET || fromVariable == EinsteinVariableType.CASH || fromVariable == EinsteinVariableType.HAT)
        {
            string prefix = "The one that has ";
            string fromElementName = einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.EN, fromVariable, fromElementIndex);
            prefix = prefix + getAorANfromWord(fromElementName.ToUpper(), fromVariable, fromElementIndex) + " ";
            return prefix;
        }
        if (fromVariable == EinsteinVariableType.DRINK) { return "The drinker of "; }
        if (fromVariable == EinsteinVariableType.EAT) { return "The eater of "; }
        if (fromVariable == EinsteinVariableType.SPORT) 
        {
            // Ballet (1) and boxing (6) get their own nouns; every other sport uses "The player of
            // ".
            if (fromElementIndex == ELEM_INDEX_BALLET)      return "The dancer of ";
            if (fromElementIndex == ELEM_INDEX_BOXING)      return "The fighter of ";
                                                            return "The player of ";
        }
        if (fromVariable == EinsteinVariableType.TRANSPORT) { return "The owner of the "; }
        if (fromVariable == EinsteinVariableType.TOOL) { return "The one that uses "; }
        if (fromVariable == EinsteinVariableType.HOSPITAL) { return "The one being treated with "; }
        if (fromVariable == EinsteinVariableType.SOCIAL_APP) { return "He who has an account on "; }
        if (fromVariable == EinsteinVariableType.PLAY_GAME) { return "The person that plays with "; }
        // NAME and any unlisted type fall through to the empty string, leaving the bare name as
        // the subject.
        return string.Empty;
    }


    /// <summary>
    /// Chooses the indefinite article from the first letter only, so it goes by spelling, not
    /// sound; an empty name makes the [0] index throw IndexOutOfRangeException.
    /// </summary>
    string getAorANfromWord(string elementName, EinsteinVariableType refVariable, int refElementIndex)
    {
        if (refVariable == EinsteinVariableType.CASH && refElementIndex == ELEM_INDEX_ONE_DOLLAR_BILL)
        {
            return "a";
        }
        // Builds a one-character string so the vowel test can use string.Contains; uppercasing
        // makes lowercase vowels match too.
        string firstletter = string.Empty + elementName.ToUpper()[0];
        if ("AEIOU".Contains(firstletter))                      return "an";
                                                                return "a";
    }
}
