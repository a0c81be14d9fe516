/*
 * Builds German hint sentences for the Einstein puzzle by joining a subject phrase for the source
 * element to a verb phrase for the target element. BuildHintText calls BuildConnectionText, which
 * chooses a verb by the target variable type and whether the hint is positive. It then calls
 * GetPrefixText, which wraps the source element in a bare name, an article or a relative clause
 * according to its variable type. Both methods get German element names from the game manager's
 * translation manager and wrap them in white rich-text color tags. Articles come from a gender
 * table indexed by variable type and element index, with hard-coded exceptions for pets, cash,
 * hats and hospital items.
 */
using UnityEngine;

public class EinsteinHintsGrammarGerman : EinsteinBaseHintGrammar 
{
	/// <summary>
	/// Set by the constructor. Its translationManager supplies every German element name, so it
	/// must be non-null before any hint is built.
	/// </summary>
	private EinsteinGameManager einsteinGame;

	/// <summary>
	/// Article codes stored in dasDerDiePrefixesByElem. Each connector method treats any value
	/// other than das or der as feminine, giving 'die', dative 'der' or 'eine'.
	/// </summary>
	private static readonly int PREFIX_DER = 1;
	private static readonly int PREFIX_DIE = 2;
	private static readonly int PREFIX_DAS = 3;

	/// <summary>
	/// Indices count within their own variable type, so numbers repeat across categories: ballet,
	/// cheese and rat are all 1. A constant only means something when the matching variable type
	/// has also been checked, as every comparison below does.
	/// </summary>
	private readonly int ELEM_INDEX_BALLET = 1;
	private readonly int ELEM_INDEX_BOXING = 6;
	private readonly int ELEM_INDEX_RUGBY = 8;
	private readonly int ELEM_INDEX_BANANA = 0;
	private readonly int ELEM_INDEX_CHEESE = 1;
	private readonly int ELEM_INDEX_CHERRY = 2;
	private readonly int ELEM_INDEX_CORN = 3;
	private readonly int ELEM_INDEX_MUSHROOM = 4;
	private readonly int ELEM_INDEX_PASTA = 5;
	private readonly int ELEM_INDEX_PINNEAPLE = 6;
	private readonly int ELEM_INDEX_STEAK = 7;
	private readonly int ELEM_INDEX_TOMATO = 8;
	private readonly int ELEM_INDEX_COFFEE = 0;
	private readonly int ELEM_INDEX_LEMONJUICE = 1;
	private readonly int ELEM_INDEX_MILKSHAKE = 2;
	private readonly int ELEM_INDEX_BEER = 3;
	private readonly int ELEM_INDEX_WATER = 4;
	private readonly int ELEM_INDEX_MILK = 5;
	private readonly int ELEM_INDEX_COKE = 6;
	private readonly int ELEM_INDEX_WINE = 7;
	private readonly int ELEM_INDEX_WHISKY = 8;
	private readonly int ELEM_INDEX_RABBIT = 0;
	private readonly int ELEM_INDEX_RAT = 1;
	private readonly int ELEM_INDEX_FROG = 5;
	private readonly int ELEM_INDEX_CAT = 7;
	private readonly int ELEM_INDEX_BASEBALLCAP = 2;
	private readonly int ELEM_INDEX_CROWN = 7;
	private readonly int ELEM_INDEX_DIME = 2;
	private readonly int ELEM_INDEX_RAIN = 1;
	private readonly int ELEM_INDEX_THUNDERSTORM = 2;
	private readonly int ELEM_INDEX_CLOUDS = 3;
	private readonly int ELEM_INDEX_ECLIPSE = 4;
	private readonly int ELEM_INDEX_SNOW = 5;
	private readonly int ELEM_INDEX_NIGHT = 6;
	private readonly int ELEM_INDEX_TORNADO = 8;
	private readonly int ELEM_INDEX_HANDSAW = 1;
	private readonly int ELEM_INDEX_CLAMP = 3;
	private readonly int ELEM_INDEX_DRILL = 4;
	private readonly int ELEM_INDEX_TABLESAW = 5;
	private readonly int ELEM_INDEX_WHEELBARROW = 0;
	private readonly int ELEM_INDEX_SHOVEL = 6;
	private readonly int ELEM_INDEX_ADJUSTABLEWRENCH = 7;
	private readonly int ELEM_INDEX_BLOODBAG = 0;
	private readonly int ELEM_INDEX_SYRINGE = 4;
	private readonly int ELEM_INDEX_PILL = 7;
	private readonly int ELEM_INDEX_ORTOPEDICCAST = 8;
	private readonly int ELEM_INDEX_TRUMPET = 1;
	private readonly int ELEM_INDEX_FLUTE = 4;
	private readonly int ELEM_INDEX_HARP = 7;
	private readonly int ELEM_INDEX_GUITAR = 8;
	private readonly int ELEM_INDEX_BIKE = 3;
	private readonly int ELEM_INDEX_AMBULANCE = 8;
	private readonly int ELEM_INDEX_CAR = 0;
	private readonly int ELEM_INDEX_HEADPHONE = 1;
	private readonly int ELEM_INDEX_HANDHELD = 2;
	private readonly int ELEM_INDEX_DRIVINGWHEEL = 5;

