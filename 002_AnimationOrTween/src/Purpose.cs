/*
 * Purpose stages: preparing for washing 0, washing 1, cleaning 2.
 */
using UnityEngine;

public enum Purpose
{
    PreparingForWashing,
    Washing,
    Cleaning
}
