/*
 * Gives the game's texts in the chosen language, read from that language's TranslationPack in
 * Resources/Translations. Until a language is set (a UITextTranslation may wake before
 * WorldManager.Awake sets it), the texts are English, WorldManager's default.
 */
using UnityEngine;

public static class i18n
{
	private static TranslationPack m_pack;

	public static void setLang(string _lang)
	{
		m_pack = Resources.Load<TranslationPack>("Translations/" + _lang);
	}

	public static string t(string _key)
	{
		if (!m_pack)
		{
			setLang("EN");
		}
		return m_pack.translate(_key);
	}
}
