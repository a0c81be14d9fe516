/*
 * Turns game state into display text in one of seven languages. The language is read from the game
 * manager's SelectedLanguage on each call, and English is the fallback for most unmatched values.
 * Most public getters switch on that language and either return a literal or delegate to a private
 * helper per language. Adding a language therefore means adding a case to every switch and a new
 * helper for each delegated family. Element names come from a 17-by-9 table that is built per
 * language and cached in instance fields until a different language is requested.
 * RunTranslationOnCurrentScreen writes translated strings into the current scene's UI Text objects
 * by matching each object's name against fixed keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//- A class responsible for translating the game's strings.
//- This script accomodates many "string arrays", one for each possible language.
//- Therefore, we can find the index of a given text (provided the language) and
//  use it to grab the same text from the string array of another language.
//- For now, this class will not work with variable string arrays. I.e., for a 
//  variable number of entries.
public class EinsteinTranslationManager
{
    /// <summary>
    /// Supplies SelectedLanguage, selectedDifficulty and adsManager. Every language-dependent
    /// method reads the language through this reference at call time, so a language change takes
    /// effect on the next call without this class being told about it.
    /// </summary>
    private EinsteinGameManager einsteinGame;

    /// <summary>
    /// Cached element-name table for loadedElementsLangType, indexed as [variable type, sprite
    /// index]. It is null until the first element lookup, then replaced whenever a different
    /// language is requested.
    /// </summary>
    private string[,] loadedElementNames;
    /// <summary>
    /// Language of the cached table. Its default value says nothing on its own, which is why the
    /// cache check also requires loadedElementNames to be non-null.
    /// </summary>
    private EinsteinLanguageType loadedElementsLangType;

    private static Dictionary<string, int> dictWordDoesNotFit;
    private static Dictionary<string, int> dictUniqueVarType;
    private static Dictionary<string, int> dictUniqueSquare;
    private static Dictionary<string, int> dictNonMatchingSquare;
    private static Dictionary<string, int> dictSquareNotSet;
    private static Dictionary<string, int> dictDifferentSquare;
    private static Dictionary<string, int> dictNeighboring;

    /// <summary>
    /// Only stores the manager reference. The element-name cache is filled lazily on the first
    /// element lookup, so construction does no table work even when element names are never needed.
    /// </summary>
    public EinsteinTranslationManager(EinsteinGameManager einsteinGameManager)
    {
        einsteinGame = einsteinGameManager;
    }


    //------------------------------------------------------------------------
    // COMMON PUBLIC METHODS
    //------------------------------------------------------------------------

    //- Retrieves a string corresponding to the title of a hint from the list, 
    //  based on its hint number.
    public string GetHintTitle(int hintNumber)
    {
        // Every language produces the same shape: a localized word, then the hint number with a
        // leading # inside a rich-text color tag. For example, hint 5 in PT gives "Dica
        // <color=#00FF33>#5</color>". The number is concatenated as it is, so zero or negative
        // values appear unchanged.
        switch (einsteinGame.SelectedLanguage)
        {
            case EinsteinLanguageType.PT: return "Dica <color=#00FF33>#" + hintNumber + "</color>";
            case EinsteinLanguageType.ES: return "Pista <color=#00FF33>#" + hintNumber + "</color>";
            case EinsteinLanguageType.FR: return "Indice <color=#00FF33>#" + hintNumber + "</color>";
            case EinsteinLanguageType.NL: return "Hint <color=#00FF33>#" + hintNumber + "</color>";
            case EinsteinLanguageType.RU: return "Подсказка <color=#00FF33>#" + hintNumber + "</color>";
            case EinsteinLanguageType.DE: return "Hinweis <color=#00FF33>#" + hintNumber + "</color>";
            default: return "Hint <color=#00FF33>#" + hintNumber + "</color>";
        }
    }

    /// <summary>
    /// Maps the deleted-hints toggle to an uppercase label: true yields the shown word and false
    /// the hidden word, so true in ES gives "VISIBLES". Each case returns from both of its
    /// branches, so no case can fall through to the next.
    /// </summary>
    public string GetHintFilterShowDeletedHints(bool showDeletedHints)
    {
        switch (einsteinGame.SelectedLanguage)
        {
            case EinsteinLanguageType.PT:
                if (showDeletedHints)
                    return "VISÍVEIS";
                else
                    return "ESCONDIDAS";                
            case EinsteinLanguageType.ES:
                if (showDeletedHints)
                    return "VISIBLES";
                else
                    return "OCULTAS";
            case EinsteinLanguageType.FR:
                if (showDeletedHints)
                    return "ACTIF";
                else
                    return "INACTIF";
            case EinsteinLanguageType.NL:
                if (showDeletedHints)
                    return "WEERGEGEVEN";
                else
                    return "VERBORGEN";
            case EinsteinLanguageType.RU:
                if (showDeletedHints)
                    return "ПОКАЗАНЫ";
                else
                    return "СКРЫТЫ";
            case EinsteinLanguageType.DE:
                if (showDeletedHints)
                    return "OFFEN";
                else
                    return "VERSTECKT";
            default:
                if (showDeletedHints)
                    return "SHOWING";
                else
                    return "HIDDEN";
        }
    }

    //- Return language names.
    public string GetLanguageName(EinsteinLanguageType selectedLanguage)
    {
        // Unlike the other getters, this switches on its argument rather than on the selected
        // language, and every result is an English language name. RU gives "Russian" whatever
        // language is active. EN and any unmatched value give "English".
        switch (selectedLanguage)
        {
            case EinsteinLanguageType.PT: return "Portuguese";
            case EinsteinLanguageType.ES: return "Spanish";
            case EinsteinLanguageType.FR: return "French";
            case EinsteinLanguageType.NL: return "Dutch";
            case EinsteinLanguageType.RU: return "Russian";
            case EinsteinLanguageType.DE: return "German";
            default: return "English";
        }
    }

    /// <summary>
    /// Label for the hint connection filter in the active language, produced by one helper per
    /// language.
    /// </summary>
    public string GetHintFilterConnectionType(EinsteinHintConnectionFilterType connType)
    {
        // Each helper maps the three filter values to a label and returns its ALL label for any
        // other value, so an unexpected enum value still yields text rather than null.
        switch (einsteinGame.SelectedLanguage)
        {
            case EinsteinLanguageType.PT: return GetHintFilterConnectionType_PT(connType);
            case EinsteinLanguageType.ES: return GetHintFilterConnectionType_ES(connType);
            case EinsteinLanguageType.FR: return GetHintFilterConnectionType_FR(connType);
            case EinsteinLanguageType.NL: return GetHintFilterConnectionType_NL(connType);
            case EinsteinLanguageType.RU: return GetHintFilterConnectionType_RU(connType);
            case EinsteinLanguageType.DE: return GetHintFilterConnectionType_DE(connType);
            default: return GetHintFilterConnectionType_EN(connType);
        } 
    }

    /// <summary>
    /// The helpers below share one shape: a switch over the three filter values, then the ALL label
    /// repeated after the switch as the fallback for values not listed.
    /// </summary>
    private string GetHintFilterConnectionType_PT(EinsteinHintConnectionFilterType connType)
    {
        switch (connType)
        {
            case EinsteinHintConnectionFilterType.ALL_CONNECTIONS: return "TODAS";
            case EinsteinHintConnectionFilterType.POSITIVE_CONNECTIONS: return "POSITIVAS";
            case EinsteinHintConnectionFilterType.NEGATIVE_CONNECTIONS: return "NEGATIVAS";
        }

        // Reached only for filter values outside the three cases, and keeps the result non-null.
        return "TODAS";
    }

    /// <summary>
    /// Spanish labels; the words coincide with the Portuguese ones but are kept as a separate
    /// helper so each language can change on its own.
    /// </summary>
    private string GetHintFilterConnectionType_ES(EinsteinHintConnectionFilterType connType)
    {
        switch (connType)
        {
            case EinsteinHintConnectionFilterType.ALL_CONNECTIONS: return "TODAS";
            case EinsteinHintConnectionFilterType.POSITIVE_CONNECTIONS: return "POSITIVAS";
            case EinsteinHintConnectionFilterType.NEGATIVE_CONNECTIONS: return "NEGATIVAS";
        }

        return "TODAS";
    }

    /// <summary>
    /// French labels, with the same fallback rule as the other helpers.
    /// </summary>
    private string GetHintFilterConnectionType_FR(EinsteinHintConnectionFilterType connType)
    {
        switch (connType)
        {
            case EinsteinHintConnectionFilterType.ALL_CONNECTIONS: return "TOUS";
            case EinsteinHintConnectionFilterType.POSITIVE_CONNECTIONS: return "POSITIF";
            case EinsteinHintConnectionFilterType.NEGATIVE_CONNECTIONS: return "NEGATIFS";
        }

        return "TOUS";
    }

    /// <summary>
    /// Dutch labels, with the same fallback rule.
    /// </summary>
    private string GetHintFilterConnectionType_NL(EinsteinHintConnectionFilterType connType)
    {
        switch (connType)
        {
            case EinsteinHintConnectionFilterType.ALL_CONNECTIONS: return "ALLE";
            case EinsteinHintConnectionFilterType.POSITIVE_CONNECTIONS: return "POSITIEVE";
            case EinsteinHintConnectionFilterType.NEGATIVE_CONNECTIONS: return "NEGATIEVE";
        }

        return "ALLE";
    }

    /// <summary>
    /// Russian labels, with the same fallback rule.
    /// </summary>
    private string GetHintFilterConnectionType_RU(EinsteinHintConnectionFilterType connType)
    {
        switch (connType)
        {
            case EinsteinHintConnectionFilterType.ALL_CONNECTIONS: return "ВСЕ";
            case EinsteinHintConnectionFilterType.POSITIVE_CONNECTIONS: return "УТВЕРД";
            case EinsteinHintConnectionFilterType.NEGATIVE_CONNECTIONS: return "ОТРИЦ";
        }

        return "ВСЕ";
    }

    /// <summary>
    /// German labels, with the same fallback rule.
    /// </summary>
    private string GetHintFilterConnectionType_DE(EinsteinHintConnectionFilterType connType)
    {
        switch (connType)
        {
            case EinsteinHintConnectionFilterType.ALL_CONNECTIONS: return "ALLE";
            case EinsteinHintConnectionFilterType.POSITIVE_CONNECTIONS: return "POSITIVE";
            case EinsteinHintConnectionFilterType.NEGATIVE_CONNECTIONS: return "NEGATIVE";
        }

        return "ALLE";
    }

    /// <summary>
    /// Used for EN and for any language value not matched in GetHintFilterConnectionType.
    /// </summary>
    private string GetHintFilterConnectionType_EN(EinsteinHintConnectionFilterType connType)
    {
        switch (connType)
        {
            case EinsteinHintConnectionFilterType.ALL_CONNECTIONS: return "ALL";
            case EinsteinHintConnectionFilterType.POSITIVE_CONNECTIONS: return "POSITIVE";
            case EinsteinHintConnectionFilterType.NEGATIVE_CONNECTIONS: return "NEGATIVE";
        }

        return "ALL";
    }

    /// <summary>
    /// Uppercase status label for a board that is not solved. The fallback rule is the same as in
    /// the other getters, so unmatched languages get the English text.
    /// </summary>
    public string GetBoardUnsolvedText()
    {
        switch (einsteinGame.SelectedLanguage)
        {
            case EinsteinLanguageType.PT: return "INCOMPLETO";
            case EinsteinLanguageType.ES: return "INCOMPLETO";
            case EinsteinLanguageType.FR: return "INCOMPLET";
            case EinsteinLanguageType.NL: return "ONVOLLEDIG";
            case EinsteinLanguageType.RU: return "НЕПОЛНАЯ";
            case EinsteinLanguageType.DE: return "UNVOLLSTÄNDIG";
            default: return "UNSOLVED";
        }
    }

    /// <summary>
    /// Builds the visible-of-total hint counter. Both numbers are inserted verbatim with no check
    /// that visibleHints is at most allHints; for example, 4 and 20 in FR give "Indices Visibles: 4
    /// sur 20".
    /// </summary>
    public string GetHintFilterNumberOfHints(int visibleHints, int allHints)
    {
        switch (einsteinGame.SelectedLanguage)
        {
            case EinsteinLanguageType.PT: return "Dicas Visíveis: " + visibleHints + " de " + allHints;
            case EinsteinLanguageType.ES: return "Pistas Visibles: " + visibleHints + " de " + allHints;
            case EinsteinLanguageType.FR: return "Indices Visibles: " + visibleHints + " sur " + allHints;
            case EinsteinLanguageType.NL: return "Zichtbare Hints: " + visibleHints + " van " + allHints;
            case EinsteinLanguageType.RU: return "Видимые подсказки: " + visibleHints + " из " + allHints;
            case EinsteinLanguageType.DE: return "Sichtbare Hinweise: " + visibleHints + " von " + allHints;
            default: return "Visible Hints: " + visibleHints + " of " + allHints;
        }
    }

    /// <summary>
    /// Nested switch: language first, then difficulty. Every inner switch breaks out when the
    /// difficulty is unmatched, and unmatched languages break as well, so both paths end at the
    /// final return.
    /// </summary>
    public string GetDifficultyName(EinsteinDifficultyType refDiffType)
    {
        switch (einsteinGame.SelectedLanguage)
        {
            // EN is listed explicitly here, unlike most getters, where English lives only in the
            // default branch.
            case EinsteinLanguageType.EN:
                switch (refDiffType)
                {
                    case EinsteinDifficultyType.EASY: return "Easy";
                    case EinsteinDifficultyType.MEDIUM: return "Medium";
                    case EinsteinDifficultyType.HARD: return "Hard";
                    case EinsteinDifficultyType.EXTREME: return "Extreme";
                    case EinsteinDifficultyType.INSANE: return "Insane";
                }
                // Only reached for a difficulty outside the five listed; the break leads to the
                // shared fallback below.
                break;

            case EinsteinLanguageType.PT:
                switch (refDiffType)
                {
                    case EinsteinDifficultyType.EASY: return "Fácil";
                    case EinsteinDifficultyType.MEDIUM: return "Médio";
                    case EinsteinDifficultyType.HARD: return "Difícil";
                    case EinsteinDifficultyType.EXTREME: return "Extremo";
                    case EinsteinDifficultyType.INSANE: return "Insano";
                }
                break;

            case EinsteinLanguageType.ES:
                switch (refDiffType)
                {
                    case EinsteinDifficultyType.EASY: return "Fácil";
                    case EinsteinDifficultyType.MEDIUM: return "Normal";
                    case EinsteinDifficultyType.HARD: return "Difícil";
                    case EinsteinDifficultyType.EXTREME: return "Extremo";
                    case EinsteinDifficultyType.INSANE: return "Locura";
                }
                break;

            case EinsteinLanguageType.FR:
                switch (refDiffType)
                {
                    case EinsteinDifficultyType.EASY: return "Facile";
                    case EinsteinDifficultyType.MEDIUM: return "Moyen";
                    case EinsteinDifficultyType.HARD: return "Difficile";
                    case EinsteinDifficultyType.EXTREME: return "Extrême";
                    case EinsteinDifficultyType.INSANE: return "Folie";
                }
                break;

            case EinsteinLanguageType.NL:
                switch (refDiffType)
                {
                    case EinsteinDifficultyType.EASY: return "Makkelijk";
                    case EinsteinDifficultyType.MEDIUM: return "Medium";
                    case EinsteinDifficultyType.HARD: return "Moeilijk";
                    case EinsteinDifficultyType.EXTREME: return "Extreem";
                    case EinsteinDifficultyType.INSANE: return "Gestoord";
                }
                break;

            case EinsteinLanguageType.RU:
                switch (refDiffType)
                {
                    case EinsteinDifficultyType.EASY: return "Легкий";
                    case EinsteinDifficultyType.MEDIUM: return "Средний";
                    case EinsteinDifficultyType.HARD: return "Тяжелый";
                    case EinsteinDifficultyType.EXTREME: return "Экстрим";
                    case EinsteinDifficultyType.INSANE: return "Безумный";
                }
                break;

            case EinsteinLanguageType.DE:
                switch (refDiffType)
                {
                    case EinsteinDifficultyType.EASY: return "Leicht";
                    case EinsteinDifficultyType.MEDIUM: return "Mittel";
                    case EinsteinDifficultyType.HARD: return "Schwer";
                    case EinsteinDifficultyType.EXTREME: return "Extrem";
                    case EinsteinDifficultyType.INSANE: return "Bekloppt";
                }
                break;
            // Languages without a case reach the final return, which yields "Easy" for every
            // difficulty.
            default:
                break;
        }

        // Shared fallback for unmatched languages and unmatched difficulties alike.
        return "Easy";
    }

    /// <summary>
    /// Returns the column heading for a variable category by indexing a 17-entry array with the
    /// enum's integer value, so the enum order must match the array order. A value outside 0 to 16
    /// throws IndexOutOfRangeException. A new array is allocated on every call; nothing is cached
    /// here.
    /// </summary>
    public string GetVariableTitleName(EinsteinVariableType varType)
    {
        switch (einsteinGame.SelectedLanguage)
        {
            case EinsteinLanguageType.PT:
                // Entries are positional, so every language's array must keep the same order and
                // count as the English array in the default branch.
                return (new string[] {
                "Nome", "País", "Bebida", "Comida", "Mascote", "Fantasia", "Dinheiro", "Tempo",
                "Chapéu", "Profissão", "Esporte", "Veículo", "Ferramenta", "Hospital", "Rede Social", "Jogo", "Música" })[(int) varType];

            case EinsteinLanguageType.ES:
                return (new string[] {
                "Nombre", "País", "Bebida", "Comida", "Mascota", "Disfraz", "Dinero", "Clima",
                "Sombrero", "Profesión", "Deporte", "Vehículo", "Herramienta", "Hospital", "Red Social", "Juego", "Música" })[(int) varType];

            case EinsteinLanguageType.FR:
                return (new string[] {
                "Nom", "Pays", "Boisson", "Nourriture", "Animaux", "Costume", "Argent", "Temps",
                "Chapeau", "Profession", "Sport", "Véhicule", "Outil", "Hôpital", "Réseau Social", "Jeu", "Musique"})[(int) varType];

            case EinsteinLanguageType.NL:
                return (new string[] {
                "Naam", "Land", "Drinken", "Eten", "Huisdier", "Kostuum", "Geld", "Weer",
                "Hoofddeksel", "Beroep", "Sport", "Voertuig", "Gereedschap", "Ziekenhuis", "Sociale App", "Spel", "Muziek"})[(int) varType];

            case EinsteinLanguageType.RU:
                return (new string[] {
                "Имя", "Страна", "Напиток", "Еда", "Питомец", "Костюм", "Деньги", "Погода",
                "Шляпа", "Профессия", "Спорт", "Транспорт", "Инструмент", "Больница", "Приложение", "Игра", "Музыка"})[(int) varType];

            case EinsteinLanguageType.DE:
                return (new string[] {
                "Name", "Land", "Getränk", "Essen", "Haustier", "Kostüm", "Geld", "Wetter",
                "Hut", "Beruf", "Sport", "Fahrzeug", "Werkzeug", "Krankenhaus", "Soziale App", "Spiel", "Musik"})[(int) varType];

            // The same ordering defines the rows of the element-name tables, where row
            // (int)varType holds that category's nine items.
            default:
                return (new string[] { "Name", "Country", "Drink", "Food", "Pet", "Costume", "Cash", "Weather",
                    "Hat", "Profession", "Sport", "Vehicle", "Tool", "Hospital", "Social App", "Game", "Music" })[(int) varType];
        }
    }

    /// <summary>
    /// Looks up one item's display name for the active language. The row is the variable category
    /// and the column is the item's sprite index from 0 to 8. Indices outside 17 by 9 throw
    /// IndexOutOfRangeException.
    /// </summary>
    public string GetElementName(EinsteinVariableType varType, int elemSpriteIndex)
    {
        // Goes through the shared cache, so repeated calls in one language reuse a single table.
        string[,] saveLoadedElemNames = GetElementNamesByLanguage(einsteinGame.SelectedLanguage);
        return saveLoadedElemNames[(int) varType, elemSpriteIndex]; 
    }

    /// <summary>
    /// Same lookup as GetElementName, but for an explicit language. The cache holds only one
    /// language, so alternating calls for PT and the selected EN build a new array on each call.
    /// </summary>
    public string GetElementNameOfLang(EinsteinLanguageType langType, EinsteinVariableType varType, int elemSpriteIndex)
    {
        string[,] saveLoadedElemNames = GetElementNamesByLanguage(langType);
        return saveLoadedElemNames[(int)varType, elemSpriteIndex];
    }

    /// <summary>
    /// Builds the 17-by-9 name table for langType, or returns the cached one when it already holds
    /// that language. Rows follow EinsteinVariableType order and match GetVariableTitleName's
    /// headings. Columns are sprite indices, so column k of any row must name the same sprite in
    /// every language. The returned array is the cached instance itself, so a caller writing into
    /// it would change later lookups.
    /// </summary>
    private string[,] GetElementNamesByLanguage(EinsteinLanguageType langType)
    {
        // Caches and avoid reloading the same language all over again
        if ((loadedElementNames != null) && (langType == loadedElementsLangType))
            return loadedElementNames;

        // Set before the table is built. Every branch below assigns loadedElementNames, so the
        // pair is consistent again by the time the method returns.
        loadedElementsLangType = langType;

        // An if/else chain rather than a switch. The final else covers EN and every unmatched
        // language, matching the other getters' fallback.
        if (langType == EinsteinLanguageType.PT)
        {
            // Each language table must keep exactly 17 rows of 9 entries; the declared dimensions
            // make the compiler reject a row of any other length.
            loadedElementNames = new string[17, 9] { 
            { "Ryan", "Fred", "William", "Maria", "Joana", "Luís", "Sara", "Cláudio", "Pedro" },
            { "Inglês", "Alemão", "Americano", "Francês", "Japonês", "Coreano", "Italiano", "Sueco", "Russo" },
            { "Café", "Suco de Limão", "Milk Shake", "Cerveja", "Água", "Leite", "Coca-Cola", "Vinho", "Whisky" },
            { "Banana", "Queijo", "Cereja", "Milho", "Cogumelo", "Macarrão", "Abacaxi", "Carne", "Tomate"},
            { "Coelho", "Rato", "Leão", "Panda", "Raposa", "Sapo", "Elefante", "Gato", "Cachorro" },
            { "Fantasia Árabe",  "Fantasia de Capeta", "Fantasia de Juiz", "Fantasia de Rainha", "Fantasia Mexicana",
                        "Fantasia de Super-Homem", "Fantasia do Tio Sam", "Fantasia de Rei", "Fantasia de Anjo"},
            { "1 Centavo", "5 Centavos", "10 Centavos", "25 Centavos", "Nota de 1", "Nota de 5", "Nota de 10", "Nota de 20", "Nota de 50" },
            { "Sol", "Chuva", "Tempestade", "Tempo Nublado", "Eclipse", "Neve", "Noite", "Nascer do Sol", "Tornado" },
            { "Chapéu com Pena", "Chapéu de Cowboy", "Boné de Baseball", "Capacete", "Chapéu de Papai Noel", "Chapéu de Mago",
                                "Chapéu de Detetive", "Coroa", "Chapéu de Formando" },
            { "Engenheiro", "Médico", "Cientista", "Fotógrafo", "Professor", "Policial", "Pintor", "Piloto de Avião", "Dentista"},
            { "Vôlei", "Ballet", "Basquete", "Futebol", "Baseball", "Hockey", "Boxe", "Boliche", "Rugby" },
            { "Carro", "Caminhão", "Tanque", "Bicicleta", "Trem", "Zeppelin", "Helicóptero", "Submarino", "Ambulância" },
            { "Carrinho de Mão", "Serrote", "Serra Elétrica", "Prensa", "Furadeira", "Serra de Mesa", "Pá", "Chave Inglesa", "Martelo" },
            { "Bolsa de Sangue", "Medidor de Pressão", "Curativo", "Termômetro", "Seringa", "Bisturi", "Microscópio", "Pílula", "Gesso"},
            { "Skype", "Facebook", "YouTube", "eBay", "LinkedIn", "Instagram", "Google+", "Pinterest", "Twitter" },
            { "Computador", "Fone de Ouvido", "Jogo Portátil", "Mouse", "Joystick", "Volante", "Wii", "Xbox", "Playstation" },
            { "Violino", "Trompete", "Pandeiro", "Xilofone", "Flauta", "Saxofone", "Teclado", "Harpa", "Guitarra"} };
        }
        else if (langType == EinsteinLanguageType.ES)
        {
            // Spanish table. Only the positions must mirror the English table; the wording of each
            // entry can vary freely.
            loadedElementNames = new string[17, 9] 
            {
            { "Ryan", "Felipe", "William", "Maria", "Juan", "Lucas", "Sara", "Carlos", "Pablo" },
            { "Inglés", "Alemán", "Americano", "Francés", "Japonés", "Coreano", "Italiano", "Sueco", "Ruso" },
            { "Café", "Jugo de Limón", "Batido", "Cerveza", "Agua", "Leche", "Coca-Cola", "Vinho", "Whisky" },
            { "Plátano", "Queso", "Cereza", "Maíz", "Hongo", "Pasta", "Piña", "Filete", "Tomate"},
            { "Conejo", "Rata", "León", "Panda", "Zorro", "Rana", "Elefante", "Gato", "Perro" },
            { "Disfraz de Árabe", "Disfraz de Diablo", "Disfraz de Juez", "Disfraz de Reina", "Disfraz de Mexicano",
                    "Disfraz de Superman", "Disfraz de Tío Sam", "Disfraz de Rey", "Disfraz de Ángel" },
            { "Moneda de 1c", "Moneda de 5c", "Moneda de 10c", "Moneda de 25c", "Billete de 1 Dólar", "Billete de 5 Dólares", "Billete de 10 Dólares", "Billete de 20 Dólares", "Billete de 50 Dólares" },
            { "Sol", "Lluvia", "Tormenta", "Nubes", "Eclipse", "Nieve", "Noche", "Amanecer", "Tornado" },
            { "Sombrero con Plumas", "Sombrero de Vaquero", "Gorra de Béisbol", "Casco", "Gorro de Papá Noel", "Gorro de Hechicero",
                            "Sombrero de Detective", "Corona", "Birrete" },
            { "Ingeniero", "Doctor", "Científico", "Fotógrafo", "Maestro", "Policía", "Pintor", "Piloto de Avión", "Odontólogo"},
            { "Voleibol", "Ballet", "Baloncesto", "Fútbol", "Béisbol", "Hockey", "Boxeo", "Boliche", "Rugby" },
            { "Carro", "Camión", "Tanque", "Bicicleta", "Tren", "Dirigible", "Helicóptero", "Submarino", "Ambulancia" },
            { "Carretilla", "Serrucho", "Sierra Eléctrica", "Tenaza", "Taladro", "Sierra de Mesa", "Pala", "Llave Ajustable", "Martillo" },
            { "Bolsa de Sangre", "Medidor de Presión", "Vendas Cruzadas", "Termómetro", "Jeringa", "Bisturí", "Microscopio", "Pastilla", "Yeso Ortopédico"},
            { "Skype", "Facebook", "YouTube", "eBay", "LinkedIn", "Instagram", "Google+", "Pinterest", "Twitter" },
            { "Computadora", "Auriculares", "Juego Portátil", "Ratón de Computadora", "Palanca de Mando", "Volante", "Wii", "Xbox", "Playstation" },
            { "Violín", "Trompeta", "Pandereta", "Xilófono", "Flauta", "Saxofón", "Teclado", "Arpa", "Guitarra" }
            };
        }
        else if (langType == EinsteinLanguageType.FR)
        {
            // French table. Entries are tied to sprites by position, not by wording.
            loadedElementNames = new string[17, 9] {
            { "Rayan", "Florian", "William", "Mathis", "Jules", "Lucas", "Sarah", "Camille", "Paul"},
            { "Anglais", "Allemand", "Américain", "Français", "Japonais", "Coréen", "Italien", "Suédois", "Russe"},
            { "Café", "Limonade", "Milk Shake", "Bière", "Eau", "Lait", "Coca", "Vin", "Whisky"},
            { "Banane", "Fromage", "Cerise", "Maïs", "Champignon", "Pâtes", "Ananas", "Steak", "Tomate" },
            { "Lapin", "Rat", "Lion", "Panda", "Renard", "Grenouille", "Éléphant", "Chat", "Chien"},
            { "Costume Arabe", "Costume de Diable", "Costume de Juge", "Costume de Reine", "Costume Mexicain",
            "Costume Superman", "Costume d’Oncle Sam", "Costume de Roi", "Costume d’Ange"},
            { "Penny (1c)", "Nickel (5c)", "Dîme (10c)", "Quarter (25c)", "Billet d’un Dollar",
            "Billet de 5 Dollars", "Billet de 10 Dollars", "Billet de 20 Dollars", "Billet de 50 Dollars"},
            { "Soleil", "Pluie", "Orage", "Nuages", "Éclipse", "Neige", "Nuit", "Lever du Soleil", "Tornade"},
            { "Chapeau à Plumes", "Chapeau de Cowboy", "Casquette de Baseball", "Casque de Moto", "Bonnet du Père Noël",
            "Chapeau de Magicien", "Chapeau de Détective", "Couronne", "Châpeau de Diplômé" },
            { "Ingénieur", "Docteur", "Scientifique", "Photographe", "Enseignant", "Policier", "Peintre", "Pilote de Ligne", "Dentiste"},
            { "Volleyball", "Ballet", "Basketball", "Football", "Baseball", "Hockey", "Boxe", "Bowling", "Rugby" },
            { "Voiture", "Camion", "Tank", "Veló", "Train", "Zeppelin", "Hélicoptère", "Sous-Marin", "Ambulance" },
            { "Brouette", "Scie à Main", "Tronçonneuse", "Pince", "Perceuse", "Scie sur Table", "Pelle", "Clé Réglable", "Marteau" },
            { "Poche de Sang", "Pressiomètre", "Bandage", "Thermomètre", "Seringue",
            "Scalpel", "Microscope", "Pilule", "Attelle" },
            { "Skype", "Facebook", "YouTube", "eBay", "LinkedIn", "Instagram", "Google+", "Pinterest", "Twitter" },
            { "Ordinateur", "Écouteur", "Jeu Portable", "Souris", "Joystick", "Volant", "Wii", "Xbox", "Playstation" },
            { "Violon", "Trompette", "Tambourin", "Xylophone", "Flûte", "Saxophone", "Clavier", "Harpe", "Guitare" }};
        }
        else if (langType == EinsteinLanguageType.NL)
        {
            // Dutch table, with the same positional rule.
            loadedElementNames = new string[17, 9] {
            { "Rayan", "Finn", "Willem", "Milan", "Julia", "Levi", "Sem", "Charlotte", "Pepijn"},
            { "Brit", "Duitser", "Amerikaan", "Fransman", "Japanner", "Koreaan", "Italiaan", "Zweed", "Rus"},
            { "Koffie", "Limoensap", "Milkshake", "Bier", "Water", "Melk", "Cola", "Wijn", "Whiskey"},
            { "Banaan", "Kaas", "Kersen", "Maïskolf", "Paddenstoel", "Pasta", "Ananas", "Biefstuk", "Tomaat" },
            { "Konijn", "Rat", "Leeuw", "Panda", "Vos", "Kikker", "Olifant", "Kat", "Hond"},
            { "Arabische Kostuum", "Duivelskostuum", "Rechter Kostuum", "Koninginnenkostuum", "Mexicaanse Kostuum",
            "Superman Kostuum", "Uncle Sam Kostuum", "Koningskostuum", "Engel Kostuum"},
            { "Cent (1c)", "Stuiver (5c)", "Dubbeltje (10c)", "Kwartje (25c)", "1-Dollar Briefje",
            "5-Dollar Briefje", "10-Dollar Briefje", "20-Dollar Briefje", "50-Dollar Briefje"},
            { "Zon", "Regen", "Onweer", "Wolken", "Zonsverduistering", "Sneeuw", "Nacht", "Zonsopgang", "Tornado"},
            { "Gevederde Hoed", "Cowboyhoed", "Petje", "Motorhelm", "Kerstmuts",
            "Tovenaarsmuts", "Detective Hoed", "Kroon", "Afstudeerhoed" },
            { "Ingenieur", "Dokter", "Wetenschapper", "Fotograaf", "Leraar", "Politieagent", "Schilder", "Piloot", "Tandarts"},
            { "Volleybal", "Ballet", "Basketbal", "Voetbal", "Honkbal", "Ijshockey", "Boxen", "Bowlen", "Rugby" },
            { "Auto", "Vrachtwagen", "Tank", "Fiets", "Trein", "Zeppelin", "Helikopter", "Duikboot", "Ambulance" },
            { "Kruiwagen", "Handzaag", "Kettingzaag", "Nijptang", "Boormachine", "Cirkelzaag", "Schep", "Verstelbare Moersleutel", "Hamer" },
            { "Bloedzak", "Bloeddrukmeter", "Verband", "Thermometer", "Injectiespuit",
            "Scalpel", "Microscoop", "Pil", "Gipsverband"},
            { "Skype", "Facebook", "YouTube", "eBay", "LinkedIn", "Instagram", "Google+", "Pinterest", "Twitter" },
            { "Computer", "Koptelefoon", "Draagbare Spel", "Muis", "Joystick", "Stuurwiel", "Wii", "Xbox", "Playstation" },
            { "Viool", "Trompet", "Tamboerijn", "Xylofoon", "Dwarsfluit", "Saxofoon", "Keyboard", "Harp", "Gitaar"} };
        }
        else if (langType == EinsteinLanguageType.RU)
        {
            // Russian table, with the same positional rule.
            loadedElementNames = new string[17, 9] {
            { "Roman", "Fedor", "Willem", "Maria", "Julia", "Liza", "Sergey", "Catherine", "Pavel"},
            { "Англичанин", "Немец", "Американец", "Француз", "Японец", "Кореец", "Итальянец", "Швед", "Русский"},
            { "Кофе", "Сок лайма", "Молочный коктейль", "Пиво", "Вода", "Молоко", "Кола", "Вино", "Виски"},
            { "Банан", "Сыр", "Вишня", "Кукуруза", "Гриб", "Паста", "Ананас", "Стейк", "Помидор" },
            { "Кролик", "Крыса", "Лев", "Панда", "Лиса", "Лягушка", "Слон", "Кот", "Собака"},
            { "Арабский костюм", "Костюм дьявола", "Костюм судьи", "Костюм королевы", "Мексиканский костюм",
            "Костюм супермена", "Костюм дядюшки Сэма", "Костюм короля", "Костюм ангела"},
            { "Пенни (1 цент)", "Никель (5 цент.)", "Дайм (10 цент.)", "Четвертак (25 цент.)", "один доллар",
            "пять долларов", "десять долларов", "двадцать долларов", "пятьдесят долларов"},
            { "Солнце", "Дождь", "Гром", "Облака", "Затмение", "Снег", "Ночь", "Восход", "Торнадо"},
            { "Шляпа с пером", "Ковбойская шляпа", "Бейсболка", "Шлем", "Шляпа Санта-Клауса",
            "Шляпа волшебника", "Шляпа детектива", "Корона", "Головной убор выпускника" },
            { "Инженер", "Врач", "Ученый", "Фотограф", "Учитель", "Офицер полиции", "Маляр", "Пилот самолета", "Зубной врач"},
            { "Волейбол", "Балет", "Баскетбол", "Футбол", "Бейсбол", "Хоккей", "Бокс", "Боулинг", "Регби" },
            { "Машина", "Грузовик", "Танк", "Велосипед", "Поезд", "Дирижабль", "Вертолет", "Подлодка", "Скорая помощь" },
            { "Тачка", "Ручная пила", "Бензопила", "Тиски", "Дрель", "Настольная пила", "Лопата", "Гаечный ключ", "Молоток" },
            { "Пакет с кровью", "Тонометр", "Крест из пластыря", "Градусник", "Шприц",
            "Скальпель", "Микроскоп", "Таблетка", "Гипс"},
            { "Skype", "Facebook", "YouTube", "eBay", "LinkedIn", "Instagram", "Google+", "Pinterest", "Twitter" },
            { "Компьютер", "Наушники", "Консоль", "Мышка", "Джойстик", "Руль", "Wii", "Xbox", "Playstation" },
            { "Скрипке", "Трубе", "Бубне", "Ксилофоне", "Флейте", "Саксофоне", "Клавиатуре", "Арфе", "Гитаре"} };
        }
        else if (langType == EinsteinLanguageType.DE)
        {
            // German table, with the same positional rule.
            loadedElementNames = new string[17, 9] {
            { "René", "Fabian", "Willem", "Markus", "Julia", "Lukas", "Sarah", "Christoph", "Philipp"},
            { "Briten", "Deutsche", "Amerikaner", "Franzose", "Japaner", "Koreaner", "Italiener", "Schwede", "Russe"},
            { "Kaffee", "Limettensaft", "Milchshake", "Bier", "Wasser", "Milch", "Coke", "Wein", "Whiskey"},
            { "Banane", "Käse", "Kirschen", "Mais", "Pilz", "Pasta", "Ananas", "Steak", "Tomate" },
            { "Hase", "Ratte", "Löwe", "Panda", "Fuchs", "Frosch", "Elefanten", "Katze", "Hund"},
            { "Arabische Kostüm", "Des Teufel Kostüm", "Richter Kostüm", "Königin Kostüm", "mexikanische Kostüm",
            "Superman Kostüm", "Uncle Sam Kostüm", "König Kostüm", "Engel Kostüm"},
            { "Penny (1c)", "Nickel (5c)", "Dime (10c)", "Quarter (25c)", "1-Dollar-Schein",
            "5-Dollar-Schein", "10-Dollar-Schein", "20-Dollar-Schein", "50-Dollar-Schein"},
            { "Sonne", "Regen", "Gewitter", "Wolken", "Finsternis", "Schnee", "Nacht", "Sonnenaufgang", "Tornado"},
            { "Gefiederte Hut", "Cowboyhut", "Baseballkappe", "Helm", "Mütze des Nikolauses",
            "Zaubererhut", "Detektivhut", "Krone", "Abiturmütze"},
            { "Ingenieur", "Arzt", "Wissenschaftler", "Fotograf", "Lehrer", "Polizist", "Maler", "Pilot", "Zahnarzt"},
            { "Volleyball", "Ballett", "Basketball", "Fußball", "Baseball", "Eishockey", "Boxer", "Bowling", "Rugby" },
            { "Auto", "LKW", "Panzer", "Fahrrad", "Zug", "Zeppelin", "Hubschrauber", "U-Boot", "Krankenwagen" },
            { "Schubkarre", "Handsäge", "Kettensäge", "Klemme", "Bohrer", "Tischsäge", "Schaufel", "Rollgabelschlüssel", "Hammer" },
            { "Blutbeutel", "Druckmessgerät", "Pflaster", "Thermometer", "Spritze",
            "Skalpell", "Mikroskop", "Pille", "Verband"},
            { "Skype", "Facebook", "YouTube", "eBay", "LinkedIn", "Instagram", "Google+", "Pinterest", "Twitter" },
            { "Computer", "Kopfhörer", "Handheld", "Maus", "Joystick", "Lenkrad", "Wii", "Xbox", "Playstation" },
            { "Geige", "Trompete", "Tambourin", "Xylophon", "Flöte", "Saxophon", "Keyboard", "Harfe", "Gitarre" } };
        }
        else
        {
            // English table, used for EN and for any language without its own branch.
            loadedElementNames = new string[17, 9] {
            { "Ryan", "Fred", "William", "Mary", "Johanne", "Louis", "Sarah", "Claude", "Peter"},
            { "British", "German", "American", "French", "Japanese", "Korean", "Italian", "Swede", "Russian"},
            { "Coffee", "Lime Juice", "Milk Shake", "Beer", "Water", "Milk", "Coke", "Wine", "Whisky"},
            { "Banana", "Cheese", "Cherry", "Corn", "Mushroom", "Pasta", "Pineapple", "Steak", "Tomato" },
            { "Rabbit", "Rat", "Lion", "Panda", "Fox", "Frog", "Elephant", "Cat", "Dog"},
            { "Arab Veil", "Devil Costume", "Judge Costume", "Queen Costume", "Sombrero Costume", 
            "Superman Costume", "Uncle Sam Costume", "King Costume", "Angel Costume"},
            { "Penny (1c)", "Nickel (5c)", "Dime (10c)", "Quarter (25c)", "One-Dollar Bill", 
            "Five-Dollar Bill", "Ten-Dollar Bill", "Twenty-Dollar Bill", "Fifty-Dollar Bill"},
            { "Sun", "Rain", "Thunderstorm", "Clouds", "Eclipse", "Snow", "Night", "Sunrise", "Tornados"},
            { "Feathered Hat", "Cowboy Hat", "Baseball Cap", "Helmet", "Santa Claus Hat", 
            "Wizard Hat", "Detective Hat", "Crown", "Graduation Hat" },
            { "Engineer", "Doctor", "Scientist", "Photographer", "Teacher", "Police Officer", "Painter", "Airline Pilot", "Dentist"},
            { "Volleyball", "Ballet", "Basketball", "Soccer", "Baseball", "Hockey", "Boxing", "Bowling", "Rugby" },
            { "Car", "Truck", "Tank", "Bike", "Train", "Zeppelin", "Helicopter", "Submarine", "Ambulance" },
            { "Wheelbarrow", "Hand Saw", "Chainsaw", "Clamp", "Drill", "Table Saw", "Shovel", "Adjustable Wrench", "Hammer" },
            { "Blood Bag", "Pressure Meter", "Bandage Cross", "Thermometer", "Syringe", 
            "Scalpel", "Microscope", "Pill", "Orthopedic Cast"},
            { "Skype", "Facebook", "YouTube", "eBay", "LinkedIn", "Instagram", "Google+", "Pinterest", "Twitter" },
            { "Computer", "Headphone", "Handheld", "Mouse", "Joystick", "Driving Wheel", "Wii", "Xbox", "Playstation" },
            { "Violin", "Trumpet", "Tambourine", "Xylophone", "Flute", "Saxophone", "Keyboard", "Harp", "Guitar"} };
        }

        // Returns the cached reference, now tagged with langType for the next call's cache check.
        return loadedElementNames;
    }

    /// <summary>
    /// Composes the solution-checker message for the active language from the check results and the
    /// difficulty. The helpers differ only in wording and in the conjunction passed to
    /// GetHintNumbersSeparatedByComma. The result is an empty string when no square is incomplete,
    /// no icon repeats and no hint is wrong.
    /// </summary>
    public string GetCheckSolutionText(EinsteinDifficultyType diffType, EinsteinCheckSolutionData checkSolutionData)
    {
        switch (einsteinGame.SelectedLanguage)
        {
            case EinsteinLanguageType.PT: return GetCheckSolutionText_PT(diffType, checkSolutionData);
            case EinsteinLanguageType.ES: return GetCheckSolutionText_ES(diffType, checkSolutionData);
            case EinsteinLanguageType.FR: return GetCheckSolutionText_FR(diffType, checkSolutionData);
            case EinsteinLanguageType.NL: return GetCheckSolutionText_NL(diffType, checkSolutionData);
            case EinsteinLanguageType.RU: return GetCheckSolutionText_RU(diffType, checkSolutionData);
            case EinsteinLanguageType.DE: return GetCheckSolutionText_DE(diffType, checkSolutionData);
            default: return GetCheckSolutionText_EN(diffType, checkSolutionData);
        }
    }

    /// <summary>
    /// Also used by every GetSingleUIElementText helper for the "TextErrorVideoNotAvailable" key,
    /// so that label and direct callers show the same text.
    /// </summary>
    public string GetErrorVideoNotLoaded()
    {
        switch (einsteinGame.SelectedLanguage)
        {
            case EinsteinLanguageType.PT: return "Vídeo não disponível, tente novamente mais tarde :(";
            case EinsteinLanguageType.ES: return "Vídeo no disponible, vuelva a intentarlo más tarde :(";
            case EinsteinLanguageType.FR: return "Vidéo non disponible, veuillez réessayer plus tard :(";
            case EinsteinLanguageType.NL: return "Video niet beschikbaar. Probeer het later opnieuw :(";
            case EinsteinLanguageType.RU: return "Видео не доступно, повторите попытку позже :(";
            case EinsteinLanguageType.DE: return "Video nicht verfügbar, bitte versuche es später erneut :(";
            default: return "Video not available, try again later :(";
        }
    }

    //------------------------------------------------------------------------
    // TRANSLATION METHODS (TO MANUALLY CHANGE STRINGS OF SCREENS)
    //------------------------------------------------------------------------

    //-----------------------------------------------
    // game screen check solution method
    //-----------------------------------------------

    private string GetCheckSolutionText_PT(EinsteinDifficultyType diffType, EinsteinCheckSolutionData checkSolutionData)
    {
        // Starts empty so that the later blank-line separator is added only when a square message
        // already exists.
        string resultTextStr = string.Empty;

        // Incomplete squares take precedence. When both flags are set, only the incomplete message
        // is shown, because repeated icons are checked only in the else branch.
        if (checkSolutionData.hasIncompleteSquares)
        {
            resultTextStr = "Sua solução tem quadrados incompletos: você tem que deixar apenas 1 ícone por quadrado.";
        }
        else if (checkSolutionData.hasNonUniqueSquares)
        {
            resultTextStr = "Sua solução possui ícones repetidos!";
        }

        // Incomplete squares only hide the wrong hints on EXTREME and INSANE.
        if (checkSolutionData.wrongHintsByHint.Count >= 1)
        {
            // Wrong hints are listed when the squares are complete, and on EASY, MEDIUM and HARD
            // in every case. With incomplete squares on any other difficulty, the list is left
            // out. Example: incomplete squares plus wrong hints 2 and 9 on HARD give the
            // incomplete message, a blank line, then "#2 e #9"; on INSANE, only the incomplete
            // message.
            if (!checkSolutionData.hasIncompleteSquares ||
                (diffType == EinsteinDifficultyType.EASY) || (diffType == EinsteinDifficultyType.MEDIUM) ||
                (diffType == EinsteinDifficultyType.HARD))
            {
                // Adds a blank line only between two parts, so a message that consists only of the
                // hint list starts without leading newlines.
                if (resultTextStr.Length >= 1)
                    resultTextStr += "\n\n";

                // "e" is the Portuguese conjunction placed before the last hint number.
                resultTextStr += "Dicas incompatíveis com sua solução: " +
                    GetHintNumbersSeparatedByComma(checkSolutionData.wrongHintsByHint, "e");
            }
        }

        // Empty when neither flag is set and no hint is listed.
        return resultTextStr;
    }

    /// <summary>
    /// Same rules as the Portuguese version; only the wording and the conjunction "y" differ. Any
    /// change to the visibility logic must be repeated in all seven copies.
    /// </summary>
    private string GetCheckSolutionText_ES(EinsteinDifficultyType diffType, EinsteinCheckSolutionData checkSolutionData)
    {
        string resultTextStr = string.Empty;

        if (checkSolutionData.hasIncompleteSquares)
        {
            resultTextStr = "Tu solución tiene recuadros incompletos: deberías dejar solo 1 ícono único por recuadro.";
        }
        else if (checkSolutionData.hasNonUniqueSquares)
        {
            resultTextStr = "¡Tu solución tiene íconos repetidos!";
        }

        // Incomplete squares only hide the wrong hints on EXTREME and INSANE.
        if (checkSolutionData.wrongHintsByHint.Count >= 1)
        {
            if (!checkSolutionData.hasIncompleteSquares ||
                (diffType == EinsteinDifficultyType.EASY) || (diffType == EinsteinDifficultyType.MEDIUM) ||
                (diffType == EinsteinDifficultyType.HARD))
            {
                if (resultTextStr.Length >= 1)
                    resultTextStr += "\n\n";

                resultTextStr += "Pista no compatible con tu solución: " +
                    GetHintNumbersSeparatedByComma(checkSolutionData.wrongHintsByHint, "y");
            }
        }

        return resultTextStr;
    }

    /// <summary>
    /// French version, with "et" before the last hint number and the same precedence and difficulty
    /// rules.
    /// </summary>
    private string GetCheckSolutionText_FR(EinsteinDifficultyType diffType, EinsteinCheckSolutionData checkSolutionData)
    {
        string resultTextStr = string.Empty;

        if (checkSolutionData.hasIncompleteSquares)
        {
            resultTextStr = "Votre solution comporte des carrés incomplets: vous ne devez laisser qu'une seule icône par carré.";
        }
        else if (checkSolutionData.hasNonUniqueSquares)
        {
            resultTextStr = "Votre solution a des icônes!";
        }

        // Incomplete squares only hide the wrong hints on EXTREME and INSANE.
        if (checkSolutionData.wrongHintsByHint.Count >= 1)
        {
            if (!checkSolutionData.hasIncompleteSquares ||
                (diffType == EinsteinDifficultyType.EASY) || (diffType == EinsteinDifficultyType.MEDIUM) ||
                (diffType == EinsteinDifficultyType.HARD))
            {
                if (resultTextStr.Length >= 1)
                    resultTextStr += "\n\n";

                resultTextStr += "Indices incompatibles avec votre solution: " +
                    GetHintNumbersSeparatedByComma(checkSolutionData.wrongHintsByHint, "et");
            }
        }

        return resultTextStr;
    }

    /// <summary>
    /// Dutch version, with "en" before the last hint number and the same rules.
    /// </summary>
    private string GetCheckSolutionText_NL(EinsteinDifficultyType diffType, EinsteinCheckSolutionData checkSolutionData)
    {
        string resultTextStr = string.Empty;

        if (checkSolutionData.hasIncompleteSquares)
        {
            resultTextStr = "Jouw oplossing heeft incomplete velden: je moet ten minste 1 uniek icoon per veld.";
        }
        else if (checkSolutionData.hasNonUniqueSquares)
        {
            resultTextStr = "Jouw oplossing heeft dubbele iconen!";
        }

        // Incomplete squares only hide the wrong hints on EXTREME and INSANE.
        if (checkSolutionData.wrongHintsByHint.Count >= 1)
        {
            if (!checkSolutionData.hasIncompleteSquares ||
                (diffType == EinsteinDifficultyType.EASY) || (diffType == EinsteinDifficultyType.MEDIUM) ||
                (diffType == EinsteinDifficultyType.HARD))
            {
                if (resultTextStr.Length >= 1)
                    resultTextStr += "\n\n";

                resultTextStr += "Hints zijn onvergelijkbaar met jouw oplossing: " +
                    GetHintNumbersSeparatedByComma(checkSolutionData.wrongHintsByHint, "en");
            }
        }

        return resultTextStr;
    }

    /// <summary>
    /// Russian version, with "и" before the last hint number and the same rules.
    /// </summary>
    private string GetCheckSolutionText_RU(EinsteinDifficultyType diffType, EinsteinCheckSolutionData checkSolutionData)
    {
        string resultTextStr = string.Empty;

        if (checkSolutionData.hasIncompleteSquares)
        {
            resultTextStr = "В вашем решении есть незавершенные квадраты: необходимо, чтобы в каждом из них была всего одна картинка.";
        }
        else if (checkSolutionData.hasNonUniqueSquares)
        {
            resultTextStr = "В вашем решении есть повторяющиеся картинки!";
        }

        // Incomplete squares only hide the wrong hints on EXTREME and INSANE.
        if (checkSolutionData.wrongHintsByHint.Count >= 1)
        {
            if (!checkSolutionData.hasIncompleteSquares ||
                (diffType == EinsteinDifficultyType.EASY) || (diffType == EinsteinDifficultyType.MEDIUM) ||
                (diffType == EinsteinDifficultyType.HARD))
            {
                if (resultTextStr.Length >= 1)
                    resultTextStr += "\n\n";

                resultTextStr += "Подсказки, не совпадающие с вашим решением: " +
                    GetHintNumbersSeparatedByComma(checkSolutionData.wrongHintsByHint, "и");
            }
        }

        return resultTextStr;
    }

    /// <summary>
    /// German version, with "und" before the last hint number and the same rules.
    /// </summary>
    private string GetCheckSolutionText_DE(EinsteinDifficultyType diffType, EinsteinCheckSolutionData checkSolutionData)
    {
        string resultTextStr = string.Empty;

        if (checkSolutionData.hasIncompleteSquares)
        {
            resultTextStr = "Deine Lösung hat noch unfertige Felder. Du solltest nur 1 einzigartiges Icon pro Feld haben.";
        }
        else if (checkSolutionData.hasNonUniqueSquares)
        {
            resultTextStr = "Deine Lösung hat doppelte Icons!";
        }

        // Incomplete squares only hide the wrong hints on EXTREME and INSANE.
        if (checkSolutionData.wrongHintsByHint.Count >= 1)
        {
            if (!checkSolutionData.hasIncompleteSquares ||
                (diffType == EinsteinDifficultyType.EASY) || (diffType == EinsteinDifficultyType.MEDIUM) ||
                (diffType == EinsteinDifficultyType.HARD))
            {
                if (resultTextStr.Length >= 1)
                    resultTextStr += "\n\n";

                resultTextStr += "Hinweise, die mit deiner Lösung nicht kompatibel sind: " +
                    GetHintNumbersSeparatedByComma(checkSolutionData.wrongHintsByHint, "und");
            }
        }

        return resultTextStr;
    }

    /// <summary>
    /// English version, also reached for any language not listed in GetCheckSolutionText, with
    /// "and" before the last hint number.
    /// </summary>
    private string GetCheckSolutionText_EN(EinsteinDifficultyType diffType, EinsteinCheckSolutionData checkSolutionData)
    {
        string resultTextStr = string.Empty;

        if (checkSolutionData.hasIncompleteSquares)
        {
            resultTextStr = "Your solution has incomplete squares: you should leave only 1 unique icon per square.";
        }
        else if (checkSolutionData.hasNonUniqueSquares)
        {
            resultTextStr = "Your solution has repeated icons!";
        }

        // Incomplete squares only hide the wrong hints on EXTREME and INSANE.
        if (checkSolutionData.wrongHintsByHint.Count >= 1)
        {
            if (!checkSolutionData.hasIncompleteSquares ||
                (diffType == EinsteinDifficultyType.EASY) || (diffType == EinsteinDifficultyType.MEDIUM) ||
                (diffType == EinsteinDifficultyType.HARD))
            {
                if (resultTextStr.Length >= 1)
                    resultTextStr += "\n\n";

                resultTextStr += "Hints incompatible with your solution: " +
                    GetHintNumbersSeparatedByComma(checkSolutionData.wrongHintsByHint, "and");
            }
        }

        return resultTextStr;
    }

    /// <summary>
    /// Formats hint numbers as "#a, #b and #c", using the given conjunction before the last one.
    /// Callers here pass only lists with at least one entry. One entry gives just "#a". Two entries
    /// give "#a and #b", because the comma step never runs when Count is 2.
    /// </summary>
    private string GetHintNumbersSeparatedByComma(List<int> wrongHints, string separatorLang)
    {
        if (wrongHints.Count == 1)
            return "#" + wrongHints[0];

        // Built by repeated concatenation. The text is capped near 40 characters, so only a short
        // run of entries is ever joined.
        string resultStr = string.Empty;
        // Visits all entries but the last. The last one is always appended after the loop,
        // following the conjunction.
        for (int i = 0; i < (wrongHints.Count - 1); i++)
        {
            // The length check follows each append, so the entry that crosses 40 characters is
            // kept but gets no comma. With two-digit hints, each entry adds five characters, so
            // the ninth reaches 43 and the loop stops. The remaining middle hints are dropped and
            // the text goes straight to the conjunction and the final hint, with no mark that any
            // were left out.
            resultStr += "#" + wrongHints[i];

            // Stop collecting hints, because it is too long. There are dozens of wrong hints here.
            if (resultStr.Length >= 40)
                break;

            // Commas go after every collected entry except the second-to-last, because the
            // conjunction, not a comma, comes before the last. Example with [3, 7, 12] and "and":
            // i=0 gives "#3, ", i=1 gives "#3, #7", and the final step yields "#3, #7 and #12".
            if (i < (wrongHints.Count - 2))
                resultStr += ", ";
        }

        // Takes the last element of the list, not the last one collected, so a truncated list
        // still ends with the list's final hint.
        resultStr += " " + separatorLang + " #" + wrongHints[wrongHints.Count - 1];

        return resultStr;
    }

    /// <summary>
    /// Writes translated text into every UI Text listed by the scene's pool. Each element is
    /// matched by its GameObject name, not by its current text, so renaming a Text object drops it
    /// from translation apart from a log line. Elements whose name has no case keep their existing
    /// text. GameObject.Find only finds active objects, so an active object named exactly
    /// "UITranslationPool" must exist when this runs.
    /// </summary>
    public void RunTranslationOnCurrentScreen()
    {
        // Every screen has a "EinsteinTranslationElementsPool" component in its
        // "UITranslationPool" game object, just containing a list of UI Text elements
        EinsteinTranslationElementsPool translPool = GameObject.Find("UITranslationPool").GetComponent<EinsteinTranslationElementsPool>();
        // Visits the pool's list in order. Nothing in the loop changes the language, so every
        // element in one run gets the same language.
        foreach (UnityEngine.UI.Text translationElement in translPool.translationElements)
        {
            // Unlike the other switches, this one has no default branch. A language value outside
            // the seven cases leaves every element untouched, where the other getters would fall
            // back to English.
            switch (einsteinGame.SelectedLanguage)
            {
                case EinsteinLanguageType.PT:
                    string txtPT = GetSingleUIElementText_PT(translationElement.name);
                    // A null result means the helper did not know the name. Skipping the
                    // assignment keeps the text set in the scene instead of blanking it.
                    if (txtPT != null)
                        translationElement.text = txtPT;
                    break;
                case EinsteinLanguageType.ES:
                    string txtES = GetSingleUIElementText_ES(translationElement.name);
                    if (txtES != null)
                        translationElement.text = txtES;
                    break;
                case EinsteinLanguageType.FR:
                    string txtFR = GetSingleUIElementText_FR(translationElement.name);
                    if (txtFR != null)
                        translationElement.text = txtFR;
                    break;
                case EinsteinLanguageType.NL:
                    string txtNL = GetSingleUIElementText_NL(translationElement.name);
                    if (txtNL != null)
                        translationElement.text = txtNL;
                    break;
                case EinsteinLanguageType.RU:
                    string txtRU = GetSingleUIElementText_RU(translationElement.name);
                    if (txtRU != null)
                        translationElement.text = txtRU;
                    break;
                case EinsteinLanguageType.DE:
                    string txtDE = GetSingleUIElementText_DE(translationElement.name);
                    if (txtDE != null)
                        translationElement.text = txtDE;
                    break;
                case EinsteinLanguageType.EN:
                    string txtEN = GetSingleUIElementText_EN(translationElement.name);
                    if (txtEN != null)
                        translationElement.text = txtEN;
                    break;
            }
        }
    }

    /// <summary>
    /// Maps a UI element's GameObject name to its English text. The difficulty labels come from
    /// GetDifficultyName, which reads the selected language; this helper is reached only when EN is
    /// selected, so they come out in English. Unknown names are logged and give null.
    /// </summary>
    private string GetSingleUIElementText_EN(string elemName)
    {
        switch (elemName)
        {
            case "TextTitleHowToPlay": return "How To Play";
            case "TextButtonHowToPlay": return "HOW TO PLAY";
            // Uppercased copies of the difficulty names keep the buttons in step with
            // GetDifficultyName. ToUpper applies the current culture's casing rules.
            case "TextButtonPlayEasy": return GetDifficultyName(EinsteinDifficultyType.EASY).ToUpper();
            case "TextButtonPlayMedium": return GetDifficultyName(EinsteinDifficultyType.MEDIUM).ToUpper();
            case "TextButtonPlayHard": return GetDifficultyName(EinsteinDifficultyType.HARD).ToUpper();
            case "TextButtonPlayExtreme": return GetDifficultyName(EinsteinDifficultyType.EXTREME).ToUpper();
            case "TextButtonPlayInsane": return GetDifficultyName(EinsteinDifficultyType.INSANE).ToUpper();
            // The title follows whichever difficulty the manager holds when translation runs, so
            // selectedDifficulty must be set before the screen is translated.
            case "TextSelectBoardTitle": return GetDifficultyName(einsteinGame.selectedDifficulty);
            case "TextTitleRate": return "Rate the Game?";
            case "TextMiddleRate": return "Please take a moment to rate us and help us grow :)";
            case "TextCheckError": return "Mistakes detected\nClick to see them";
            case "TextTitlePanelSettings": return "Game Paused";
            case "TextLineTitleCheckSolution": return "Check Solution";
            case "TextLineTitleHighlight": return "Toggle Square Highlights";
            case "TextLineTitleSound": return "Sound Effects";
            case "TextLineTitleRestart": return "Restart Match";
            case "TextButtonExitMatch": return "Exit Match";
            case "TextTitleHintsFilter": return "Filter";
            case "TextButtonShowAll": return "Show All Elems";
            case "TextButtonHideAll": return "Hide All Elems";
            case "TextTitleRestart": return "Restart Match?";
            case "TextRestartContents": return "This will clear all squares and hints, but it won't reset the timer.\n\nProceed?";
            case "TextButtonRestartYes": return "Yes";
            case "TextButtonRestartNo": return "Cancel";
            case "TextTitleCheckSolution": return "Solution Checker";
            case "TextTitleConnections": return "Connection Filter:";
            case "TextTitleDeletedHints": return "Deleted Hints:";
            case "TextCheckboxDeletedTitle": return "Deleted";
            case "TextButtonRateYes": return "Yes";
            case "TextButtonRateLater": return "Later";
            case "TextMiddleCloudLoginEmail": return "Type your email to save your progress across devices:";
            case "TextMiddleCloudLoginCode": return "Type the code you received by email:";
            case "TextButtonCloudCancel": return "Cancel";            
            case "TextTitlePanelWatchVideo": return "Watch Video";

            // The only sentence built at run time. The ads manager is asked for the banner-free
            // duration on each translation, so a changed value shows on the next run.
            case "TextWatchVideoBodyText":
                int bannerFreeMinutes = einsteinGame.adsManager.GetBannerFreeMinutes();
                return "By watching a short ad video you will play without banner for " + bannerFreeMinutes + " minutes.\n\nAds make Einstein game free :)";

            case "TextErrorVideoNotAvailable": return GetErrorVideoNotLoaded();
        }

        // Logged rather than thrown. The caller treats null as a signal to leave the element's
        // text unchanged.
        Debug.Log("ERROR unknown element: " + elemName);
        return null;
    }

    /// <summary>
    /// Must handle the same keys as the English helper. A key missing here is logged and leaves
    /// that element's scene text in place when Portuguese is selected.
    /// </summary>
    private string GetSingleUIElementText_PT(string elemName)
    {
        switch (elemName)
        {
            case "TextTitleHowToPlay": return "Como Jogar";
            case "TextButtonHowToPlay": return "COMO JOGAR";
            case "TextButtonPlayEasy": return GetDifficultyName(EinsteinDifficultyType.EASY).ToUpper();
            case "TextButtonPlayMedium": return GetDifficultyName(EinsteinDifficultyType.MEDIUM).ToUpper();
            case "TextButtonPlayHard": return GetDifficultyName(EinsteinDifficultyType.HARD).ToUpper();
            case "TextButtonPlayExtreme": return GetDifficultyName(EinsteinDifficultyType.EXTREME).ToUpper();
            case "TextButtonPlayInsane": return GetDifficultyName(EinsteinDifficultyType.INSANE).ToUpper();
            case "TextSelectBoardTitle": return GetDifficultyName(einsteinGame.selectedDifficulty);
            case "TextTitleRate": return "Avaliar o Jogo?";
            case "TextMiddleRate": return "Por favor gaste um minuto avaliando o jogo para nos ajudar a crescer :)";
            case "TextCheckError": return "Erros encontrados\nClique para ver";
            case "TextTitlePanelSettings": return "Jogo Pausado";
            case "TextLineTitleCheckSolution": return "Verificar Solução";
            case "TextLineTitleHighlight": return "Dica Pintar Quadrados";
            case "TextLineTitleSound": return "Efeitos Sonoros";
            case "TextLineTitleRestart": return "Reiniciar Partida";
            case "TextButtonExitMatch": return "Sair da Partida";
            case "TextTitleHintsFilter": return "Filtro";
            case "TextButtonShowAll": return "Mostrar Todos";
            case "TextButtonHideAll": return "Esconder Todos";
            case "TextTitleRestart": return "Reiniciar Partida?";
            case "TextRestartContents": return "Isto irá limpar todos os quadrados e dicas, mas não irá reiniciar o tempo.\n\nTem certeza?";
            case "TextButtonRestartYes": return "Sim";
            case "TextButtonRestartNo": return "Cancelar";
            case "TextTitleCheckSolution": return "Verificador de Solução";
            case "TextTitleConnections": return "Filtro de Conexão:";
            case "TextTitleDeletedHints": return "Dicas Removidas:";
            case "TextCheckboxDeletedTitle": return "Removida";
            case "TextButtonRateYes": return "Sim";
            case "TextButtonRateLater": return "Depois";
            case "TextMiddleCloudLoginEmail": return "Digite seu email para salvar os boards em todos devices:";
            case "TextMiddleCloudLoginCode": return "Digite o código recebido por email:";
            case "TextButtonCloudCancel": return "Cancelar";
            case "TextTitlePanelWatchVideo": return "Ver Vídeo";

            case "TextWatchVideoBodyText":
                // Queried on each call, as in the English helper, so the minutes in the Portuguese
                // sentence always match the ads manager's current value.
                int bannerFreeMinutes = einsteinGame.adsManager.GetBannerFreeMinutes();
                return "Ao assistir um vídeo curto de propaganda, você irá jogar sem banners por " + bannerFreeMinutes + " minutos.\n\nPropagandas fazem o Einstein ser grátis :)";

            case "TextErrorVideoNotAvailable": return GetErrorVideoNotLoaded();
        }

        Debug.Log("ERROR unknown element: " + elemName);
        return null;
    }

    /// <summary>
    /// Spanish key table; its keys must stay aligned with the English helper for each element to be
    /// translated.
    /// </summary>
    private string GetSingleUIElementText_ES(string elemName)
    {
        switch (elemName)
        {
            case "TextTitleHowToPlay": return "Cómo Jugar";
            case "TextButtonHowToPlay": return "CÓMO JUGAR";
            case "TextButtonPlayEasy": return GetDifficultyName(EinsteinDifficultyType.EASY).ToUpper();
            case "TextButtonPlayMedium": return GetDifficultyName(EinsteinDifficultyType.MEDIUM).ToUpper();
            case "TextButtonPlayHard": return GetDifficultyName(EinsteinDifficultyType.HARD).ToUpper();
            case "TextButtonPlayExtreme": return GetDifficultyName(EinsteinDifficultyType.EXTREME).ToUpper();
            case "TextButtonPlayInsane": return GetDifficultyName(EinsteinDifficultyType.INSANE).ToUpper();
            case "TextSelectBoardTitle": return GetDifficultyName(einsteinGame.selectedDifficulty);
            case "TextTitleRate": return "¿Calificar el Juego?";
            case "TextMiddleRate": return "Por favor tómate un momento para calificarnos y ayudarnos a crecer :)";
            case "TextCheckError": return "Errores detectados\nHaz clic para verlos";
            case "TextTitlePanelSettings": return "Juego Pausado";
            case "TextLineTitleCheckSolution": return "Verificar Solución";
            case "TextLineTitleHighlight": return "Activar Resaltar Recuadros";
            case "TextLineTitleSound": return "Efectos de Sonido";
            case "TextLineTitleRestart": return "Reiniciar Partida";
            case "TextButtonExitMatch": return "Salir de Partida";
            case "TextTitleHintsFilter": return "Filtro de Pistas";
            case "TextButtonShowAll": return "Mostrar Todo";
            case "TextButtonHideAll": return "Ocultar Todo";
            case "TextTitleRestart": return "¿Reiniciar Partida?";
            case "TextRestartContents": return "Esto limpiará todos los recuadros y pistas, pero no reiniciará el cronómetro.\n\n¿Continuar?";
            case "TextButtonRestartYes": return "Sí";
            case "TextButtonRestartNo": return "Cancelar";
            case "TextTitleCheckSolution": return "Verificador de Soluciones";
            case "TextTitleConnections": return "Filtro de Conexión:";
            case "TextTitleDeletedHints": return "Pistas Eliminadas:";
            case "TextCheckboxDeletedTitle": return "Removida";
            case "TextButtonRateYes": return "Sí";
            case "TextButtonRateLater": return "Después";
            case "TextMiddleCloudLoginEmail": return "Introduzca su email para guardar los tableros en todos los dispositivos:";
            case "TextMiddleCloudLoginCode": return "Introduzca el código recibido por email:";
            case "TextButtonCloudCancel": return "Cancel";
            case "TextTitlePanelWatchVideo": return "Ver Video";

            case "TextWatchVideoBodyText":
                // Same run-time duration as the other languages, inserted into the Spanish
                // sentence.
                int bannerFreeMinutes = einsteinGame.adsManager.GetBannerFreeMinutes();
                return "Al ver un vídeo corto de publicidad, usted ira jugar sin banners durante "+ bannerFreeMinutes + " minutos.\n\nPropagandas hacen el juego Einstein ser gratis :)";

            case "TextErrorVideoNotAvailable": return GetErrorVideoNotLoaded();
        }

        Debug.Log("ERROR unknown element: " + elemName);
        return null;
    }

    /// <summary>
    /// French key table, with the same key set and the same null-on-unknown rule.
    /// </summary>
    private string GetSingleUIElementText_FR(string elemName)
    {
        switch (elemName)
        {
            case "TextTitleHowToPlay": return "Comment Jouer";
            case "TextButtonHowToPlay": return "COMMENT JOUER";
            case "TextButtonPlayEasy": return GetDifficultyName(EinsteinDifficultyType.EASY).ToUpper();
            case "TextButtonPlayMedium": return GetDifficultyName(EinsteinDifficultyType.MEDIUM).ToUpper();
            case "TextButtonPlayHard": return GetDifficultyName(EinsteinDifficultyType.HARD).ToUpper();
            case "TextButtonPlayExtreme": return GetDifficultyName(EinsteinDifficultyType.EXTREME).ToUpper();
            case "TextButtonPlayInsane": return GetDifficultyName(EinsteinDifficultyType.INSANE).ToUpper();
            case "TextSelectBoardTitle": return GetDifficultyName(einsteinGame.selectedDifficulty);
            case "TextTitleRate": return "Donner votre avis?";
            case "TextMiddleRate": return "Prenez un moment pour nous évaluer et nous aider à grandir :)";
            case "TextCheckError": return "Erreurs détectées\nCliquez pour les voir";
            case "TextTitlePanelSettings": return "Jeu en Pause";
            case "TextLineTitleCheckSolution": return "Vérifier la Solution";
            case "TextLineTitleHighlight": return "Surbrillance des Carrés";
            case "TextLineTitleSound": return "Effets Sonores";
            case "TextLineTitleRestart": return "Recommencer le Match";
            case "TextButtonExitMatch": return "Quitter le Match";
            case "TextTitleHintsFilter": return "Filtre d’Indices";
            case "TextButtonShowAll": return "Montrer Tous";
            case "TextButtonHideAll": return "Masquer Tous";
            case "TextTitleRestart": return "Recommencer le Match?";
            case "TextRestartContents": return "Cela effacera tous les carrés et les indices, mais cela ne réinitialisera pas le chronomètre.\n\nContinuer?";
            case "TextButtonRestartYes": return "Oui";
            case "TextButtonRestartNo": return "Annuler";
            case "TextTitleCheckSolution": return "Vérifier la Solution";
            case "TextTitleConnections": return "Filtre de Connexion:";
            case "TextTitleDeletedHints": return "Indices Supprimés:";
            case "TextCheckboxDeletedTitle": return "Supprimé";
            case "TextButtonRateYes": return "Oui";
            case "TextButtonRateLater": return "Plus Tard";
            case "TextMiddleCloudLoginEmail": return "Entrez votre email pour sauvegarder les conseils sur tous les appareils:";
            case "TextMiddleCloudLoginCode": return "Entrez le code reçu par email:";
            case "TextButtonCloudCancel": return "Annuler";
            case "TextTitlePanelWatchVideo": return "Regarder la Vidéo";

            case "TextWatchVideoBodyText":
                int bannerFreeMinutes = einsteinGame.adsManager.GetBannerFreeMinutes();
                return "En regardant une courte vidéo, vous jouerez sans bannière pendant " + bannerFreeMinutes + " minutes.\n\nLes publicités rendent le jeu Einstein gratuit :)";

            case "TextErrorVideoNotAvailable": return GetErrorVideoNotLoaded();
        }

        Debug.Log("ERROR unknown element: " + elemName);
        return null;
    }

    /// <summary>
    /// Dutch key table, with the same key set and the same null-on-unknown rule.
    /// </summary>
    private string GetSingleUIElementText_NL(string elemName)
    {
        switch (elemName)
        {
            case "TextTitleHowToPlay": return "Hoe Te Spelen";
            case "TextButtonHowToPlay": return "HOE TE SPELEN";
            case "TextButtonPlayEasy": return GetDifficultyName(EinsteinDifficultyType.EASY).ToUpper();
            case "TextButtonPlayMedium": return GetDifficultyName(EinsteinDifficultyType.MEDIUM).ToUpper();
            case "TextButtonPlayHard": return GetDifficultyName(EinsteinDifficultyType.HARD).ToUpper();
            case "TextButtonPlayExtreme": return GetDifficultyName(EinsteinDifficultyType.EXTREME).ToUpper();
            case "TextButtonPlayInsane": return GetDifficultyName(EinsteinDifficultyType.INSANE).ToUpper();
            case "TextSelectBoardTitle": return GetDifficultyName(einsteinGame.selectedDifficulty);
            case "TextTitleRate": return "Waardeer het Spel?";
            case "TextMiddleRate": return "Neem een moment om een beoordeling achter te laten en hiermee ons te laten groeien :)";
            case "TextCheckError": return "Fouten gedecteerd\nKlik om ze te zien";
            case "TextTitlePanelSettings": return "Spel Gepauzeerd";
            case "TextLineTitleCheckSolution": return "Bekijk Oplossing";
            case "TextLineTitleHighlight": return "Activeer Veld Highlights";
            case "TextLineTitleSound": return "Geluidseffecten";
            case "TextLineTitleRestart": return "Herstart Wedstrijd";
            case "TextButtonExitMatch": return "Verlaat Wedstrijd";
            case "TextTitleHintsFilter": return "Filter";
            case "TextButtonShowAll": return "Toon Alle Elems";
            case "TextButtonHideAll": return "Verberg Alle Elems";
            case "TextTitleRestart": return "Wedstrijd Herstarten?";
            case "TextRestartContents": return "Hiermee worden alle Velden en hints gewist, maar de timer niet.\n\nDoorgaan?";
            case "TextButtonRestartYes": return "Ja";
            case "TextButtonRestartNo": return "Annuleren";
            case "TextTitleCheckSolution": return "Oplossingschecker";
            case "TextTitleConnections": return "Verbindingsfilter:";
            case "TextTitleDeletedHints": return "Verwijderde Hints:";
            case "TextCheckboxDeletedTitle": return "Verwijderd";
            case "TextButtonRateYes": return "Ja";
            case "TextButtonRateLater": return "Later";
            case "TextMiddleCloudLoginEmail": return "Typ uw e-mail om uw vooruitgang op apparaten te bewaren:";
            case "TextMiddleCloudLoginCode": return "Typ de code die u per email hebt ontvangen:";
            case "TextButtonCloudCancel": return "Annuleren";
            case "TextTitlePanelWatchVideo": return "Bekijk Video";

            case "TextWatchVideoBodyText":
                int bannerFreeMinutes = einsteinGame.adsManager.GetBannerFreeMinutes();
                return "Door een korte reclamevideo te bekijken, speel je " + bannerFreeMinutes + " minuten zonder banner.\n\nAdvertenties maken Einstein-game gratis :)";

            case "TextErrorVideoNotAvailable": return GetErrorVideoNotLoaded();
        }

        Debug.Log("ERROR unknown element: " + elemName);
        return null;
    }

    /// <summary>
    /// Russian key table, with the same key set and the same null-on-unknown rule.
    /// </summary>
    private string GetSingleUIElementText_RU(string elemName)
    {
        switch (elemName)
        {
            case "TextTitleHowToPlay": return "Как играть";
            case "TextButtonHowToPlay": return "КАК ИГРАТЬ";
            case "TextButtonPlayEasy": return GetDifficultyName(EinsteinDifficultyType.EASY).ToUpper();
            case "TextButtonPlayMedium": return GetDifficultyName(EinsteinDifficultyType.MEDIUM).ToUpper();
            case "TextButtonPlayHard": return GetDifficultyName(EinsteinDifficultyType.HARD).ToUpper();
            case "TextButtonPlayExtreme": return GetDifficultyName(EinsteinDifficultyType.EXTREME).ToUpper();
            case "TextButtonPlayInsane": return GetDifficultyName(EinsteinDifficultyType.INSANE).ToUpper();
            case "TextSelectBoardTitle": return GetDifficultyName(einsteinGame.selectedDifficulty);
            case "TextTitleRate": return "Оценить игру?";
            case "TextMiddleRate": return "Пожалуйста, уделите несколько секунд, чтобы поставить оценку и поддержать нас :)";
            case "TextCheckError": return "Обнаружены ошибки\nНажмите, чтобы увидеть их";
            case "TextTitlePanelSettings": return "Игра приостановлена";
            case "TextLineTitleCheckSolution": return "Проверить решение";
            case "TextLineTitleHighlight": return "Активировать подсветку ячеек";
            case "TextLineTitleSound": return "Звуковые эффекты";
            case "TextLineTitleRestart": return "Начать заново";
            case "TextButtonExitMatch": return "Покинуть матч";
            case "TextTitleHintsFilter": return "Фильтр подсказок";
            case "TextButtonShowAll": return "Показать все элем";
            case "TextButtonHideAll": return "Скрыть все элем";
            case "TextTitleRestart": return "Начать заново?";
            case "TextRestartContents": return "Будут очищены все ячейки и подсказки, однако таймер не будет сброшен.\n\nПродолжить?";
            case "TextButtonRestartYes": return "Да";
            case "TextButtonRestartNo": return "Отмена";
            case "TextTitleCheckSolution": return "Проверка решения";
            case "TextTitleConnections": return "Эмоц. окраска:";
            case "TextTitleDeletedHints": return "Удаленные подсказки:";
            case "TextCheckboxDeletedTitle": return "Удалены";
            case "TextButtonRateYes": return "Да";
            case "TextButtonRateLater": return "Позже";
            case "TextMiddleCloudLoginEmail": return "Введите свое электронное письмо, чтобы сохранить прогресс на всех устройствах:";
            case "TextMiddleCloudLoginCode": return "Введите код, который вы получили по электронной почте:";
            case "TextButtonCloudCancel": return "Отмена";
            case "TextTitlePanelWatchVideo": return "Смотреть видео";

            case "TextWatchVideoBodyText":
                int bannerFreeMinutes = einsteinGame.adsManager.GetBannerFreeMinutes();
                return "Просмотрев короткое рекламное видео, вы будете играть без баннера в течение " + bannerFreeMinutes + " минут.\n\nОбъявления делают игру Эйнштейна бесплатной :)";

            case "TextErrorVideoNotAvailable": return GetErrorVideoNotLoaded();
        }

        Debug.Log("ERROR unknown element: " + elemName);
        return null;
    }

    /// <summary>
    /// German key table, with the same key set and the same null-on-unknown rule.
    /// </summary>
    private string GetSingleUIElementText_DE(string elemName)
    {
        switch (elemName)
        {
            case "TextTitleHowToPlay": return "Spielanleitung";
            case "TextButtonHowToPlay": return "SPIELANLEITUNG";
            case "TextButtonPlayEasy": return GetDifficultyName(EinsteinDifficultyType.EASY).ToUpper();
            case "TextButtonPlayMedium": return GetDifficultyName(EinsteinDifficultyType.MEDIUM).ToUpper();
            case "TextButtonPlayHard": return GetDifficultyName(EinsteinDifficultyType.HARD).ToUpper();
            case "TextButtonPlayExtreme": return GetDifficultyName(EinsteinDifficultyType.EXTREME).ToUpper();
            case "TextButtonPlayInsane": return GetDifficultyName(EinsteinDifficultyType.INSANE).ToUpper();
            case "TextSelectBoardTitle": return GetDifficultyName(einsteinGame.selectedDifficulty);
            case "TextTitleRate": return "Bewerte das Spiel?";
            case "TextMiddleRate": return "Bitte nehme dir einen Moment Zeit, um uns zu bewerten und uns zu helfen, bekannter zu werden :)";
            case "TextCheckError": return "Fehler erkannt\nKlicke hier";
            case "TextTitlePanelSettings": return "Spiel Pausiert";
            case "TextLineTitleCheckSolution": return "Überprüfe die Lösung";
            case "TextLineTitleHighlight": return "Quadratische Highlights";
            case "TextLineTitleSound": return "Soundeffekte";
            case "TextLineTitleRestart": return "Neustart der Runde";
            case "TextButtonExitMatch": return "Spiel Abbrechen";
            case "TextTitleHintsFilter": return "Hinweis Filter";
            case "TextButtonShowAll": return "Alle Elem Anz";
            case "TextButtonHideAll": return "Alle Elem Aus";
            case "TextTitleRestart": return "Neustart der Runde?";
            case "TextRestartContents": return "Dadurch werden alle Felder und Hinweise gelöscht, aber der Timer wird nicht zurückgesetzt.\n\nFortsetzen?";
            case "TextButtonRestartYes": return "Ja";
            case "TextButtonRestartNo": return "Beenden";
            case "TextTitleCheckSolution": return "Lösungs Checker";
            case "TextTitleConnections": return "Verbindungsfilter:";
            case "TextTitleDeletedHints": return "Gelöschte Hinweise:";
            case "TextCheckboxDeletedTitle": return "Gelöscht";
            case "TextButtonRateYes": return "Ja";
            case "TextButtonRateLater": return "Später";
            case "TextMiddleCloudLoginEmail": return "Geben Sie Ihre E-Mail ein, um Ihren Fortschritt auf allen Geräten zu speichern:";
            case "TextMiddleCloudLoginCode": return "Geben Sie den Code ein, den Sie per E-Mail erhalten haben:";
            case "TextButtonCloudCancel": return "Beenden";
            case "TextTitlePanelWatchVideo": return "Schau Video";

            case "TextWatchVideoBodyText":
                int bannerFreeMinutes = einsteinGame.adsManager.GetBannerFreeMinutes();
                return "Wenn Sie ein kurzes Werbevideo ansehen, spielen Sie " + bannerFreeMinutes + " Minuten lang ohne Banner.\n\nAnzeigen machen Einstein Spiel frei :)";

            case "TextErrorVideoNotAvailable": return GetErrorVideoNotLoaded();
        }

        Debug.Log("ERROR unknown element: " + elemName);
        return null;
    }

    /// <summary>
    /// Maps a server error code to a short English message and prefixes it with "Login Error: ";
    /// SelectedLanguage is not consulted. Codes not listed pass through unchanged, so "TIMEOUT"
    /// gives "Login Error: TIMEOUT". The checks are separate ifs, but no code matches more than one
    /// of them, so their order does not affect the result.
    /// </summary>
    public string GetCloudLoginError(string errorCode)
    {
        // Defaults to the raw code so that unknown errors still show something. A null code
        // matches none of the checks and concatenates as empty, leaving just the prefix.
        string errorMsg = errorCode;

        if ("BAD_EMAIL".Equals(errorCode))
            errorMsg = "Invalid Email";

        // Two distinct codes share one message.
        if ("BAD_CODE_FORMAT".Equals(errorCode) || "WRONG_CODE".Equals(errorCode))
            errorMsg = "Wrong Code";

        if ("EXPIRED_CODE".Equals(errorCode))
            errorMsg = "Expired Code";

        return "Login Error: " + errorMsg;
    }

    /// <summary>
    /// English only, whatever the selected language. The email is inserted exactly as given.
    /// </summary>
    public string GetCloudLoggedInText(string loginEmail)
    {
        return "Logged in to email: " + loginEmail;
    }

    /// <summary>
    /// English-only notice shown when the connection filter is reset to ALL because it left no
    /// hints.
    /// </summary>
    public string GetHintFilterConnectionResetToAll()
    {
        return "No hints available! Connection filter was reset to ALL.";
    }

    /// <summary>
    /// English-only notice shown when the elements filter is reset to ALL because it left no hints.
    /// </summary>
    public string GetHintFilterElementsResetToAll()
    {
        return "No hints available! Elements filter was reset to ALL.";
    }
}
