/*
 * Three storybook event kinds, implicitly numbered zero to two.
 */
using System.Xml.Serialization;

using UnityEngine;

public enum eStorybookEvent
{
    ePickup,
    eInteract,
    eVisual
}
