/*
 * Builds Portuguese hint sentences by concatenating four parts: a subject prefix chosen by the
 * source variable type, the source element name, a verb phrase chosen by the target type and the
 * hint's polarity, and the target element name. BuildHintText inserts the element names itself, so
 * getPrefixText and BuildConnectionText return only the surrounding words. Names are fetched in
 * Portuguese from the game manager's translation manager and wrapped in white color tags. No
 * article or gender lookup is done.
 */
using UnityEngine;

public class EinsteinHintsGrammarPortuguese : EinsteinBaseHintGrammar 
{
	/// <summary>
	/// Set by the constructor. Its translationManager supplies the Portuguese element names.
	/// </summary>
	private EinsteinGameManager einsteinGame;
 
	/// <summary>
	/// Sport indices that select the ballet and boxing wording. Every other sport falls back to
	/// 'joga' or 'O jogador de'.
	/// </summary>
	private readonly int ELEM_INDEX_BALLET = 1;
	private readonly int ELEM_INDEX_BOXING = 6;

	public EinsteinHintsGrammarPortuguese(EinsteinGameManager einsteinGame)
	{
		this.einsteinGame = einsteinGame;
	}

	/// <summary>
	/// Example: a PET source with a positive DRINK target gives 'O que tem ' + pet + ' bebe ' +
	/// drink.
	/// </summary>
	public string BuildHintText(int fromElementIndex, int toElementIndex, EinsteinVariableType fromVariable, EinsteinVariableType toVariable, bool isPositive)
	{
		string connection_text = BuildConnectionText(fromVariable, isPositive, toVariable, fromElementIndex, toElementIndex).Trim();

		string prefix_text = getPrefixText(fromVariable, toVariable, fromElementIndex);

		string from_element_text = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.PT, fromVariable, fromElementIndex) + "</color>";
		string to_element_text = "<color=#FFFFFF>" + einsteinGame.translationManager.GetElementNameOfLang(EinsteinLanguageType.PT, toVariable, toElementIndex) + "</color>";