	/// <summary>
	/// Grammatical gender per element. The row is the variable type cast to int and the column is
	/// the element index, giving 17 rows of 9 columns (indices 0 to 8). Looking up a type or index
	/// outside that range throws IndexOutOfRangeException in the nominative, dative and fallback
	/// indefinite lookups.
	/// </summary>
	private readonly int[,] dasDerDiePrefixesByElem = new int[,] {
		{ PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS },
		{ PREFIX_DIE, PREFIX_DER, PREFIX_DER, PREFIX_DIE, PREFIX_DIE, PREFIX_DER, PREFIX_DER, PREFIX_DIE, PREFIX_DER },
		{ PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DAS, PREFIX_DAS, PREFIX_DIE, PREFIX_DIE, PREFIX_DER, PREFIX_DER },
		{ PREFIX_DIE, PREFIX_DER, PREFIX_DIE, PREFIX_DER, PREFIX_DER, PREFIX_DIE, PREFIX_DIE, PREFIX_DAS, PREFIX_DIE },
		{ PREFIX_DER, PREFIX_DIE, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DIE, PREFIX_DER },
		{ PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS },
		{ PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER },
		{ PREFIX_DIE, PREFIX_DER, PREFIX_DAS, PREFIX_DIE, PREFIX_DIE, PREFIX_DER, PREFIX_DIE, PREFIX_DER, PREFIX_DER },
		{ PREFIX_DER, PREFIX_DER, PREFIX_DIE, PREFIX_DER, PREFIX_DIE, PREFIX_DER, PREFIX_DER, PREFIX_DIE, PREFIX_DIE },
		{ PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DER },
		{ PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS },
		{ PREFIX_DAS, PREFIX_DER, PREFIX_DER, PREFIX_DAS, PREFIX_DAS, PREFIX_DER, PREFIX_DER, PREFIX_DAS, PREFIX_DER },
		{ PREFIX_DIE, PREFIX_DIE, PREFIX_DIE, PREFIX_DIE, PREFIX_DER, PREFIX_DIE, PREFIX_DIE, PREFIX_DER, PREFIX_DER },
		{ PREFIX_DER, PREFIX_DAS, PREFIX_DIE, PREFIX_DAS, PREFIX_DIE, PREFIX_DAS, PREFIX_DAS, PREFIX_DIE, PREFIX_DER },
		{ PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS, PREFIX_DAS },
		{ PREFIX_DER, PREFIX_DER, PREFIX_DER, PREFIX_DIE, PREFIX_DER, PREFIX_DAS, PREFIX_DIE, PREFIX_DIE, PREFIX_DIE },
		{ PREFIX_DIE, PREFIX_DIE, PREFIX_DAS, PREFIX_DAS, PREFIX_DIE, PREFIX_DAS, PREFIX_DAS, PREFIX_DIE, PREFIX_DIE }
	};

	public EinsteinHintsGrammarGerman(EinsteinGameManager einsteinGame)
	{
		this.einsteinGame = einsteinGame;
	}

	/// <summary>
	/// The result is the prefix, one space, then the connection. Example: a NAME source with a
	/// positive NATIONALITY target gives the colored name + ' ist ' + the colored nationality.
	/// </summary>
	public string BuildHintText(int fromElementIndex, int toElementIndex, EinsteinVariableType fromVariable, EinsteinVariableType toVariable, bool isPositive)
	{
		// If no branch matches the target type, the connection is empty and the result is the
		// prefix followed by a single space.
		string connection_text = BuildConnectionText(fromVariable, isPositive, toVariable, fromElementIndex, toElementIndex).Trim();

		string prefix_text = GetPrefixText(fromVariable, toVariable, fromElementIndex);

		return prefix_text + " " + connection_text;
	}

