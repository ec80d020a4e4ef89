using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Localization script that reads from an XML file. Accepts no input parameters
/// </summary>
public class LocalizationScript : MonoBehaviour {
	
	/// <summary>
	/// XML table whose "text" elements each hold an ENGLISH child plus one child per translated
	/// language.
	/// </summary>
	public TextAsset generalTextsXmlFile;
	
	/// <summary>
	/// Localization Dictionaries - one for each language, contain info read from XML file
	/// </summary>
	Dictionary<string, string> textsFrench;
	/// <summary>
	/// Only the dictionary for the selected language is ever created; the others stay null.
	/// </summary>
	Dictionary<string, string> textsItalian;
	Dictionary<string, string> textsGerman;
	Dictionary<string, string> textsSpanish;
	Dictionary<string, string> textsDutch;
	Dictionary<string, string> textsTurkish;
	Dictionary<string, string> textsPortuguese;
	/// <summary>
	/// enum with supported Languages
	/// </summary>
    public enum Language { 
	 	ENGLISH,
	 	FRENCH,
		ITALIAN,
		GERMAN,
		SPANISH,
		DUTCH,
		TURKISH,
		PORTUGUESE
	 }
	
	//variable to use in checking the localization
	Language selectedLanguage;
	
	/// <summary>
	/// Singleton function
	/// </summary>
	private static LocalizationScript instance = null;
	
	/// <summary>
	/// Selects language depending on system settings and loads the localization strings in a dictionary
	/// </summary>
	void OnEnable () {
		// Singleton logic
        if (instance == null) {
            // First instance survives scene loads; later copies destroy themselves, so the table
            // is parsed only once.
            instance = this;
            DontDestroyOnLoad(this);

            // Set language depending on system settings
            if (Application.systemLanguage == SystemLanguage.French) {
                selectedLanguage = Language.FRENCH;
            }
            else if (Application.systemLanguage == SystemLanguage.Italian) {
                selectedLanguage = Language.ITALIAN;
            }
            else if (Application.systemLanguage == SystemLanguage.German) {
                selectedLanguage = Language.GERMAN;
            }
            else if (Application.systemLanguage == SystemLanguage.Spanish) {
                selectedLanguage = Language.SPANISH;
            }
            else if (Application.systemLanguage == SystemLanguage.Dutch) {
                selectedLanguage = Language.DUTCH;
            }
            else if (Application.systemLanguage == SystemLanguage.Turkish) {
                selectedLanguage = Language.TURKISH;
            }
            else if (Application.systemLanguage == SystemLanguage.Portuguese) {
                selectedLanguage = Language.PORTUGUESE;
            }
            else {
                // Any system language not listed falls back to English, which needs no table.
                selectedLanguage = Language.ENGLISH;
            }

            // Load appropriate localization file
            GetTexts();

        }
        else if (instance != this) {
            // Self-destruct if there is already an instance of this singleton
            Destroy(gameObject);
        }
	}

    /// <summary>
    /// This function makes it possible to use the same script in all other scripts to access
    /// the LocalizationScript methods and variables without having to attach this navigation script to
    /// all of the other scripts
    /// </summary>
    public static LocalizationScript Instance {
        // Returns the instance set in OnEnable; before the scene's LocalizationScript has been
        // enabled, it is set up here first.
        get {
            if (instance == null) {
                (FindObjectOfType(typeof(LocalizationScript)) as LocalizationScript).OnEnable();
            }
            return instance;
        }
    }
	
