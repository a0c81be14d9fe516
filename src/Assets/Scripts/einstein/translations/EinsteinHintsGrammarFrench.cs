/*
 * Builds French hint sentences for the logic puzzle by joining four pieces: a subject phrase
 * chosen by the source variable's category, the French name of the source element, a verb phrase
 * chosen by the target variable's category and the positive or negative flag, and the French name
 * of the target element. Articles (un/une, le/la/l'/les, du/de la/de l'/des) are chosen by
 * comparing element indices against the index fields below, always together with the variable
 * type. Element names come from the game manager's translation manager and are wrapped in white
 * color tags. The constructor must receive a game manager before BuildHintText runs, because that
 * method reads its translation manager.
 */
using UnityEngine;

public class EinsteinHintsGrammarFrench : EinsteinBaseHintGrammar {
    /// <summary>
    /// Each index is an element's position within its own variable category, so the same number
    /// names different elements in different categories: BALLET and CHEESE are both 1. A field is
    /// only meaningful when it is compared together with the matching variable type, as every
    /// helper below does.
    /// </summary>
    readonly int ELEM_INDEX_BALLET = 1;
    readonly int ELEM_INDEX_BOXING = 6;
    readonly int ELEM_INDEX_BANANA = 0;
    readonly int ELEM_INDEX_CHEESE = 1;
    readonly int ELEM_INDEX_CHERRY = 2;
    readonly int ELEM_INDEX_CORN = 3;
    readonly int ELEM_INDEX_MUSHROOM = 4;
    readonly int ELEM_INDEX_PASTA = 5;
    readonly int ELEM_INDEX_PINNEAPLE = 6;
    readonly int ELEM_INDEX_STEAK = 7;
    readonly int ELEM_INDEX_TOMATO = 8;

    readonly int ELEM_INDEX_COFFEE = 0;
    readonly int ELEM_INDEX_LEMONJUICE = 1;
    readonly int ELEM_INDEX_MILKSHAKE = 2;
    readonly int ELEM_INDEX_BEER = 3;
    readonly int ELEM_INDEX_WATER = 4;
    readonly int ELEM_INDEX_MILK = 5;
    readonly int ELEM_INDEX_COKE = 6;
    readonly int ELEM_INDEX_WINE = 7;
    readonly int ELEM_INDEX_WHISKY = 8;

    /// <summary>
    /// These indices belong to different categories: FROG is checked only for PET, BASEBALLCAP and
    /// CROWN only for HAT, and DIME only for CASH.
    /// </summary>
    readonly int ELEM_INDEX_FROG = 5;
    readonly int ELEM_INDEX_BASEBALLCAP = 2;
    readonly int ELEM_INDEX_CROWN = 7;
    readonly int ELEM_INDEX_DIME = 2;

    /// <summary>
    /// Weather indices that are not listed here, such as 0 and 7, fall through to "le" in
    /// GetLeOrLaConnector.
    /// </summary>
    readonly int ELEM_INDEX_RAIN = 1;
    readonly int ELEM_INDEX_THUNDERSTORM = 2;
    readonly int ELEM_INDEX_CLOUDS = 3;
    readonly int ELEM_INDEX_ECLIPSE = 4;
    readonly int ELEM_INDEX_SNOW = 5;
    readonly int ELEM_INDEX_NIGHT = 6;
    readonly int ELEM_INDEX_TORNADO = 8;

    /// <summary>
    /// Tool indices that are not listed here, such as 2 and 8, get "un" in GetUnOrUneConnector.
    /// </summary>
    readonly int ELEM_INDEX_WHEELBARROW = 0;
    readonly int ELEM_INDEX_HANDSAW = 1;
    readonly int ELEM_INDEX_CLAMP = 3;
    readonly int ELEM_INDEX_DRILL = 4;
    readonly int ELEM_INDEX_TABLESAW = 5;
    readonly int ELEM_INDEX_SHOVEL = 6;
    readonly int ELEM_INDEX_ADJUSTABLEWRENCH = 7;

    readonly int ELEM_INDEX_BLOODBAG = 0;
    readonly int ELEM_INDEX_SYRINGE = 4;
    readonly int ELEM_INDEX_PILULE = 7;
    readonly int ELEM_INDEX_ORTOPEDICCAST = 8;

    readonly int ELEM_INDEX_TRUMPET = 1;
    readonly int ELEM_INDEX_FLUTE = 4;
    readonly int ELEM_INDEX_HARP = 7;
    readonly int ELEM_INDEX_GUITAR = 8;