	private string BuildConnectionText(EinsteinVariableType fromVariable, bool isPositive, EinsteinVariableType toVariable, int fromElementIndex, int toElementIndex)
	{
		// The target name is colored white so that it stands out in the hint text.
		string to_element_text = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.DE, toVariable, toElementIndex) + "</color>";
		// Each following block tests a different target type, so at most one of them assigns. An
		// unmatched type returns this empty string.
		string connection_text = string.Empty;
		 
		if (toVariable == EinsteinVariableType.NAME)
		{
			if (isPositive)
			{
				connection_text = "heißt " + to_element_text;
			} else
			{
				connection_text = "heißt nicht " + to_element_text;
			}
		}

		if (toVariable == EinsteinVariableType.MUSIC_INSTRUMENT)
		{
			if (isPositive)
			{
				// The definite article comes from the gender table row of the target type.
				connection_text = "spielt " + GetDieDasDerNominativConnector(toVariable, toElementIndex) + " " + to_element_text;
			} else
			{
				connection_text = "spielt nicht " + GetDieDasDerNominativConnector(toVariable, toElementIndex) + " " + to_element_text;
			}
		}

		if (toVariable == EinsteinVariableType.PERSON_VISUAL)
		{
			if (isPositive)
			{
				connection_text = "mag " + GetDieDasDerNominativConnector(toVariable, toElementIndex) + " " + to_element_text;
			} else
			{
				// In this form the negation sits at the end of the clause ('mag der X nicht')
				// rather than after the verb.
				connection_text = "mag " + GetDieDasDerNominativConnector(toVariable, toElementIndex) + " " + to_element_text + " nicht";
			}
		}

		if (toVariable == EinsteinVariableType.WEATHER)
		{
			if (isPositive)
			{
				connection_text = "mag " + to_element_text;
			} else
			{
				connection_text = "mag nicht " + to_element_text;
			}
		}

		// For these three types the indefinite article comes from fixed index checks in
		// GetEinEineEinenConnector, not from the table.
		if (toVariable == EinsteinVariableType.PET || toVariable == EinsteinVariableType.CASH || toVariable == EinsteinVariableType.HAT)
		{
			if (isPositive)
			{
				connection_text = "hat " + GetEinEineEinenConnector(toVariable, toElementIndex) + " " + to_element_text;
			} else
			{
				// Prefixing 'k' turns the indefinite article into its negation: 'ein' becomes
				// 'kein', 'eine' becomes 'keine' and 'einen' becomes 'keinen'.
				connection_text = "hat k" + GetEinEineEinenConnector(toVariable, toElementIndex) + " " + to_element_text;
			}
		}

		if (toVariable == EinsteinVariableType.NATIONALITY || toVariable == EinsteinVariableType.PROFESSION)
		{
			if (isPositive)
			{
				connection_text = "ist " + to_element_text;
			} else
			{
				connection_text = "ist nicht " + to_element_text;
			}
		}

		if (toVariable == EinsteinVariableType.DRINK)
		{
			if (isPositive)
			{
				connection_text = "trinkt " + to_element_text;
			} else
			{
				// DRINK and EAT reach the table fallback of GetEinEineEinenConnector. A der code
				// gives 'keinen', a das code gives 'kein' and anything else gives 'keine'.
				connection_text = "trinkt k" + GetEinEineEinenConnector(toVariable, toElementIndex) + " " + to_element_text;
			}
		}

		if (toVariable == EinsteinVariableType.EAT)
		{
			if (isPositive)
			{
				connection_text = "isst " + to_element_text;
			} else
			{
				connection_text = "isst k" + GetEinEineEinenConnector(toVariable, toElementIndex) + " " + to_element_text;
			}
		}

		if (toVariable == EinsteinVariableType.SPORT)
		{
			if (isPositive)
			{
				// The sport verb depends on the element: boxing (6) uses 'ist', ballet (1) uses
				// 'tanzt' and every other sport index uses 'spielt'.
				if (toElementIndex == ELEM_INDEX_BOXING)
				{
					connection_text = "ist " + to_element_text;
				} else if (toElementIndex == ELEM_INDEX_BALLET)
				{
					connection_text = "tanzt " + to_element_text;
				} else
				{
					connection_text = "spielt " + to_element_text;
				}
			} else
			{
				if (toElementIndex == ELEM_INDEX_BOXING)
				{
					connection_text = "ist nicht " + to_element_text;
				} else if (toElementIndex == ELEM_INDEX_BALLET)
				{
					connection_text = "tanzt kein " + to_element_text;
				} else
				{
					connection_text = "spielt nicht " + to_element_text;
				}
			}
		}