	/// <summary>
	/// English returns early, so no XML is parsed and GetLocalizedText passes text through
	/// unchanged.
	/// </summary>
	void GetTexts () {
		if (selectedLanguage == Language.ENGLISH) {
			return;
		}
		else if (selectedLanguage == Language.FRENCH) {
			textsFrench = new Dictionary<string, string>();
		}
		else if (selectedLanguage == Language.ITALIAN) {
			textsItalian = new Dictionary<string, string>();
		}
		else if (selectedLanguage == Language.GERMAN) {
			textsGerman = new Dictionary<string, string>();
		}
		else if (selectedLanguage == Language.SPANISH) {
			textsSpanish = new Dictionary<string, string>();
		}
		else if (selectedLanguage == Language.DUTCH) {
			textsDutch = new Dictionary<string, string>();
		}
		else if (selectedLanguage == Language.TURKISH) {
			textsTurkish = new Dictionary<string, string>();
		}
		else if (selectedLanguage == Language.PORTUGUESE) {
			textsPortuguese = new Dictionary<string, string>();
		}

		// Declared outside the loop, so a text element lacking an ENGLISH child reuses the previous
		// element's key; the translation is cleared for each element, and one lacking the
		// target-language child is left out, so its English text is shown.
		string textEnglish = null;
		string textForeighLanguage = null;

		XmlDocument doc = new XmlDocument();
		// No resolver, so external entities and DTDs in the table are not fetched.
		doc.XmlResolver = null;
		doc.LoadXml(generalTextsXmlFile.text);

		XmlNodeList textNodes = doc.GetElementsByTagName("text");

		foreach (XmlNode node in textNodes) {
			XmlNodeList nodeItems = node.ChildNodes;
			textForeighLanguage = null;

			if (selectedLanguage == Language.FRENCH) {
				foreach (XmlNode nodeItem in nodeItems) {
					if (nodeItem.Name == "ENGLISH") {
						textEnglish = nodeItem.InnerText;
					}
					if (nodeItem.Name == "FRENCH") {
						textForeighLanguage = nodeItem.InnerText;
					}
				}

				// Duplicate English keys keep the first translation; later ones are skipped.
				if (textForeighLanguage != null && !textsFrench.ContainsKey(textEnglish)) {
					textsFrench.Add(textEnglish, textForeighLanguage);
				}
			}
			else if (selectedLanguage == Language.ITALIAN) {
				foreach (XmlNode nodeItem in nodeItems) {
					if (nodeItem.Name == "ENGLISH") {
						textEnglish = nodeItem.InnerText;
					}
					if (nodeItem.Name == "ITALIAN") {
						textForeighLanguage = nodeItem.InnerText;
					}
				}

				if (textForeighLanguage != null && !textsItalian.ContainsKey(textEnglish)) {
					textsItalian.Add(textEnglish, textForeighLanguage);
				}
			}
			else if (selectedLanguage == Language.GERMAN) {
				foreach (XmlNode nodeItem in nodeItems) {
					if (nodeItem.Name == "ENGLISH") {
						textEnglish = nodeItem.InnerText;
					}
					if (nodeItem.Name == "GERMAN") {
						textForeighLanguage = nodeItem.InnerText;
					}
				}

				if (textForeighLanguage != null && !textsGerman.ContainsKey(textEnglish)) {
					textsGerman.Add(textEnglish, textForeighLanguage);
				}
			}
			else if (selectedLanguage == Language.SPANISH) {
				foreach (XmlNode nodeItem in nodeItems) {
					if (nodeItem.Name == "ENGLISH") {
						textEnglish = nodeItem.InnerText;
					}
					if (nodeItem.Name == "SPANISH") {
						textForeighLanguage = nodeItem.InnerText;
					}
				}

				if (textForeighLanguage != null && !textsSpanish.ContainsKey(textEnglish)) {
					textsSpanish.Add(textEnglish, textForeighLanguage);
				}
			}
			else if (selectedLanguage == Language.DUTCH) {
				foreach (XmlNode nodeItem in nodeItems) {
					if (nodeItem.Name == "ENGLISH") {
						textEnglish = nodeItem.InnerText;
					}
					if (nodeItem.Name == "DUTCH") {
						textForeighLanguage = nodeItem.InnerText;
					}
				}

				if (textForeighLanguage != null && !textsDutch.ContainsKey(textEnglish)) {
					textsDutch.Add(textEnglish, textForeighLanguage);
				}
			}
			else if (selectedLanguage == Language.TURKISH) {
				foreach (XmlNode nodeItem in nodeItems) {
					if (nodeItem.Name == "ENGLISH") {
						textEnglish = nodeItem.InnerText;
					}
					if (nodeItem.Name == "TURKISH") {
						textForeighLanguage = nodeItem.InnerText;
					}
				}

				if (textForeighLanguage != null && !textsTurkish.ContainsKey(textEnglish)) {
					textsTurkish.Add(textEnglish, textForeighLanguage);
				}
			}
			else if (selectedLanguage == Language.PORTUGUESE) {
				foreach (XmlNode nodeItem in nodeItems) {
					if (nodeItem.Name == "ENGLISH") {
						textEnglish = nodeItem.InnerText;
					}
					if (nodeItem.Name == "PORTUGUESE") {
						textForeighLanguage = nodeItem.InnerText;
					}
				}

				if (textForeighLanguage != null && !textsPortuguese.ContainsKey(textEnglish)) {
					textsPortuguese.Add(textEnglish, textForeighLanguage);
				}
			}
		}
	}
	
	/// <summary>
	/// Search the localized strings dictionary
	/// </summary>
	/// <param name="initialText">
	/// string to search for
	/// </param>
	/// <returns>
	/// if string is found returns localized text, if not returns the original text
	/// </returns>
	public string GetLocalizedText(string initialText) {
		// Keys are the exact English text, so lookups are case- and whitespace-sensitive.
		if (selectedLanguage == Language.ENGLISH) {
			return initialText;
		}
		else if (selectedLanguage == Language.FRENCH) {
			if (textsFrench.ContainsKey(initialText)) {
				return textsFrench[initialText];
			}
		}
		else if (selectedLanguage == Language.ITALIAN) {
			if (textsItalian.ContainsKey(initialText)) {
				return textsItalian[initialText];
			}
		}
		else if (selectedLanguage == Language.GERMAN) {
			if (textsGerman.ContainsKey(initialText)) {
				return textsGerman[initialText];
			}
		}
		else if (selectedLanguage == Language.SPANISH) {
			if (textsSpanish.ContainsKey(initialText)) {
				return textsSpanish[initialText];
			}
		}
		else if (selectedLanguage == Language.DUTCH) {
			if (textsDutch.ContainsKey(initialText)) {
				return textsDutch[initialText];
			}
		}
		else if (selectedLanguage == Language.TURKISH) {
			if (textsTurkish.ContainsKey(initialText)) {
				return textsTurkish[initialText];
			}
		}
		else if (selectedLanguage == Language.PORTUGUESE) {
			if (textsPortuguese.ContainsKey(initialText)) {
				return textsPortuguese[initialText];
			}
		}
		
		//no locatization found
		return initialText;
	}
	
	/// <summary>
	/// Gets the currently selected langauge - in case other scripts need it
	/// </summary>
	public Language GetLanguage () {
		return selectedLanguage;
	} 
}