		// The prefix carries its own trailing space, so none is added before the source name. A
		// source type with no prefix, such as NAME, starts the sentence with the bare name.
		return prefix_text + from_element_text + " " + connection_text + " " + to_element_text;
	}

	private string BuildConnectionText(EinsteinVariableType fromVariable, bool isPositive, EinsteinVariableType toVariable, int fromElementIndex, int toElementIndex)
	{
		// Each block below tests a different target type. An unmatched type leaves this empty,
		// which produces two adjacent spaces in the sentence.
		string connection_text = string.Empty;

		if (toVariable == EinsteinVariableType.NAME)
		{
			if (isPositive)
			{
				connection_text = "se chama";
			} else
			{
				connection_text = "não se chama";
			}
		}

		if (toVariable == EinsteinVariableType.MUSIC_INSTRUMENT)
		{
			if (isPositive)
			{
				connection_text = "toca";
			} else
			{
				connection_text = "não sabe tocar";
			}
		}

		if (toVariable == EinsteinVariableType.PERSON_VISUAL)
		{
			if (isPositive)
			{
				connection_text = "gosta de";
			} else
			{
				connection_text = "não gosta de";
			}
		}

		if (toVariable == EinsteinVariableType.HAT)
		{
			// When source and target are both hats, the positive wording adds 'também'. The
			// negative wording is the same in both cases.
			if (fromVariable == EinsteinVariableType.HAT)
			{
				if (isPositive)
				{
					connection_text = "também usa";
				} else
				{
					connection_text = "não usa";
				}
			} else
			{
				if (isPositive)
				{
					connection_text = "usa";
				} else
				{
					connection_text = "não usa";
				}
			}
		}

		if (toVariable == EinsteinVariableType.PET || toVariable == EinsteinVariableType.CASH)
		{
			// PET and CASH form one group here, so a pet source with a cash target also gets
			// 'também tem'.
			if (fromVariable == EinsteinVariableType.PET || fromVariable == EinsteinVariableType.CASH)
			{
				if (isPositive)
				{
					connection_text = "também tem";
				} else
				{
					connection_text = "não tem";
				}
			} else
			{
				if (isPositive)
				{
					connection_text = "tem";
				} else
				{
					connection_text = "não tem";
				}
			}
		}

		if (toVariable == EinsteinVariableType.WEATHER)
		{
			if (isPositive)
			{
				connection_text = "gosta de";
			} else
			{
				connection_text = "não gosta de";
			}
		}

		if (toVariable == EinsteinVariableType.NATIONALITY || toVariable == EinsteinVariableType.PROFESSION)
		{
			if (isPositive)
			{
				connection_text = "é";
			} else
			{
				connection_text = "não é";
			}
		}

		if (toVariable == EinsteinVariableType.DRINK)
		{
			if (isPositive)
			{
				connection_text = "bebe";
			} else
			{
				connection_text = "não bebe";
			}
		}

		if (toVariable == EinsteinVariableType.EAT)
		{
			if (isPositive)
			{
				connection_text = "come";
			} else
			{
				connection_text = "não come";
			}
		}

		if (toVariable == EinsteinVariableType.SPORT)
		{
			if (isPositive)
			{
				// Boxing (6) uses 'luta', ballet (1) uses 'dança' and every other sport uses
				// 'joga'. Each negative form adds a leading 'não'.
				if (toElementIndex == ELEM_INDEX_BOXING)
				{
					connection_text = "luta";
				} else if (toElementIndex == ELEM_INDEX_BALLET)
				{
					connection_text = "dança";
				} else 
				{
					connection_text = "joga";
				} 
			} else
			{
				if (toElementIndex == ELEM_INDEX_BOXING)
				{
					connection_text = "não luta";
				} else if (toElementIndex == ELEM_INDEX_BALLET)
				{
					connection_text = "não dança";
				} else 
				{
					connection_text = "não joga";
				} 
			}
		}

		if (toVariable == EinsteinVariableType.TRANSPORT)
		{
			if (isPositive)
			{
				connection_text = "tem";
			} else
			{
				connection_text = "não tem";
			}
		}

		if (toVariable == EinsteinVariableType.TOOL)
		{
			if (isPositive)
			{
				connection_text = "usa";
			} else
			{
				connection_text = "não usa";
			}
		}

		if (toVariable == EinsteinVariableType.HOSPITAL)
		{
			if (isPositive)
			{
				connection_text = "é tratado com";
			} else
			{
				connection_text = "não é tratado com";
			}
		}

		if (toVariable == EinsteinVariableType.SOCIAL_APP)
		{
			if (isPositive)
			{
				connection_text = "tem conta no";
			} else
			{
				connection_text = "não tem conta no";
			}
		}

		if (toVariable == EinsteinVariableType.PLAY_GAME)
		{
			if (isPositive)
			{
				connection_text = "joga usando";
			} else
			{
				connection_text = "não joga usando";
			}
		}

		return connection_text;
	}

	private string getPrefixText(EinsteinVariableType fromVariable, EinsteinVariableType toVariable, int fromElementIndex)
	{		
		// Returns the words before the source name, each ending in a space. Any source type not
		// listed, including NAME, yields an empty prefix.
		if (fromVariable == EinsteinVariableType.NATIONALITY || fromVariable == EinsteinVariableType.PROFESSION)
		{
			return "O ";
		}

		if (fromVariable == EinsteinVariableType.WEATHER)
		{
			return "O que gosta de ";
		}

		if (fromVariable == EinsteinVariableType.PET || fromVariable == EinsteinVariableType.CASH)
		{
			return "O que tem ";
		}

		if (fromVariable == EinsteinVariableType.PERSON_VISUAL)
		{
			return "O que gosta de ";
		}

		if (fromVariable == EinsteinVariableType.MUSIC_INSTRUMENT)
		{
			return "O que toca ";
		}

		if (fromVariable == EinsteinVariableType.HAT)
		{
			return "O que usa ";
		}

		if (fromVariable == EinsteinVariableType.DRINK)
		{
			return "O que bebe ";
		}

		if (fromVariable == EinsteinVariableType.EAT)
		{
			return "O que come ";
		}

		if (fromVariable == EinsteinVariableType.SPORT)
		{
			// The sport prefix is a noun for the player, chosen by the same ballet and boxing
			// indices as the verb.
			if (fromElementIndex == ELEM_INDEX_BALLET)
			{
				return "O dançarino de ";
			} else if (fromElementIndex == ELEM_INDEX_BOXING)
			{
				return "O lutador de ";
			} else
			{
				return "O jogador de ";
			}
		}


		if (fromVariable == EinsteinVariableType.TRANSPORT)
		{
			return "O dono de ";
		}

		if (fromVariable == EinsteinVariableType.TOOL)
		{
			return "O que usa ";
		}

		if (fromVariable == EinsteinVariableType.HOSPITAL)
		{
			return "O que é tratado com ";
		}

		if (fromVariable == EinsteinVariableType.SOCIAL_APP)
		{
			return "O que tem conta no ";
		}

		if (fromVariable == EinsteinVariableType.PLAY_GAME)
		{
			return "O que joga usando ";
		}

		return string.Empty;
	}

}
