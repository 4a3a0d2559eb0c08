/*
 * Each frame, sets the state animator's playing state from the first listed object that is active
 * in the hierarchy, in array order. When none is active or the list is empty, the default state is
 * used.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SimpleStageTimeStateAnimator))]
public class TriggerAnimatorIfGameObjectIsOn : MonoBehaviour
{
    [Serializable]
    public struct GOPair
    {
        public GameObject whichObject;
        public int animState;
    }

    [DefaultSelf]
    public SimpleStageTimeStateAnimator animator;
    public int defaultState;

    [CompactStruct(100, LabelTypes.All)]
    public GOPair[] states = new GOPair[0];

    int GetState()
    {
        foreach (var state in states)
        {
            if (state.whichObject != null && state.whichObject.activeInHierarchy)
            {
                return state.animState;
            }
        }
        return defaultState;
    }

    void Update()
    {
        animator.playingState = GetState();
    }
}