    readonly int ELEM_INDEX_CAR = 0;
    readonly int ELEM_INDEX_BIKE = 3;
    readonly int ELEM_INDEX_AMBULANCE = 8;

    readonly int ELEM_INDEX_HEADPHONE = 1;
    readonly int ELEM_INDEX_HANDHELD = 2;
    readonly int ELEM_INDEX_DRIVINGWHEEL = 5;

    /// <summary>
    /// Source of the translation manager that supplies the localized element names.
    /// </summary>
    EinsteinGameManager einsteinGame;

    #region constructor
    public EinsteinHintsGrammarFrench(EinsteinGameManager einsteinGame) {
        this.einsteinGame = einsteinGame;
    }
    #endregion

    #region public methods
    /// <summary>
    /// Example: NATIONALITY as the source and DRINK with index 4 (WATER) as the target, positive,
    /// gives "L'" + name + " " + "boit de l'" + " " + name. The prefix already carries its own
    /// trailing space where one is needed, so only the connection text is padded on both sides
    /// here.
    /// </summary>
    public string BuildHintText(int fromElementIndex, int toElementIndex, EinsteinVariableType fromVariable, EinsteinVariableType toVariable, bool isPositive) {
        // Trim drops the trailing space left by verb + " " + connector when the connector is
        // empty. Without it, that space and the joining space would put two spaces before the
        // target name.
        string connectionText = BuildConnectionText(isPositive, toVariable, fromElementIndex, toElementIndex).Trim();
        string prefixText = getPrefixText(fromVariable, toVariable, fromElementIndex);
        string fromElementName = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.FR, fromVariable, fromElementIndex) + "</color>";
        string toElementName = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.FR, toVariable, toElementIndex) + "</color>";
        return prefixText + fromElementName + " " + connectionText + " " + toElementName;
    }
    #endregion

    #region Private methods
    /// <summary>
    /// The checks are independent ifs, but toVariable holds a single value, so at most one block
    /// assigns the text. A category with no block leaves the text empty.
    /// </summary>
    string BuildConnectionText(bool isPositive, EinsteinVariableType toVariable, int fromElementIndex, int toElementIndex) {
        string connectionText = string.Empty;
        if(toVariable == EinsteinVariableType.NAME) {
            if(isPositive) {
                connectionText = "s'appelle";
            } else {
                connectionText = "ne s'appelle pas";
            }
        }
        // Instruments take the partitive: positive with index 1 (TRUMPET) gives "joue de la", and
        // an unlisted instrument index gives "joue du".
        if(toVariable == EinsteinVariableType.MUSIC_INSTRUMENT) {
            if(isPositive) {
                connectionText = "joue " + GetDeLaOrDuConnector(toVariable, toElementIndex);
            } else {
                connectionText = "ne joue pas " + GetDeLaOrDuConnector(toVariable, toElementIndex);
            }
        }
        // PERSON_VISUAL always gets "le". WEATHER picks its article by index, for example 3
        // (CLOUDS) gives "aime les".
        if(toVariable == EinsteinVariableType.PERSON_VISUAL || toVariable == EinsteinVariableType.WEATHER) {
            if(isPositive) {
                connectionText = "aime " + GetLeOrLaConnector(toVariable, toElementIndex);
            } else {
                connectionText = "n'aime pas " + GetLeOrLaConnector(toVariable, toElementIndex);
            }
        }
        if(toVariable == EinsteinVariableType.HAT) {
            if(isPositive) {
                connectionText = "porte " + GetUnOrUneConnector(toVariable, toElementIndex);
            } else {
                connectionText = "ne porte pas " + GetUnOrUneConnector(toVariable, toElementIndex);
            }
        }
        // PET, CASH and TRANSPORT share the verb "a" and differ only in the gender article, for
        // example TRANSPORT with index 0 (CAR) gives "a une".
        if(toVariable == EinsteinVariableType.PET || toVariable == EinsteinVariableType.CASH || toVariable == EinsteinVariableType.TRANSPORT) {
            if(isPositive) {
                connectionText = "a " + GetUnOrUneConnector(toVariable, toElementIndex);
            } else {
                connectionText = "n'a pas " + GetUnOrUneConnector(toVariable, toElementIndex);
            }
        }
        // Nationality and profession take no article, so the name follows "est" directly.
        if(toVariable == EinsteinVariableType.NATIONALITY || toVariable == EinsteinVariableType.PROFESSION) {
            if(isPositive) {
                connectionText = "est";
            } else {
                connectionText = "n'est pas";
            }
        }
        if(toVariable == EinsteinVariableType.DRINK) {
            if(isPositive) {
                connectionText = "boit " + GetDeLaOrDuConnector(toVariable, toElementIndex);
            } else {
                connectionText = "ne boit pas " + GetDeLaOrDuConnector(toVariable, toElementIndex);
            }
        }
        if(toVariable == EinsteinVariableType.EAT) {
            if(isPositive) {
                connectionText = "mange " + GetDeLaOrDuConnector(toVariable, toElementIndex);
            } else {
                connectionText = "ne mange pas " + GetDeLaOrDuConnector(toVariable, toElementIndex);
            }
        }
        // Sport adds no article. The verb itself is chosen by index: 6 (BOXING) gives "fait", 1
        // (BALLET) gives "danse", and every other index gives "joue".
        if(toVariable == EinsteinVariableType.SPORT) {
            if(isPositive) {
                if(toElementIndex == ELEM_INDEX_BOXING) {
                    connectionText = "fait";
                } else if(toElementIndex == ELEM_INDEX_BALLET) {
                    connectionText = "danse";
                } else {
                    connectionText = "joue";
                }
            } else {
                if(toElementIndex == ELEM_INDEX_BOXING) {
                    connectionText = "ne fait pas";
                } else if(toElementIndex == ELEM_INDEX_BALLET) {
                    connectionText = "ne danse pas";
                } else {
                    connectionText = "ne joue pas";
                }
            }
        }
        if(toVariable == EinsteinVariableType.TOOL) {
            if(isPositive) {
                connectionText = "utilise " + GetUnOrUneConnector(toVariable, toElementIndex);
            } else {
                connectionText = "n'utilise pas " + GetUnOrUneConnector(toVariable, toElementIndex);
            }
        }
        // The participle "traité" is fixed and does not change with the article that follows it.
        if(toVariable == EinsteinVariableType.HOSPITAL) {
            if(isPositive) {
                connectionText = "est traité avec " + GetUnOrUneConnector(toVariable, toElementIndex);
            } else {
                connectionText = "n'est pas traité avec " + GetUnOrUneConnector(toVariable, toElementIndex);
            }
        }
        // Social apps use a fixed phrase with no per-element article.
        if(toVariable == EinsteinVariableType.SOCIAL_APP) {
            if(isPositive) {
                connectionText = "a un compte sur";
            } else {
                connectionText = "n'a pas de compte sur";
            }
        }
        // Only index 1 (HEADPHONE) takes "avec des". Every other game index takes "à", which is
        // never contracted with a following article.
        if(toVariable == EinsteinVariableType.PLAY_GAME) {
            if(isPositive) {
                if(toElementIndex == ELEM_INDEX_HEADPHONE) {
                    connectionText = "joue avec des";
                } else {
                    connectionText = "joue à";
                }
            } else {
                if(toElementIndex == ELEM_INDEX_HEADPHONE) {
                    connectionText = "ne joue pas avec des";
                } else {
                    connectionText = "ne joue pas à";
                }
            }
        }
        return connectionText;
    }

    /// <summary>
    /// Within each handled category, the listed indices return "une" and any other index returns
    /// "un". A category that is not handled returns an empty string. Example: TOOL with index 3
    /// (CLAMP) gives "une", and TOOL with index 2 gives "un".
    /// </summary>
    string GetUnOrUneConnector(EinsteinVariableType refVariable, int refElementIndex) {
        if(refVariable == EinsteinVariableType.PET) {
            if(refElementIndex == ELEM_INDEX_FROG) {
                return "une";
            }
            return "un";
        } else if(refVariable == EinsteinVariableType.CASH) {
            if(refElementIndex == ELEM_INDEX_DIME) {
                return "une";
            }
            return "un";
        } else if(refVariable == EinsteinVariableType.HAT) {
            if(refElementIndex == ELEM_INDEX_BASEBALLCAP || refElementIndex == ELEM_INDEX_CROWN) {
                return "une";
            }
            return "un";
        } else if(refVariable == EinsteinVariableType.TOOL) {
            // Seven tool indices are feminine, so only the remaining indices reach "un".
            if(refElementIndex == ELEM_INDEX_WHEELBARROW || refElementIndex == ELEM_INDEX_HANDSAW || refElementIndex == ELEM_INDEX_CLAMP ||
                refElementIndex == ELEM_INDEX_DRILL || refElementIndex == ELEM_INDEX_TABLESAW || refElementIndex == ELEM_INDEX_SHOVEL || refElementIndex == ELEM_INDEX_ADJUSTABLEWRENCH) {
                return "une";
            }
            return "un";
        } else if(refVariable == EinsteinVariableType.HOSPITAL) {
            if(refElementIndex == ELEM_INDEX_BLOODBAG || refElementIndex == ELEM_INDEX_SYRINGE || refElementIndex == ELEM_INDEX_PILULE || refElementIndex == ELEM_INDEX_ORTOPEDICCAST) {
                return "une";
            }
            return "un";
        } else if(refVariable == EinsteinVariableType.TRANSPORT) {
            // For transport, indices 0, 3 and 8 are feminine and the rest are masculine.
            if(refElementIndex == ELEM_INDEX_CAR || refElementIndex == ELEM_INDEX_BIKE || refElementIndex == ELEM_INDEX_AMBULANCE) {
                return "une";
            }
            return "un";
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns a definite article for PERSON_VISUAL and WEATHER, which are the two categories the
    /// callers pass in. Any unhandled category returns an empty string.
    /// </summary>
    string GetLeOrLaConnector(EinsteinVariableType refVariable, int refElementIndex) {
        if(refVariable == EinsteinVariableType.PERSON_VISUAL) {
            return "le";
        } else if(refVariable == EinsteinVariableType.HAT) {
            if(refElementIndex == ELEM_INDEX_BASEBALLCAP || refElementIndex == ELEM_INDEX_CROWN) {
                return "la";
            }
            return "le";
        } else if(refVariable == EinsteinVariableType.WEATHER) {
            // Weather order of checks: 1, 5, 6 and 8 give "la", 2 and 4 give the elided "l'", 3
            // gives the plural "les", and anything else falls through to "le".
            if(refElementIndex == ELEM_INDEX_RAIN || refElementIndex == ELEM_INDEX_SNOW || refElementIndex == ELEM_INDEX_NIGHT || refElementIndex == ELEM_INDEX_TORNADO) {
                return "la";
            }
            if(refElementIndex == ELEM_INDEX_THUNDERSTORM || refElementIndex == ELEM_INDEX_ECLIPSE) {
                return "l'";
            }
            if(refElementIndex == ELEM_INDEX_CLOUDS) {
                return "les";
            }
            return "le";
        }
        return string.Empty;
    }

    /// <summary>
    /// Picks the partitive article. EAT and DRINK map each listed index to one form, and an index
    /// outside the lists falls through the later category checks to an empty string.
    /// MUSIC_INSTRUMENT defaults to "du".
    /// </summary>
    string GetDeLaOrDuConnector(EinsteinVariableType refVariable, int refElementIndex) {
        if(refVariable == EinsteinVariableType.EAT) {
            // Food example: 0, 2 and 8 give "de la", 6 gives the elided "de l'", 1, 3, 4 and 7
            // give "du", and 5 gives the plural "des".
            if(refElementIndex == ELEM_INDEX_BANANA || refElementIndex == ELEM_INDEX_CHERRY || refElementIndex == ELEM_INDEX_TOMATO) {
                return "de la";
            }
            if(refElementIndex == ELEM_INDEX_PINNEAPLE) {
                return "de l'";
            }
            if(refElementIndex == ELEM_INDEX_CHEESE || refElementIndex == ELEM_INDEX_CORN || refElementIndex == ELEM_INDEX_MUSHROOM ||
                refElementIndex == ELEM_INDEX_STEAK) {
                return "du";
            }
            if(refElementIndex == ELEM_INDEX_PASTA) {
                return "des";
            }
        }
        if(refVariable == EinsteinVariableType.DRINK) {
            // Drink example: 1 and 3 give "de la", 4 gives "de l'", and 0, 2, 5, 6, 7 and 8 give
            // "du".
            if(refElementIndex == ELEM_INDEX_LEMONJUICE || refElementIndex == ELEM_INDEX_BEER) {
                return "de la";
            }  
            if(refElementIndex == ELEM_INDEX_WATER) {
                return "de l'";
            }  
            if(refElementIndex == ELEM_INDEX_COFFEE || refElementIndex == ELEM_INDEX_MILKSHAKE || refElementIndex == ELEM_INDEX_MILK ||
                refElementIndex == ELEM_INDEX_COKE || refElementIndex == ELEM_INDEX_WINE || refElementIndex == ELEM_INDEX_WHISKY) {
                return "du";
            }
        }
        if(refVariable == EinsteinVariableType.MUSIC_INSTRUMENT) {
            if(refElementIndex == ELEM_INDEX_TRUMPET || refElementIndex == ELEM_INDEX_FLUTE || refElementIndex == ELEM_INDEX_HARP || refElementIndex == ELEM_INDEX_GUITAR) {
                return "de la";
            }
            return "du";
        }
        return string.Empty;
    }

    /// <summary>
    /// Builds the subject phrase that names the person through the source element. Most results end
    /// with a space so the colored name can follow. The elided forms ("L'", water and index 6 food)
    /// have no trailing space, so the name attaches right after the apostrophe.
    /// </summary>
    string getPrefixText(EinsteinVariableType fromVariable, EinsteinVariableType toVariable, int fromElementIndex) {
        if(fromVariable == EinsteinVariableType.NATIONALITY || fromVariable == EinsteinVariableType.PROFESSION) {
            return "L'";
        } else if(fromVariable == EinsteinVariableType.PET || fromVariable == EinsteinVariableType.CASH) {
            // Example: PET with index 5 (FROG) gives "Celui qui a une ", and any other pet index
            // gives "Celui qui a un ".
            return "Celui qui a " + GetUnOrUneConnector(fromVariable, fromElementIndex) + " ";
        } else if(fromVariable == EinsteinVariableType.PERSON_VISUAL || fromVariable == EinsteinVariableType.WEATHER) {
            return "Celui qui aime " + GetLeOrLaConnector(fromVariable, fromElementIndex) + " ";
        } else if(fromVariable == EinsteinVariableType.HAT) {
            return "Celui qui porte " + GetUnOrUneConnector(fromVariable, fromElementIndex) + " ";
        } else if(fromVariable == EinsteinVariableType.MUSIC_INSTRUMENT) {
            return "La personne qui joue " + GetDeLaOrDuConnector(fromVariable, fromElementIndex) + " ";
        } else if(fromVariable == EinsteinVariableType.DRINK) {
            // Index 4 yields "de l'", so the space is left out and the elision attaches to the
            // name.
            if(fromElementIndex == ELEM_INDEX_WATER) {
                return "Celui qui boit " + GetDeLaOrDuConnector(fromVariable, fromElementIndex);
            }
            return "Celui qui boit " + GetDeLaOrDuConnector(fromVariable, fromElementIndex) + " ";
        } else if(fromVariable == EinsteinVariableType.EAT) {
            // Example: index 6 gives "Le mangeur de l'" with no space, while index 5 gives "Le
            // mangeur des " with one.
            if(fromElementIndex == ELEM_INDEX_PINNEAPLE) {
                return "Le mangeur " + GetDeLaOrDuConnector(fromVariable, fromElementIndex);
            }
            return "Le mangeur " + GetDeLaOrDuConnector(fromVariable, fromElementIndex) + " ";
        } else if(fromVariable == EinsteinVariableType.SPORT) {
            // Sport mirrors the verb choice in BuildConnectionText and adds no article.
            if(fromElementIndex == ELEM_INDEX_BALLET) {
                return "Celui qui danse ";
            } else if(fromElementIndex == ELEM_INDEX_BOXING) {
                return "Celui qui fait ";
            }
            return "Celui qui joue ";
        } else if(fromVariable == EinsteinVariableType.TRANSPORT) {
            // Transport is phrased as ownership, "Le propriétaire de" followed by un or une,
            // instead of the "Celui qui a" form used for pets and cash.
            return "Le propriétaire de " + GetUnOrUneConnector(fromVariable, fromElementIndex) + " ";
        } else if(fromVariable == EinsteinVariableType.TOOL) {
            return "Celui qui utilise " + GetUnOrUneConnector(fromVariable, fromElementIndex) + " ";
        } else if(fromVariable == EinsteinVariableType.HOSPITAL) {
            return "Celui qui est traité avec " + GetUnOrUneConnector(fromVariable, fromElementIndex) + " ";
        } else if(fromVariable == EinsteinVariableType.SOCIAL_APP) {
            return "Celui qui a un compte sur ";
        } else if(fromVariable == EinsteinVariableType.PLAY_GAME) {
            // Uses the same headphone split as the PLAY_GAME connection text.
            if(fromElementIndex == ELEM_INDEX_HEADPHONE) {
                return "La personne qui joue avec des ";
            }
            return "La personne qui joue à ";
        }
        // An unhandled source category gets no prefix, so the sentence begins directly with the
        // colored source name.
        return string.Empty;
    }
    #endregion
}