		if (toVariable == EinsteinVariableType.TRANSPORT)
		{
			if (isPositive)
			{
				// Transport always takes 'ein' or 'kein' without a gender lookup.
				connection_text = "besitzt ein " + to_element_text;
			} else
			{
				connection_text = "besitzt kein " + to_element_text;
			}
		}

		if (toVariable == EinsteinVariableType.TOOL)
		{
			if (isPositive)
			{
				connection_text = "benutzt " + GetDieDasDerNominativConnector(toVariable, toElementIndex) + " " + to_element_text;
			} else
			{
				connection_text = "benutzt " + GetDieDasDerNominativConnector(toVariable, toElementIndex) + " " + to_element_text + " nicht";
			}
		}

		if (toVariable == EinsteinVariableType.HOSPITAL)
		{
			if (isPositive)
			{
				// GetEinerEinemConnector returns 'einer' for syringe (4) and pill (7) and 'einem'
				// for every other hospital index.
				connection_text = "wird mit " + GetEinerEinemConnector(toVariable, toElementIndex) + " " + to_element_text + " behandelt";
			} else
			{
				connection_text = "wird nicht mit " + GetEinerEinemConnector(toVariable, toElementIndex) + " " + to_element_text + " behandelt";
			}
		}

		if (toVariable == EinsteinVariableType.SOCIAL_APP)
		{
			if (isPositive)
			{
				connection_text = "hat einen account auf " + to_element_text;
			} else
			{
				connection_text = "hat keinen account auf " + to_element_text;
			}
		}

		if (toVariable == EinsteinVariableType.PLAY_GAME)
		{
			if (isPositive)
			{
				connection_text = "spielt mit " + GetDieDasDerNominativConnector(toVariable, toElementIndex) + " " + to_element_text;
			} else
			{
				connection_text = "spielt nicht mit " + GetDieDasDerNominativConnector(toVariable, toElementIndex) + " " + to_element_text;
			}
		}

