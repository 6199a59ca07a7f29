using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TranslationPackEnum : IEnumerator
{
    
    public  TranslationPack m_pack;
    public  int                 mi_position       = -1;
 
	// Enumerators are positioned before the first element
	// until the first MoveNext() call.
	public TranslationPackEnum (TranslationPack _pack)
	{
        m_pack = _pack;
	}
 
    object IEnumerator.Current
    {
        get { return Current; }
    }
 
    /// <summary>
    /// Move the next element on the pack
    /// </summary>
    public bool MoveNext ()
    {
        mi_position++;
        return (mi_position < m_pack.ml_translations.Count);
    }
 
    public void Reset ()
    {
        mi_position = -1;
    }
 
    /// <summary>
    /// Gets the current translation
    /// </summary>
    /// <value>The current.</value>
    public Translation Current {
     get {
      return m_pack.ml_translations [mi_position];
     }
    }
 
}
