/*
 * Relays animation events to one-shot callbacks: each public method runs its delegate if one is
 * set and then clears it. A callback therefore fires at most once per assignment and must be set
 * again to catch a later event.
 */
using UnityEngine;

public class AnimateEvent : MonoBehaviour {

    [HideInInspector]
    public bool Attacked = false;

    public delegate void VoidDelegate();
    public VoidDelegate onAttack;
    public VoidDelegate onDead;
    public VoidDelegate onAnimateFinish;
    public VoidDelegate onAnimateSpecial;

    public void Attack() {
        // Attacked becomes true even when no attack callback is set, so a caller can poll for the
        // hit instead of subscribing.
        Attacked = true;
        if (onAttack != null) {
            onAttack();
            onAttack = null;
        }
    }

    public void Dead() {
        // A death event also fires and clears any pending finish callback, so code waiting on a
        // clip's end is released when the death event arrives instead.
        if (onDead != null) { onDead(); onDead = null; }
        if (onAnimateFinish != null) { onAnimateFinish(); onAnimateFinish = null; }
    }

    public void AnimateFinish() {
        if (onAnimateFinish != null) { onAnimateFinish(); onAnimateFinish = null; }
    }

    public void AnimateSpecial() {
        if (onAnimateSpecial != null) { onAnimateSpecial(); onAnimateSpecial = null; }
    }
}
