/*
 * Declares the shared enumerations for attachable items, item kinds, scoring categories, camera
 * modes and physics layers; only Layers sets explicit values (8 and 9), while the others count
 * from zero.
 */
#nullable enable

using System;
using UnityEngine;
using Random = UnityEngine.Random;

public enum attachableType
{
    panties,
    sock,
    boxers,
    can,
    bottle,
    none
}


public enum ItemType
{
    trash,
    clothes,
    empty
}

public enum plusPointType
{
    bed,
    pod,
    trash,
    clothes,
    drawer
}

public enum minusPointType
{
    statue,
    trashInDrawers,
    clothesInTrash,
    servo
}

public enum mode
{
    topdown,
    cctv
}

/// <summary>
/// Physics layers the triggers filter by.
/// </summary>
public enum Layers
{
    Attachable = 8,
    RobotAttach = 9
}
