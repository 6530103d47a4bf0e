/*
 * Two-way appearance target, with ToAppear at 0 and ToDisappear at 1.
 */
using UnityEngine;

public enum State
{
    ToAppear,
    ToDisappear
}
