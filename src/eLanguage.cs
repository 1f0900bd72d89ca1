/*
 * Five languages numbered zero to four; Total equals five, the language count.
 */
using UnityEngine;

public enum eLanguage
{
    English,
    French,
    Italian,
    German,
    Spanish,
    Total
}
