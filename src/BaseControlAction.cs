/*
 * Declares an abstract PlayerAction subtype that adds no members of its own.
 */
using UnityEngine;
using DG.Tweening;

public abstract class BaseControlAction: PlayerAction
{
}
