/*
 * Started is zero; the other three members name ways a tale stops.
 */
using UnityEngine;

public enum eTaleType
{
    Started,
    EndedTimeout,
    EndedSuccessfully,
    AppKilled,
}
