using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TranslationPack : ScriptableObject, IEnumerable {
    
    // Language tag ( fr, en_US, es_ES, fr_CA, ...)
    public string   mstr_language;

    // Translation couple <id, translationString>
    public List<Translation> ml_translations    = new List<Translation> ();
    
    // Default constructor to instaciate with a language tag
    public TranslationPack (string _language)
    {
        mstr_language       = _language;
    }
    // Empty default constructor, language initialized to "";
    public TranslationPack ()
    {
        mstr_language       = string.Empty;
        ml_translations     = new List<Translation> ();
    }
    
    // Default method for IEnumerator
    IEnumerator IEnumerable.GetEnumerator ()
    {
        return GetEnumerator();
    }
    
    /// <summary>
    /// Gets the enumerator for the TranslationPack to get access to a translationpackenum 
    /// </summary>
    /// <returns>The enumerator.</returns>
    public TranslationPackEnum GetEnumerator ()
    {
        return new TranslationPackEnum (this);
    }
    
    /// <summary>
    /// Translate the specified key.
    /// </summary>
    /// <param name="key">Key.</param>
    public string translate (string key)
    {
        foreach (Translation trans in ml_translations)
        {
            if (trans.mstr_translationId == key)
            {
                return trans.mstr_translation;
            }
        }
    
        return "MT:" + key;
    }
    
    /// <summary>
    /// Exists the specified key.
    /// </summary>
    /// <param name="key">Key.</param>
    public bool exists (string key)
    {
        foreach (Translation translation in ml_translations)
        {
            if(translation.mstr_translationId == key)
                return true;
        }
        return false;
    }
    
    /// <summary>
    /// This method copy all keys from a translationpack, it is used to update packs automatically
    /// </summary>
    /// <param name="translationPack">Translation pack.</param>
    public void copyKeyFromPack (TranslationPack translationPack)
    {
        if (translationPack)
        {
            foreach( Translation newTranslation in translationPack)
            {
                if(!exists(newTranslation.mstr_translationId))
                {
                    Translation newTrans = new Translation(newTranslation.mstr_translationId,default(string));
                    ml_translations.Add(newTrans);
                }
                
            }
        }
        
    }
}

[System.Serializable]
public class Translation
{
    public string   mstr_translationId;
    public string   mstr_translation;

    public Translation (string _translationId, string _translation)
    {
        mstr_translationId = _translationId;
        mstr_translation = _translation;
    }
}
