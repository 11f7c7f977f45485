/*
 * Reads a JSON text resource of per-language key/text tables into a dictionary of Language objects
 * when the component wakes, then answers lookups by language tag and key. Translations owns the
 * dictionary, and each Language holds one tag's key-to-text map copied from the decoded hashtable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Language
{
    /// <summary>
    /// Filled once in the constructor and only read afterwards.
    /// </summary>
    private Dictionary<string, string> _translations;

    public Language(System.Collections.Hashtable oneLanguage)
    {
        _translations = new Dictionary<string, string>();
        foreach (System.Collections.DictionaryEntry entry in oneLanguage)
        {
            // Keys and values are stored through ToString, so non-string JSON values become their
            // text form.
            _translations.Add(entry.Key.ToString(), entry.Value.ToString());
        }
    }

    public string GetTranslation(string key)
    {
        string value;
        if (!_translations.TryGetValue(key, out value))
        {
            value = string.Empty;
        }

        return value;
    }
}

public class Translations : MonoBehaviour
{
    public string translationsFile;


    protected Dictionary<string, Language> _languages;        // dictionary of languages

    protected virtual void Awake()
    {
        // Translate reads _languages, so it must not be called before Awake has run.
        _languages = loadLanguages(translationsFile);
    }

    // Used to load the JSON language configuration file, which contains all languages offered in the game
    // Returns dictionary of languages
    //----------------------------------------------
    public Dictionary<string, Language> loadLanguages(string filename)
    {
        Dictionary<string, Language> languages = new Dictionary<string, Language>();      // initialize dictionary

        // Load languages from Resources.
        TextAsset languageDetailFile = Resources.Load(filename, typeof(TextAsset)) as TextAsset;

        // If the file is not found, log an error.
        if (languageDetailFile == null)
        {
            Debug.LogError("Could not find Language Details json config file in Resources folder: " + filename);
            // A missing resource yields an empty dictionary, so every later Translate call returns
            // an empty string.
            return languages;
        }

        // Get the text of the TextAsset.
        string jsonData = languageDetailFile.text;

        // Convert this data into a key-value data structure.
        Hashtable jsonAsTable = MiniJSON.JsonDecode(jsonData) as Hashtable;

        // Get the language list from this, access to the language meta_data.
        Hashtable languageTables = jsonAsTable["languages"] as Hashtable;

        // Loop through all references to the "language" entry.
        foreach (System.Collections.DictionaryEntry entry in languageTables)
        {
            // Create a new language instance in a dict with the corresponding tag.

            Language language = new Language(entry.Value as Hashtable);

            languages.Add(entry.Key.ToString(), language);

        }

        // Dropping the last reference lets UnloadUnusedAssets free the TextAsset; the parsed
        // strings live on in the Language objects.
        languageDetailFile = null;
        Resources.UnloadUnusedAssets();

        return languages;
    }

    // Used to return a translation of a text key for a certain language
    // Returns a string of translated text
    //---------------------------------------------
    public string Translate(string language, string key)
    {
        string value = string.Empty;
        Language foundLanguage;

        // The language tag is checked first; for example, Translate("fr", "title") with no "fr"
        // entry returns string.Empty without looking up the key.
        if (_languages.TryGetValue(language, out foundLanguage))
        {
            value = foundLanguage.GetTranslation(key);
        }

        return value;
    }
}
