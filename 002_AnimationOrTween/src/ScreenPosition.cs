/*
 * Nine screen anchors laid out row-major in a 3x3 grid, so index = row*3 + column, with Middle at
 * 4.
 */
using UnityEngine;

public enum ScreenPosition
{
    UpperLeft, UpperMiddle, UpperRight,
    Left,      Middle,      Right,
    LowerLeft, LowerMiddle, LowerRight
}
