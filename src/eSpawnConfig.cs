/*
 * Serializable spawn modes; eNone is zero, the default value.
 */
using System;

using UnityEngine;

[Serializable]
public enum eSpawnConfig
{
    eNone,
    eTreePattern,
    eOrigin,
    eSpawnAsChild,
    eFossilManagerSpawn
}