		return connection_text;
	}

	/// <summary>
	/// Each source type gets its own subject form. NAME uses the bare name, NATIONALITY and
	/// PROFESSION use an article plus the element, and most others use a relative clause ending in
	/// a comma so that the verb phrase follows. Any type not listed gives an empty prefix.
	/// </summary>
	private string GetPrefixText(EinsteinVariableType fromVariable, EinsteinVariableType toVariable, int fromElementIndex)
	{	
		string from_element_text = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.DE, fromVariable, fromElementIndex) + "</color>";

		if (fromVariable == EinsteinVariableType.NAME)
		{
			return from_element_text;
		}

		if (fromVariable == EinsteinVariableType.NATIONALITY || fromVariable == EinsteinVariableType.PROFESSION)
		{
			string article_and_element_text = GetDieDasDerNominativConnector(fromVariable, fromElementIndex) + " " + from_element_text;
			// Capitalizes the article so it can start the sentence, for example turning 'der X'
			// into 'Der X'. Index 0 always exists because the article is one of three non-empty
			// strings.
			string output = char.ToUpper(article_and_element_text[0]) + article_and_element_text.Substring(1);

			return output;
		}

		if (fromVariable == EinsteinVariableType.WEATHER || fromVariable == EinsteinVariableType.PERSON_VISUAL)
		{
			// Example: this produces 'Derjenige, der die X mag,', and BuildHintText then appends
			// the target's verb phrase.
			return "Derjenige, der " + GetDieDasDerNominativConnector(fromVariable, fromElementIndex) + " " + from_element_text + " mag,";
		}

		if (fromVariable == EinsteinVariableType.MUSIC_INSTRUMENT)
		{
			return "Die Person, die " + from_element_text + " spielt,";
		}

		if (fromVariable == EinsteinVariableType.PET || fromVariable == EinsteinVariableType.CASH || fromVariable == EinsteinVariableType.HAT)
		{
			return "Derjenige, der " + GetEinEineEinenConnector(fromVariable, fromElementIndex) + " " + from_element_text + " hat,";
		}

		if (fromVariable == EinsteinVariableType.DRINK)
		{
			return "Derjenige, der " + GetDieDasDerNominativConnector(fromVariable, fromElementIndex) + " " + from_element_text + " trinkt,";
		}

		if (fromVariable == EinsteinVariableType.EAT)
		{
			return "Derjenige, der " + GetDieDasDerNominativConnector(fromVariable, fromElementIndex) + " " + from_element_text + " isst,";
		}

		if (fromVariable == EinsteinVariableType.SPORT)
		{
			if (fromElementIndex == ELEM_INDEX_BALLET)
			{
				// The colored name is joined straight to the suffix to form a compound: name +
				// 'tänzer' for ballet, a hyphenated '-Spieler' for rugby, no suffix for boxing and
				// 'spieler' for other sports.
				return "Der " + from_element_text + "tänzer";
			} else if (fromElementIndex == ELEM_INDEX_RUGBY)
			{
				return "Der " + from_element_text + "-Spieler";
			} else if (fromElementIndex == ELEM_INDEX_BOXING)
			{
				return "Der " + from_element_text;
			} else
			{
				return "Der " + from_element_text + "spieler";
			}
		}

		if (fromVariable == EinsteinVariableType.TRANSPORT)
		{
			// The genitive 'des' is used for every transport element without a gender lookup.
			return "Der Besitzer des " + from_element_text;
		}

		if (fromVariable == EinsteinVariableType.TOOL)
		{
			return "Derjenige, der " + GetDieDasDerNominativConnector(fromVariable, fromElementIndex) + " " + from_element_text + " benutzt,";
		}

		if (fromVariable == EinsteinVariableType.HOSPITAL)
		{
			// After 'mit' the dative is needed, so der and das codes become 'dem' and anything
			// else becomes 'der'.
			return "Der, der mit " + GetDemDerDativConnector(fromVariable, fromElementIndex) + " " + from_element_text + " behandelt wird,";
		}

		if (fromVariable == EinsteinVariableType.SOCIAL_APP)
		{
			return "Der, der einen Account auf " + from_element_text + " hat,";
		}

		if (fromVariable == EinsteinVariableType.PLAY_GAME)
		{
			return "Die Person, die mit " + GetDemDerDativConnector(fromVariable, fromElementIndex) + " " + from_element_text + " spielt,";
		}

		return string.Empty;
	}

	private string GetDieDasDerNominativConnector(EinsteinVariableType refVariable, int refElementIndex)
	{
		// Maps the table code to a lowercase nominative definite article. Any value other than das
		// or der yields 'die'.
		int connection_type = dasDerDiePrefixesByElem[(int)refVariable, refElementIndex];

		if (connection_type == PREFIX_DAS)
		{
			return "das";
		} else if (connection_type == PREFIX_DER)
		{
			return "der";
		} else
		{
			return "die";
		}
	}

	private string GetDemDerDativConnector(EinsteinVariableType refVariable, int refElementIndex)
	{
		// Uses the same table cell as the nominative lookup, collapsing masculine and neuter into
		// 'dem'.
		int connection_type = dasDerDiePrefixesByElem[(int)refVariable, refElementIndex];

		if (connection_type == PREFIX_DAS || connection_type == PREFIX_DER)
		{
			return "dem";
		} else
		{
			return "der";
		}
	}

	private string GetEinerEinemConnector(EinsteinVariableType refVariable, int refElementIndex)
	{
		// Only HOSPITAL has rules here. Any other type gets an empty string, which leaves an extra
		// space where the article would go.
		if (refVariable == EinsteinVariableType.HOSPITAL)
		{
			if (refElementIndex == ELEM_INDEX_SYRINGE || refElementIndex == ELEM_INDEX_PILL)
			{
				return "einer";
			} else
			{
				return "einem";
			}
		}

		return string.Empty;
	}

	private string GetEinEineEinenConnector(EinsteinVariableType refVariable, int refElementIndex)
	{
		// Pets, cash and hats use fixed index lists and never read the table. Rabbit (0) gives
		// 'ein', rat (1) and cat (7) give 'eine', and other pets give 'einen'. Cash is always
		// 'einen'. Baseball cap (2) and crown (7) give 'eine', and other hats give 'einen'.
		if (refVariable == EinsteinVariableType.PET)
		{
			if (refElementIndex == ELEM_INDEX_RABBIT)
			{
				return "ein";
			} else if (refElementIndex == ELEM_INDEX_RAT || refElementIndex == ELEM_INDEX_CAT)
			{
				return "eine";
			} else
			{
				return "einen";
			}
		} else if (refVariable == EinsteinVariableType.CASH)
		{
			return "einen";
		} else if (refVariable == EinsteinVariableType.HAT)
		{
			if (refElementIndex == ELEM_INDEX_BASEBALLCAP || refElementIndex == ELEM_INDEX_CROWN)
			{
				return "eine";
			} else
			{
				return "einen";
			}
		}

		// All other types fall back to the gender table. Der gives the accusative 'einen', das
		// gives 'ein' and anything else gives 'eine'.
		int connection_type = dasDerDiePrefixesByElem[(int)refVariable, refElementIndex];
		return connection_type == PREFIX_DER ? "einen" : connection_type == PREFIX_DAS ? "ein" : "eine";
	}
}
