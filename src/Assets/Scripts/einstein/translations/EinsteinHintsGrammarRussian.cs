using UnityEngine;

/// <summary>
/// Builds a Russian hint sentence: prefix, then the from name, the connection words and the to
/// name, with each name wrapped in white rich-text color tags.
/// </summary>
public class EinsteinHintsGrammarRussian : EinsteinBaseHintGrammar 
{
	private EinsteinGameManager einsteinGame;

	/// <summary>
	/// Sport element indexes whose verb differs from the default "играет в". Both the prefix and
	/// the connection check them.
	/// </summary>
	private readonly int ELEM_INDEX_BALLET = 1;
	private readonly int ELEM_INDEX_BOXING = 6;

	public EinsteinHintsGrammarRussian(EinsteinGameManager einsteinGame)
	{
		this.einsteinGame = einsteinGame;
	}

	public string BuildHintText(int fromElementIndex, int toElementIndex, EinsteinVariableType fromVariable, EinsteinVariableType toVariable, bool isPositive)
	{
		// A toVariable with no case below leaves the connection empty, so the two names end up
		// separated by two spaces.
		string connection_text = BuildConnectionText(fromVariable, isPositive, toVariable, fromElementIndex, toElementIndex).Trim();

		// Every non-empty prefix ends in a space, so it joins the from name directly.
		string prefix_text = GetPrefixText(fromVariable, toVariable, fromElementIndex);

		// Names are always looked up for RU, whatever the current language.
		string from_element_text = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.RU, fromVariable, fromElementIndex) + "</color>";
		string to_element_text = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.RU, toVariable, toElementIndex) + "</color>";

		return prefix_text + from_element_text + " " + connection_text + " " + to_element_text;
	}

	private string BuildConnectionText(EinsteinVariableType fromVariable, bool isPositive, EinsteinVariableType toVariable, int fromElementIndex, int toElementIndex)
	{
		string connection_text = string.Empty;

		// These are independent ifs, not else-if. Each variable type appears in one block only, so
		// at most one assignment applies and block order does not matter.
		if (toVariable == EinsteinVariableType.NAME)
		{
			if (isPositive)
			{
				connection_text = "зовут";
			} else
			{
				connection_text = "совершенно точно не";
			}
		}

		if (toVariable == EinsteinVariableType.MUSIC_INSTRUMENT)
		{
			if (isPositive)
			{
				connection_text = "играет на";
			} else
			{
				connection_text = "не играет на";
			}
		}

		if (toVariable == EinsteinVariableType.PERSON_VISUAL || toVariable == EinsteinVariableType.WEATHER)
		{
			if (isPositive)
			{
				connection_text = "нравится";
			} else
			{
				connection_text = "не нравится";
			}
		}

		if (toVariable == EinsteinVariableType.PET || toVariable == EinsteinVariableType.CASH || toVariable == EinsteinVariableType.HAT)
		{
			if (isPositive)
			{
				connection_text = "есть";
			} else
			{
				connection_text = "отсутствует";
			}
		}

		if (toVariable == EinsteinVariableType.NATIONALITY)
		{
			if (isPositive)
			{
				// A positive nationality link is only a dash between the two names.
				connection_text = "-";
			} else
			{
				connection_text = "точно не";
			}
		}

		if (toVariable == EinsteinVariableType.PROFESSION)
		{
			if (isPositive)
			{
				connection_text = "- это";
			} else
			{
				connection_text = "не";
			}
		}

		if (toVariable == EinsteinVariableType.DRINK)
		{
			if (isPositive)
			{
				connection_text = "пьет";
			} else
			{
				connection_text = "не пьет";
			}
		}

		if (toVariable == EinsteinVariableType.EAT)
		{
			if (isPositive)
			{
				connection_text = "ест";
			} else
			{
				connection_text = "не ест";
			}
		}

		if (toVariable == EinsteinVariableType.SPORT)
		{
			if (isPositive)
			{
				// Only the to element index picks the verb here. The from element index matters
				// only in the prefix.
				if (toElementIndex == ELEM_INDEX_BOXING)
				{
					connection_text = "практикует";
				} else if (toElementIndex == ELEM_INDEX_BALLET)
				{
					connection_text = "танцует";
				} else 
				{
					connection_text = "играет в";
				} 
			} else
			{
				if (toElementIndex == ELEM_INDEX_BOXING)
				{
					connection_text = "не практикует";
				} else if (toElementIndex == ELEM_INDEX_BALLET)
				{
					connection_text = "не танцует";
				} else 
				{
					connection_text = "не играет в";
				} 
			}
		}

		if (toVariable == EinsteinVariableType.TRANSPORT)
		{
			if (isPositive)
			{
				connection_text = "есть";
			} else
			{
				connection_text = "отсутствует";
			}
		}

		if (toVariable == EinsteinVariableType.TOOL)
		{
			if (isPositive)
			{
				connection_text = "в работе нужна";
			} else
			{
				connection_text = "в работе не нужна";
			}
		}

		if (toVariable == EinsteinVariableType.HOSPITAL)
		{
			if (isPositive)
			{
				connection_text = "знает что такое";
			} else
			{
				connection_text = "не знает что такое";
			}
		}

		if (toVariable == EinsteinVariableType.SOCIAL_APP)
		{
			if (isPositive)
			{
				connection_text = "есть учетная запись в";
			} else
			{
				connection_text = "нет учетной записи в";
			}
		}

		if (toVariable == EinsteinVariableType.PLAY_GAME)
		{
			if (isPositive)
			{
				connection_text = "играет в";
			} else
			{
				connection_text = "не играет в";
			}
		}

		return connection_text;
	}

	/// <summary>
	/// Only SPORT looks at fromElementIndex. NATIONALITY, PROFESSION and any unlisted type get no
	/// prefix, so the sentence starts with the from name.
	/// </summary>
	private string GetPrefixText(EinsteinVariableType fromVariable, EinsteinVariableType toVariable, int fromElementIndex)
	{
		if (fromVariable == EinsteinVariableType.NATIONALITY || fromVariable == EinsteinVariableType.PROFESSION)
		{
			return string.Empty;
		}

		if (fromVariable == EinsteinVariableType.WEATHER || fromVariable == EinsteinVariableType.PERSON_VISUAL)
		{
			return "Тот кому нравится ";
		}

		if (fromVariable == EinsteinVariableType.MUSIC_INSTRUMENT)
		{
			return "Человека который играет на ";
		}

		if (fromVariable == EinsteinVariableType.PET || fromVariable == EinsteinVariableType.CASH || fromVariable == EinsteinVariableType.HAT)
		{
			return "У человека у которого есть ";
		}

		if (fromVariable == EinsteinVariableType.DRINK)
		{
			return "Тому кто пьет ";
		}

		if (fromVariable == EinsteinVariableType.EAT)
		{
			return "Тому кто ест ";
		}

		if (fromVariable == EinsteinVariableType.SPORT)
		{
			if (fromElementIndex == ELEM_INDEX_BALLET)
			{
				return "У того кто танцует ";
			} else if (fromElementIndex == ELEM_INDEX_BOXING)
			{
				return "Тот кто практикует ";
			} else 
			{
				return "Тот кто играет в ";
			} 
		}

		if (fromVariable == EinsteinVariableType.TRANSPORT)
		{
			return "Тот у кого есть ";
		}

		if (fromVariable == EinsteinVariableType.TOOL)
		{
			return "Тот у кого ";
		}

		if (fromVariable == EinsteinVariableType.HOSPITAL)
		{
			return "Человек в лечении которого использовался ";
		}

		if (fromVariable == EinsteinVariableType.SOCIAL_APP)
		{
			return "Тот у кого есть учетная запись в ";
		}

		if (fromVariable == EinsteinVariableType.PLAY_GAME)
		{
			return "Человек, который играет в ";
		}

		return string.Empty;
	}
}
